/*
 * Extends IActivity with an icon, a priority, a check method and a step method.
 */
namespace Survival.Interfaces
{
    public interface IActivityNonThing : IActivity
    {
        string Icon { get; }

        int Priority { get; }
        
        bool Check();

        void Step();
    }
}
