using Quests.Signals;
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
        /// <summary>
        /// The tutorial step that picking this up does, if any.
        /// </summary>
        [SerializeField]
        private string _step;

        [Inject]
        private AddItem _addItem;

        [Inject]
        private TutorialStepDone _stepDone;

        public string Item
        {
            get { return _item; }
            set { _item = value; }
        }

        public void PickUp()
        {
            _addItem.Fire(_item, _amount);
            _stepDone.Fire(_step);
            Destroy(gameObject);
        }
    }
}
