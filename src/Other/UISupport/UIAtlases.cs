using ResourceManager;
using UnityEngine;

namespace Other.UISupport
{
    /// <summary>
    /// UI sprites (buttons, frames) by name from Resources/Atlases.
    /// </summary>
    public class UIAtlases
    {
        private const string AtlasesPath = "Atlases/";

        public static Sprite GetSprite(string name)
        {
            return ResourceLoader.Get<Sprite>(AtlasesPath + name);
        }
    }
}
