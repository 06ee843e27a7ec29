/*
 * Single-method contract, Visit, which reports its outcome as a bool.
 */
namespace Survival.GlobalMap.Data.Interfaces
{
    public interface IVisit
    {
        bool Visit();
    }
}
