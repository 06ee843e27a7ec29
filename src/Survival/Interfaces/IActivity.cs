/*
 * Contract for an activity tagged by a ThingUse and acted on with an optional item.
 */
using Things.Enums;
using Things.Models;

namespace Survival.Interfaces
{
    public interface IActivity
    {
        ThingUse Type { get; }

        void Act(Item item = null);

        bool IsUse();

        void Disable();
    }
}
