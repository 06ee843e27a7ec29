using Markers.Models;
using Markers.Signals;
using UnityEngine;
using Zenject;

namespace DamageSystem.HelthBar
{
    /// <summary>
    /// The visible side of a damageable object: a hit effect on damage, and once it is dead a
    /// marker that lets the player pick up what is left, which removes the body.
    /// </summary>
    public class DamageView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _hitEffect;
        [SerializeField]
        private string _pickUpIcon = "icon_hand";
        [SerializeField]
        private float _drawDistance = 7f;

        [Inject]
        private ListenMarker _listenMarker;
        [Inject]
        private UnlistenMarker _unlistenMarker;

        private Marker _marker;

        /// <summary>
        /// Restarts the hit effect, when the object has one.
        /// </summary>
        public void OnDamage()
        {
            if (_hitEffect == null)
            {
                return;
            }

            _hitEffect.SetActive(false);
            _hitEffect.SetActive(true);
        }

        public void CreateMarkerForPickUp()
        {
            if (_marker != null)
            {
                return;
            }

            _marker = new Marker(GetInstanceID().ToString(), _pickUpIcon, transform.position + Vector3.up,
                _drawDistance, Color.white, Color.white, false, true, false, OnPickup);
            _listenMarker.Fire(_marker);
        }

        public void OnPickup()
        {
            if (_marker != null)
            {
                _unlistenMarker.Fire(_marker);
                _marker = null;
            }

            Destroy(gameObject);
        }
    }
}
