using UnityEngine;

namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// Base of a panel view: attached under a window's transform while its window shows it.
    /// </summary>
    public abstract class AbstractPanel : MonoBehaviour
    {
        public void Attach(Transform parent)
        {
            transform.SetParent(parent);
            gameObject.SetActive(true);
        }

        public void Detach()
        {
            gameObject.SetActive(false);
            transform.SetParent(null);
        }

        public virtual void Unlisten()
        {
        }
    }
}
