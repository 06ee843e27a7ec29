using UnityEngine;

namespace Survival.Views
{
    /// <summary>
    /// Switches a resource object to its harvested look: the full look is hidden, the empty one
    /// shown, and its colliders stop taking hits.
    /// </summary>
    public class ResChangerView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _full;
        [SerializeField]
        private GameObject _empty;

        public void Act()
        {
            if (_full != null)
            {
                _full.SetActive(false);
            }

            if (_empty != null)
            {
                _empty.SetActive(true);
            }

            foreach (Collider collider in GetComponentsInChildren<Collider>())
            {
                collider.enabled = false;
            }
        }
    }
}
