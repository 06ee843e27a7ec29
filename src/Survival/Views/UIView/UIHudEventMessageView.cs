using Acme.Localization.Controllers;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Survival.Views.UIView
{
    /// <summary>
    /// The HUD's text for event messages: shows the localized text of each message's key.
    /// </summary>
    public class UIHudEventMessageView : MonoBehaviour
    {
        [SerializeField]
        private Text _text;

        [Inject]
        private EventMessage _eventMessage;

        [Inject]
        private LocalizationManager _localization;

        private void Start()
        {
            _eventMessage.Listen(OnMessage);
        }

        private void OnMessage(string key, EventMessageType type)
        {
            _text.text = _localization.Get(key);
        }
    }
}
