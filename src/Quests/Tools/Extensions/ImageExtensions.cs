using UnityEngine.UI;

namespace Quests.Tools.Extensions
{
    /// <summary>
    /// Shows or hides an image's game object.
    /// </summary>
    public static class ImageExtensions
    {
        public static void Activate(this Image self)
        {
            self.gameObject.SetActive(true);
        }

        public static void Deactivate(this Image self)
        {
            self.gameObject.SetActive(false);
        }
    }
}
