using Acme.Gui.Interfaces;
using UnityEngine;

namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// Base of every window view: shown when its game object is active.
    /// </summary>
    public abstract class AbstractWindow : MonoBehaviour, IWindow
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Drops the callbacks of the view's buttons; called when its window is unlistened.
        /// </summary>
        public virtual void Unlisten()
        {
        }
    }
}
