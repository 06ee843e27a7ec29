using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Components
{
    /// <summary>
    /// A thing lying in the world that the player picks up: it goes into the inventory and the
    /// object disappears.
    /// </summary>
    public class PickableComponent : MonoBehaviour
    {
        [SerializeField]
        private string _item;
        [SerializeField]
        private int _amount = 1;

        [Inject]
        private AddItem _addItem;

        public string Item
        {
            get { return _item; }
            set { _item = value; }
        }

        public void PickUp()
        {
            _addItem.Fire(_item, _amount);
            Destroy(gameObject);
        }
    }
}
