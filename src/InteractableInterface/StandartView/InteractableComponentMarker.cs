using Markers.Models;
using UnityEngine;

namespace InteractableInterface.StandartView
{
    /// <summary>
    /// Links a marker panel to its marker and shows the panel's selection. A selection that is
    /// held (IsSelect) or always on (IsAlwaysSelect) survives Deselect.
    /// </summary>
    public class InteractableComponentMarker : MonoBehaviour
    {
        [SerializeField]
        private GameObject _selection;

        private bool _selected;
        private bool _isSelect;
        private bool _isAlwaysSelect;

        public bool IsSelect
        {
            set { _isSelect = value; }
        }

        public bool IsAlwaysSelect
        {
            set { _isAlwaysSelect = value; }
        }

        public void SetComponentUid(Marker marker)
        {
            // The panel is named after its marker, so the interface tree can find it by uid.
            name = marker.Uid;
        }

        public void Select()
        {
            _selected = true;
            ShowSelection();
        }

        public void Deselect()
        {
            if (_isSelect || _isAlwaysSelect)
            {
                return;
            }

            _selected = false;
            ShowSelection();
        }

        private void ShowSelection()
        {
            if (_selection != null)
            {
                _selection.SetActive(_selected);
            }
        }
    }
}
