/*
 * Contract with a hand test and a parameterless Use action.
 */
using Things.Enums;
using Things.Models;

namespace Survival.Interfaces
{
    public interface IUseActivity
    {
        bool IsHand();

        void Use();
    }
}
