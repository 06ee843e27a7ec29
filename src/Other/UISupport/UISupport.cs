using ResourceManager;
using UnityEngine;
using UnityEngine.UI;

namespace Other.UISupport
{
    /// <summary>
    /// Puts an icon sprite, loaded by name from Resources/Icons, on an image.
    /// </summary>
    public class UISupport
    {
        private const string IconsPath = "Icons/";

        public static void SetSprite(Image image, string icon)
        {
            image.sprite = ResourceLoader.Get<Sprite>(IconsPath + icon);
        }
    }
}
