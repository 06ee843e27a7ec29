using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Advertising.Enums;
using Construct.Controllers;
using Dublons.Signals;
using Survival.Controllers;
using Survival.Models;
using Survival.Windows;

namespace DefaultNamespace.Survival.GameOver
{
    /// <summary>
    /// On the player's death records it in the save and opens over the player screen with the
    /// respawns: free, for a video, for dublons or a new game. The chosen respawn is saved as the
    /// level unloads and the Game scene is loaded again, where SaveGameManager.Load applies it.
    /// </summary>
    public class GameOverManager : AbstractWindowManager
    {
        private const string Placement = "gameover";

        private readonly GameOverView _view;
        private readonly PlayerManager _playerManager;
        private readonly AdvertiseShow _advertise;
        private readonly DublonSignals _dublonSignals;
        private readonly LevelManager _levelManager;
        private readonly OpenSignal<GameOverManager> _open;
        private readonly OpenSignal<NewGameManager> _newGame;
        private readonly int _dublonCost;

        public GameOverManager(GameOverView view, Die die, WindowsController windows, PlayerManager playerManager,
            AdvertiseShow advertise, DublonSignals dublonSignals, LevelManager levelManager, StatusesSettings statusesSettings) : base(view)
        {
            _view = view;
            _playerManager = playerManager;
            _advertise = advertise;
            _dublonSignals = dublonSignals;
            _levelManager = levelManager;
            _dublonCost = statusesSettings.GetRespawn(RespawnType.Dublon).Cost;
            _open = windows.Window<GameOverManager>();
            _newGame = windows.Window<NewGameManager>();
            die.Listen(OnDie);
        }

        public override void Show()
        {
            _view.Set(_dublonCost);
            base.Show();
        }

        public override void Listen()
        {
            _view.Listen(() => Respawn(RespawnType.Free), OnVideo, OnDublon, _newGame.Fire);
        }

        /// <summary>
        /// An empty vital keeps hurting at zero health: only the first death of a life counts.
        /// </summary>
        private void OnDie(string kind)
        {
            var player = _playerManager.GetPlayerJson();
            if (player.IsDie) return;
            player.IsDie = true;
            player.Death = kind;
            _playerManager.SaveData();
            _open.Fire();
        }

        /// <summary>
        /// A video not watched to the end leaves the choice open.
        /// </summary>
        private void OnVideo()
        {
            _advertise.ShowVideo(Placement, result =>
            {
                if (result == Result.Success) Respawn(RespawnType.Video);
            });
        }

        /// <summary>
        /// With too few dublons nothing is charged and the choice stays open.
        /// </summary>
        private void OnDublon()
        {
            _dublonSignals.DublonDelayedSubtract.Fire(_dublonCost, pay => pay(), () => Respawn(RespawnType.Dublon), Placement);
        }

        private void Respawn(RespawnType type)
        {
            _playerManager.GetPlayerJson().RespawnType = type;
            _levelManager.LoadScene("Game");
        }
    }
}
