/*
 * Resource kinds on islands; their implicit values run from 0 to 18 in declaration order, with
 * Copper at 0 and Flower4 at 18.
 */
namespace Survival.Islands.ResOnIsland.Model
{
    public enum ResType
    {
        Copper,
        Bauxite,
        Iron,
        Sulfur,
        Plumbum,
        Oil,
        Tree,
        Mushroom,
        Wheat,
        Reed,
        Water,
        Fern1,
        Fern2,
        Fern3,
        Fern4,
        Flower1,
        Flower2,
        Flower3,
        Flower4
    }
}
