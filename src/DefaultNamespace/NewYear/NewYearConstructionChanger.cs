/*
 * Switches a construction between its ordinary and New Year models. It polls the static skin flag
 * every frame and reapplies only when the flag has changed.
 */
using UnityEngine;
using Zenject;

namespace DefaultNamespace.NewYear
{
    public class NewYearConstructionChanger : MonoBehaviour
    {
        [SerializeField] private GameObject _ordinary;
        [SerializeField] private GameObject _newYear;

        private bool _isNewYearSkin;
        
        private void Awake()
        {
            // _isNewYearSkin is still false here, so the ordinary model shows first; Update
            // switches it on the first frame if the skin is owned.
            ChangeSkin();
        }

        private void ChangeSkin()
        {
            // Either model may be left unassigned; a missing one is skipped.
            if (_ordinary != null)
            { 
                _ordinary.SetActive(!_isNewYearSkin);
            }
            
            if (_newYear != null)
            { 
                _newYear.SetActive(_isNewYearSkin);
            }
            
        }

        private void Update()
        {
            if (_isNewYearSkin == NewYearWindowManager.NewYearSkin)
            {
                return;
            }

            _isNewYearSkin = NewYearWindowManager.NewYearSkin;
            ChangeSkin();
        }
    }
}
