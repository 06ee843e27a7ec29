// Stand-in for TextMesh Pro (imported by the game, no type of it used): its texts are the engine's UI Text.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Text
    {
    }
}
