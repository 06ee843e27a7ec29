using UnityEngine;

namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// A part of a window that is attached under a parent and listened to with it.
    /// </summary>
    public interface IPanel
    {
        void Listen();

        void Unlisten();

        void Attach(Transform parent);

        void Detach();
    }
}
