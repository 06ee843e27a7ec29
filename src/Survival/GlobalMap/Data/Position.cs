/*
 * Five position states, with Anchor at zero and therefore the default value.
 */
namespace Survival.GlobalMap.Data
{
    public enum Position
    {
        Anchor,
        Island,
        ToIsland,
        ToAnchor,
        FreeWater
    }
}
