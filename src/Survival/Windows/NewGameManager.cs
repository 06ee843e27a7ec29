using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Controllers;
using Survival.Views.UIView;
using UnityEngine.SceneManagement;

namespace Survival.Windows
{
    /// <summary>
    /// Asks whether to start a new game. Yes keeps the player's dublons in Money, marks the save
    /// as a new game and loads the scene again; no goes back.
    /// </summary>
    public class NewGameManager : AbstractWindowManager, IPopUp
    {
        /// <summary>
        /// Dublons carried into the next new game; below zero when none are carried.
        /// </summary>
        public static int Money { get; set; } = -1;

        private readonly UINewGameView _view;
        private readonly OnBack _onBack;
        private readonly PlayerManager _playerManager;

        public NewGameManager(UINewGameView view, OnBack onBack, PlayerManager playerManager) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _playerManager = playerManager;
        }

        public override void Listen()
        {
            _view.Listen(OnYes, OnNo);
        }

        private void OnYes()
        {
            var player = _playerManager.GetPlayerJson();
            if (player != null) {
                Money = player.Dublon;
                player.IsDie = true;
                player.RespawnType = RespawnType.NewGame;
                _playerManager.SaveData();
            }

            _onBack.Fire();
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        private void OnNo()
        {
            _onBack.Fire();
        }
    }
}
