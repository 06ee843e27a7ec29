/*
 * Specialises the item pick activity for pickaxes. Overriding ItemForPick makes Check, Act and the
 * durability lookup search the belt and backpack for ThingUse.PickAxe and require targets whose
 * tool name is "PickAxe". All dependencies pass unchanged to the base class.
 */
using Containers.Controllers;
using Other;
using Survival.Drawers;
using Survival.Islands.ResOnIsland;
using Survival.Models;
using Things.Enums;
using Zenject;

namespace Survival.Activities
{
    public class PickWithPickaxe : PickWithItem
    {
        public override ThingUse ItemForPick { get { return ThingUse.PickAxe; } }
        public override string Icon { get { return "icon_pickaxe"; } }

        public PickWithPickaxe(ArmsData armsData, AudioPlayer audioPlayer,
            [Inject(Id = "Backpack")] StackContainer backpack,
            [Inject(Id = "Belt")] StackContainer belt,
            SpawingResOnIslandManager.PickaxeHit pickaxeHit,
            ArmsDrawer arms,
            HelperRaycastForPickRes helperRaycast) : base(armsData, audioPlayer, backpack, belt, pickaxeHit, arms, helperRaycast)
        {
        }
    }
}
