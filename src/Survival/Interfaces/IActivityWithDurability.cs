/*
 * One-method contract that exposes a durability value as a float.
 */
namespace Survival.Interfaces
{
    public interface IActivityWithDurability
    {
        float GetDurability();
    }
}
