using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Views.UIView;
using UnityEngine.SceneManagement;

namespace Survival.Windows
{
    /// <summary>
    /// Asks whether to leave the island; yes goes back and loads the raft's scene, no goes back.
    /// </summary>
    public class BackToRaftPopupManager : AbstractWindowManager, IPopUp
    {
        private const string RaftScene = "Game";

        private readonly UIBackToRaftPopupView _view;
        private readonly OnBack _onBack;

        public BackToRaftPopupManager(UIBackToRaftPopupView view, OnBack onBack) : base(view)
        {
            _view = view;
            _onBack = onBack;
        }

        public override void Listen()
        {
            _view.Listen(OnYes, OnNo);
        }

        private void OnYes()
        {
            _onBack.Fire();
            SceneManager.LoadScene(RaftScene);
        }

        private void OnNo()
        {
            _onBack.Fire();
        }
    }
}
