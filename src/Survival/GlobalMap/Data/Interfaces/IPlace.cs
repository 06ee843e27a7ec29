/*
 * Extends visiting with an open flag and a way to unlock the place.
 */
namespace Survival.GlobalMap.Data.Interfaces
{
    public interface IPlace : IVisit
    {
        bool Open { get; }

        void Unlock();
    }
}
