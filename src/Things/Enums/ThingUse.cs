/*
 * Ways a thing can be used; None is zero and therefore the default.
 */
namespace Things.Enums
{
    public enum ThingUse
    {
        None,
        Hammer,
        MetalHammer,
        Spear,
        Axe,
        Hook,
        MetalHook,
        FishingRod,
        PickAxe,
        Consume,
        NonThing,
        Weapon
    }
}
