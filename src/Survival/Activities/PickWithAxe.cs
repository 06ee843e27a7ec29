using Containers.Controllers;
using Other;
using Survival.Drawers;
using Survival.Islands.ResOnIsland;
using Survival.Models;
using Things.Enums;
using Zenject;

namespace Survival.Activities
{
    /// <summary>
    /// This only fixes the tool type; the icon is the base's axe. Every pick rule comes from
    /// PickWithItem.
    /// </summary>
    public class PickWithAxe : PickWithItem
    {
        public override ThingUse ItemForPick { get { return ThingUse.Axe; } }

        public PickWithAxe(ArmsData armsData, AudioPlayer audioPlayer,
            [Inject(Id = "Backpack")] StackContainer backpack,
            [Inject(Id = "Belt")] StackContainer belt,
            SpawingResOnIslandManager.PickaxeHit pickaxeHit,
            ArmsDrawer arms,
            HelperRaycastForPickRes helperRaycast) : base(armsData, audioPlayer, backpack, belt, pickaxeHit, arms, helperRaycast)
        {
        }
    }
}
