using UnityEngine;

namespace Containers.Controllers
{
    /// <summary>
    /// Hit effect of a resource: shown at the hit point, hidden again after a moment.
    /// </summary>
    public class Spark : MonoBehaviour
    {
        [SerializeField]
        private GameObject _effect;

        [SerializeField]
        private float _duration = 0.5f;

        public void Show(Vector3 hitPoint)
        {
            _effect.transform.position = hitPoint;
            _effect.SetActive(true);
            CancelInvoke(nameof(Hide));
            Invoke(nameof(Hide), _duration);
        }

        private void Hide()
        {
            _effect.SetActive(false);
        }
    }
}
