/*
 * Island kinds whose implicit values follow declaration order, so inserting a member shifts every
 * later value. The numbered variants sit out of sequence.
 */
namespace Survival.Islands.Data
{
    public enum IslandTypes
    {
        Sandbank,
        Container,
        Sandbank2,
        Sandbank3,
        Sandbank4,
        Sandbank5,
        Sandbank6,
        Sandbank7,
        Sandbank8,
        Sandbank9,
        Container2,
        Container3,
        Sandbank10,
        ArmyTents,
        LightHouse,
        StockHouse,
        Hangar,
        Village,
        Bunker
    }
}
