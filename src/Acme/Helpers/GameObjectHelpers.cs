using UnityEngine;

namespace Acme.Helpers
{
    /// <summary>
    /// Shows or hides a component's game object.
    /// </summary>
    public static class GameObjectHelpers
    {
        public static void Activate(this Component self)
        {
            self.gameObject.SetActive(true);
        }

        public static void Deactivate(this Component self)
        {
            self.gameObject.SetActive(false);
        }
    }
}
