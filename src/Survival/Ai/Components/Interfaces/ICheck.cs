namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// A condition that a behaviour asks before it acts.
    /// </summary>
    public interface ICheck
    {
        bool Check();
    }
}
