/*
 * What a restore applies to: hunger, thirst or health.
 */
namespace Survival.Widgets.Enums
{
    public enum RestoringType
    {
        Hunger,
        Thirst,
        Health
    }
}
