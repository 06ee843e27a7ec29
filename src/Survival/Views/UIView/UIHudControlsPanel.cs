using UnityEngine;

namespace Survival.Views.UIView
{
    /// <summary>
    /// The HUD's layer of controls; markers are placed under its transform.
    /// </summary>
    public class UIHudControlsPanel : MonoBehaviour
    {
    }
}
