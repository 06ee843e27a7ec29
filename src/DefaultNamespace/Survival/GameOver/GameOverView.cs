using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace.Survival.GameOver
{
    /// <summary>
    /// The respawns offered after a death: free, for a video, for dublons (with their cost) or a
    /// new game.
    /// </summary>
    public class GameOverView : AbstractWindow
    {
        [SerializeField] private Text _cost;
        [SerializeField] private UISimpleButton _freeButton;
        [SerializeField] private UISimpleButton _videoButton;
        [SerializeField] private UISimpleButton _dublonButton;
        [SerializeField] private UISimpleButton _newGameButton;

        /// <summary>
        /// The dublon price text keeps its last value until this is called again.
        /// </summary>
        public void Set(int dublonCost)
        {
            _cost.text = dublonCost.ToString();
        }

        public void Listen(Action onFree, Action onVideo, Action onDublon, Action onNewGame)
        {
            // Drops the handlers of an earlier Listen, so each button runs only the new action.
            Unlisten();
            _freeButton.Listen(onFree);
            _videoButton.Listen(onVideo);
            _dublonButton.Listen(onDublon);
            _newGameButton.Listen(onNewGame);
        }

        public override void Unlisten()
        {
            _freeButton.Unlisten();
            _videoButton.Unlisten();
            _dublonButton.Unlisten();
            _newGameButton.Unlisten();
        }
    }
}
