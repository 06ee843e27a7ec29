/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace Survival.Controllers
{
    public class RecipesSaveLoadManager
    {
        public RecipesSaveLoadManager()
        {
        }
    }
}
