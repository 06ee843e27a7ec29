using Survival.Ai.Components.Interfaces;
using UnityEngine;

namespace DamageSystem
{
    /// <summary>
    /// Hands a hit to the damageable component of the struck object or of one of its parents.
    /// </summary>
    public class DamageManager
    {
        public void DoDamage(GameObject gameObject, float damage)
        {
            Transform current = gameObject.transform;
            while (current != null)
            {
                IMortal mortal = current.GetComponent<IMortal>();
                if (mortal != null)
                {
                    mortal.Damage(damage);
                    return;
                }

                current = current.parent;
            }
        }
    }
}
