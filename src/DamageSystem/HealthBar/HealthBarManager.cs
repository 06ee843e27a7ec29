using UnityEngine;

namespace DamageSystem.HealthBar
{
    /// <summary>
    /// Creates the health bar that hangs over a damageable object.
    /// </summary>
    public class HealthBarManager
    {
        private const float HEIGHT = 2f;

        public UIHealthBarPanel Create(GameObject gameObject)
        {
            var bar = new GameObject("HealthBar");
            bar.transform.SetParent(gameObject.transform, false);
            bar.transform.localPosition = Vector3.up * HEIGHT;
            var panel = bar.AddComponent<UIHealthBarPanel>();
            panel.Show(false);
            return panel;
        }
    }
}
