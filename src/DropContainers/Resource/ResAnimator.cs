using UnityEngine;

namespace DropContainers.Resource
{
    /// <summary>
    /// Plays the "Show" animation of a resource object, which shows it taken.
    /// </summary>
    public class ResAnimator : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;

        public void Show()
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }

            if (_animator != null)
            {
                _animator.SetTrigger("Show");
            }
        }
    }
}
