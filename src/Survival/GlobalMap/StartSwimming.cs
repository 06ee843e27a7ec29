using Zenject;

namespace Survival.GlobalMap
{
    /// <summary>
    /// The raft starts sailing from one map place (index) to another.
    /// </summary>
    public class StartSwimming : Signal<int, int, StartSwimming> { }
}
