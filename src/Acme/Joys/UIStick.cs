using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Acme.Joys
{
    /// <summary>
    /// On-screen stick; OnTouch fires when the player puts a finger on it.
    /// </summary>
    public class UIStick : MonoBehaviour, IPointerDownHandler
    {
        public event Action OnTouch;

        public void OnPointerDown(PointerEventData eventData)
        {
            OnTouch?.Invoke();
        }
    }
}
