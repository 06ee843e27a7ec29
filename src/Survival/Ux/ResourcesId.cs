/*
 * Scene component that marks one harvestable object. It names its resource settings, registers
 * itself with ResourcesManager when injected, and switches between full and empty visuals when the
 * manager calls Full or Empty.
 */
using UnityEngine;
using Zenject;

namespace Survival.Ux
{
    public class ResourcesId : MonoBehaviour
    {
        [SerializeField] private string _uid;
        [SerializeField] private string _resource;

        [SerializeField] private GameObject _full;
        [SerializeField] private GameObject _empty;

        [Inject]
        private void Register(ResourcesManager manager)
        {
            // Replaces any serialized id with a randomly built string on injection; the manager
            // keys depletion state by this id.
            _uid = Random.Range(0, 99999999) + "acxz" + Random.Range(-12132131, 12);
            manager.Register(this);
        }

        public void Full()
        {
            _full.SetActive(true);
            _empty.SetActive(false);
        }

        public void Empty()
        {
            _full.SetActive(false);
            _empty.SetActive(true);
        }


        public string Uid { get { return _uid; } }
        public string Resource { get { return _resource; } }
    }
}
