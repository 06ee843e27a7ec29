/*
 * Enemy kinds; their implicit values follow declaration order from zero, with Crab first.
 */
namespace Survival.Ai.Enemy.Models
{
    public enum TypeManager
    {
        Crab,
        Spider,
        ZombieTutorial,
        ZombieSwimmer,
        ZombieSwimmerOnRaft,
        ZombieCommando,
        ZombieCommandoOnRaft,
        ZombieSoldier,
        ZombieWalking,
        Shark
    }
}
