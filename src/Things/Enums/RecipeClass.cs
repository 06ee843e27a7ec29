/*
 * Recipe categories; None is fourth in the list, at value 4, so it is not the zero default.
 */
namespace Things.Enums
{
    public enum RecipeClass
    {
        Resources,
        Tools,
        Structures,
        Consumables,
        None,
        DropContainers
    }
}
