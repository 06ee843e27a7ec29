using System;
using Acme.Gui.Abstractions;
using Survival.Models;
using Survival.Widgets.Enums;
using Survival.Widgets.UI.Button;
using UnityEngine;

namespace Survival.Views.Panels
{
    /// <summary>
    /// HUD bars for hunger, thirst and health, the raft rating, and the hunger and thirst restore
    /// buttons. A button locked after a failed video stays hidden until its manager next hides it.
    /// </summary>
    public class UIHudStatusBar : AbstractPanel
    {
        [SerializeField] private UISimpleButton _hungerButton;
        [SerializeField] private UISimpleButton _thirstButton;
        private bool _hungerLocked;
        private bool _thirstLocked;

        public int Hunger { get; private set; }
        public int Thirst { get; private set; }
        public int Health { get; private set; }
        public float HungerMaximum { get; private set; }
        public float ThirstMaximum { get; private set; }
        public float HealthMaximum { get; private set; }
        public int Rating { get; private set; }

        /// <summary>
        /// The rating is shown on the player screen only.
        /// </summary>
        public bool RatingShown { get; private set; }
        public bool IsPaused { get; private set; }

        /// <summary>
        /// Status details, toggled by StatusSignals.
        /// </summary>
        public bool StatusShown { get; private set; }

        public void Listen(Action<RestoringType, UISimpleButton> onRestoringButton)
        {
            _hungerButton.Listen(() => onRestoringButton(RestoringType.Hunger, _hungerButton));
            _thirstButton.Listen(() => onRestoringButton(RestoringType.Thirst, _thirstButton));
        }

        public override void Unlisten()
        {
            _hungerButton.Unlisten();
            _thirstButton.Unlisten();
        }

        public void Refresh(PlayerStatus playerStatus, int currentRating, bool isPaused, bool isPlayerScreen)
        {
            Hunger = playerStatus.Hunger.Value;
            Thirst = playerStatus.Thirst.Value;
            Health = playerStatus.Health.Value;
            HungerMaximum = playerStatus.Hunger.Maximum;
            ThirstMaximum = playerStatus.Thirst.Maximum;
            HealthMaximum = playerStatus.Health.Maximum;
            Rating = currentRating;
            RatingShown = isPlayerScreen;
            IsPaused = isPaused;
        }

        /// <summary>
        /// Hiding clears the lock, so the button may come back the next time it is due.
        /// </summary>
        public void HungerRestoringActive(bool active)
        {
            if (!active) _hungerLocked = false;
            SetShown(_hungerButton, active && !_hungerLocked);
        }

        public void ThirstRestoringActive(bool active)
        {
            if (!active) _thirstLocked = false;
            SetShown(_thirstButton, active && !_thirstLocked);
        }

        public void HungerRestoringLocked()
        {
            _hungerLocked = true;
            _hungerButton.Deactivate();
        }

        public void ThirstRestoringLocked()
        {
            _thirstLocked = true;
            _thirstButton.Deactivate();
        }

        public void ShowStatus()
        {
            StatusShown = true;
        }

        public void HideStatus()
        {
            StatusShown = false;
        }

        private static void SetShown(UISimpleButton button, bool shown)
        {
            if (shown) button.Activate();
            else button.Deactivate();
        }
    }
}
