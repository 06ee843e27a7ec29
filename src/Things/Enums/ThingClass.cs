/*
 * Thing categories; Trash is zero, so it is the default value.
 */
namespace Things.Enums
{
    public enum ThingClass
    {
        Trash,
        Food,
        Consumable,
        Tools,
        Weapon,
        Build,
        Resources,
        Hat,
        Cape,
        Pants,
        Boots,
        Water,
        Region
    }
}
