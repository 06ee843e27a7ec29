using Acme.Localization.Controllers;
using Localization.Signals;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Tutorial
{
    /// <summary>
    /// The text on the tutorial overlay: the localized text of each shown message, empty once it
    /// is hidden.
    /// </summary>
    public class UITutorialText : MonoBehaviour
    {
        [SerializeField]
        private Text _text;

        /// <summary>
        /// Listens on injection, so the first step's message, shown while the scene starts, is not
        /// missed.
        /// </summary>
        [Inject]
        private void Listen(TextMessageSignals textMessage, LocalizationManager localization)
        {
            textMessage.Show.Listen(key => _text.text = localization.Get(key));
            textMessage.Hide.Listen(() => _text.text = string.Empty);
        }
    }
}
