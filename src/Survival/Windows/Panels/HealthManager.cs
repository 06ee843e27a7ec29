/*
 * Drives the hunger, thirst and health part of the HUD and the rewarded-video flow that restores
 * those stats. Each Step refreshes the view and turns the hunger and thirst restore buttons on or
 * off from the current values, the pause flag and each stat's advert timer. A restore button press
 * opens a yes/no popup. Accepting it shows a video, whose result either tops the chosen stat up
 * and logs an analytics event, or locks the button. Pause and level-unload signals are subscribed
 * in the constructor and dropped together when the level unloads.
 */
using Acme.Analytics;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Advertising.Enums;
using Construct.Replace.Signals;
using DefaultNamespace;
using LoadLevelManager.Signals;
using Observer;
using Observer.Interfaces;
using RatingRaftManager = DefaultNamespace.RatingRaft.RatingRaftManager;
using Spreadsheets;
using Spreadsheets.Stepables;
using Survival.Models;
using Survival.Views.Panels;
using Survival.Widgets.Enums;
using Survival.Widgets.UI.Button;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Windows.Panels
{
    public class HealthManager : IHud, IStepable
    {
        public class Transitions
        {
            public readonly OpenSignal<YesNoPopupManager, YesNoPopupManager.Data> YesNoPopup;

            public Transitions(WindowsController window)
            {
                YesNoPopup = window.Window<YesNoPopupManager, YesNoPopupManager.Data>();
            }
        }

        public string Uid => "Health";

        private readonly UIHudStatusBar _view;
        private readonly PlayerStatus _statusPlayer;
        private readonly AdvertiseShow _advertise;
        private readonly AnalyticsManager _analytics;
        private readonly Transitions _transitions;
        private readonly RatingRaftManager _ratingRaftManager;
        private readonly Pause _pause;
        private readonly UnloadLevel _unloadLevel;
        private readonly PlayerStatus _playerStatus;
        private readonly ReplaceSignals.Reset _replaceSignalsReset;

        private RestoringType _restoringType;
        private bool _preloaded;

        /// <summary>
        /// Thresholds on the stat value: at or below _preload the _preloaded flag is set once, and
        /// at or below _show a restore button may appear. With 70 and 50, a hunger of 60 sets the
        /// flag but shows no button.
        /// </summary>
        private int _preload = 70;
        private int _show = 50;

        private float _currentHunger;
        private float _currentThirst;
        /// <summary>
        /// Stat picked by the latest restore-button press. OnCompleteVideo adds to whatever this
        /// holds when the video finishes, so a later press before completion changes the target.
        /// </summary>
        private Status _currentStatus;

        private bool _showVideo;
        private bool _isPaused;
        private bool _isPlayerScreen;

        /// <summary>
        /// While this shared flag is true, restore-button presses are ignored.
        /// </summary>
        private readonly IObserverLite<bool> _observableIsUseActivity;
        private bool _isUseActivity => _observableIsUseActivity.Value;

        public HealthManager(UIHudStatusBar view, PlayerStatus statusPlayer, AdvertiseShow advertise,
            Pause pause, UnloadLevel unloadLevel,
            ObserverManager observerManager,
            PlayerStatus playerStatus, ReplaceSignals.Reset replaceSignalsReset,
            AnalyticsManager analytics, Transitions transitions,
            RatingRaftManager ratingRaftManager)
        {
            _view = view;
            _statusPlayer = statusPlayer;
            _advertise = advertise;
            _analytics = analytics;
            _transitions = transitions;
            _ratingRaftManager = ratingRaftManager;

            _pause = pause;
            _unloadLevel = unloadLevel;
            _playerStatus = playerStatus;
            _replaceSignalsReset = replaceSignalsReset;
            _observableIsUseActivity = observerManager.GetObserver<bool>("UseActivity");

            _pause.Listen(OnPause);
            _unloadLevel.Listen(OnLevelUnload);
        }

        public void Attach(Transform parent)
        {
            // Kept only to pass to the view on each Refresh; any parent whose name contains
            // "PlayerScreen" counts.
            _isPlayerScreen = parent.name.Contains("PlayerScreen");
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
            _view.Listen(OnRestoringButton);
        }

        public void Unlisten()
        {
            if (_view == null) return;
            _view.Unlisten();
        }

        public bool IsPaused => false;

        public void Step()
        {
            _view.Refresh(_statusPlayer, _ratingRaftManager.GetCurrentRating(), _isPaused, _isPlayerScreen);

            // BAR HUNGER
            _currentHunger = _statusPlayer.Hunger.Value;
            if (_currentHunger <= _preload && !_preloaded)
                _preloaded = true;
            // The button shows only when all three conditions hold. With hunger 40, TimerAdv 120
            // and Period 100 it shows, while hunger 55 or a paused game hides it. A completed
            // hunger video sets TimerAdv to 0, which keeps the button hidden until the timer
            // reaches Period again.
            if (!_isPaused && _currentHunger <= _show && _playerStatus.Hunger.TimerAdv >= _playerStatus.Hunger.Period)
                _view.HungerRestoringActive(true);
            else
                _view.HungerRestoringActive(false);
            
            // BAR THIRST 
            _currentThirst = _statusPlayer.Thirst.Value;
            if (_currentThirst <= _preload && !_preloaded)
                _preloaded = true;
            // Same rule for thirst, using its own timer and period; health gets no button toggling
            // here.
            if (!_isPaused && _currentThirst <= _show && _playerStatus.Thirst.TimerAdv >= _playerStatus.Thirst.Period)
                _view.ThirstRestoringActive(true);
            else
                _view.ThirstRestoringActive(false);
        }

        private void OnPause(bool isPaused)
        {
            _isPaused = isPaused;
        }

        private void OnLevelUnload()
        {
            _unloadLevel.Unlisten(OnLevelUnload);
            _pause.Unlisten(OnPause);
        }

        private void OnRestoringButton(RestoringType kind, UISimpleButton button)
        {
            // Presses during an active use are dropped before anything fires, so no popup opens
            // and no reset signal is sent.
            if (_isUseActivity) return;
            _replaceSignalsReset.Fire();
            
            var data = new YesNoPopupManager.Data();

            switch (kind)
            {
                case RestoringType.Hunger:
                    _currentStatus = _statusPlayer.Hunger;
                    data.Uid = "CannedVideo";
                    break;

                case RestoringType.Thirst:
                    _currentStatus = _statusPlayer.Thirst;
                    data.Uid = "WaterVideo";
                    break;

                case RestoringType.Health:
                    _currentStatus = _statusPlayer.Health;
                    data.Uid = "HealthVideo";
                    break;

                // Kinds outside these three throw, so a new RestoringType needs its own case here.
                default: throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
            }

            // The popup calls back only on yes; the captured kind tells the video result which
            // stat to restore.
            data.OnYes = () => { OnWatch(kind); };

            _transitions.YesNoPopup.Fire(data);
        }

        private void OnWatch(RestoringType type)
        {
            _advertise.ShowVideo(placement: "restoring", reward: (result) => { OnCompleteVideo(result, type); });
        }

        private void OnCompleteVideo(Result result, RestoringType type)
        {
            Debug.Log("[Restore] Result: " + result);
            int addValue = 0;
            switch (result)
            {
                case Result.Complete:
                    switch (type)
                    {
                        case RestoringType.Hunger:
                            // Resetting the advert timer hides the hunger button on the next Step,
                            // since TimerAdv drops below Period.
                            _playerStatus.Hunger.TimerAdv = 0f;
                            addValue = _playerStatus.Hunger.Regenerate;
                            break;

                        case RestoringType.Thirst:
                            _playerStatus.Thirst.TimerAdv = 0f;
                            addValue = _playerStatus.Thirst.Regenerate;
                            break;

                        case RestoringType.Health:
                            addValue = _playerStatus.Health.Regenerate;
                            break;
                    }

                    // Clamped to Maximum: a value of 30 with Regenerate 50 and Maximum 70 becomes
                    // 70, not 80.
                    _currentStatus.SetValue(Mathf.Min(_currentStatus.Value + addValue, _currentStatus.Maximum));

                    var par = new Dictionary<string, object>();
                    // The event carries the restored status's Uid, not the RestoringType name.
                    par.Add("restoretype", _currentStatus.Uid);
                    _analytics.Event("player.status.restore", par);
                    break;

                default:
                    // Any result other than Complete locks the hunger or thirst button; health has
                    // none to lock.
                    ButtonLocked(type);
                    break;
            }
        }

        private void ButtonLocked(RestoringType type)
        {
            if (_view == null) return;
            if (type == RestoringType.Hunger)
                _view.HungerRestoringLocked();
            else if (type == RestoringType.Thirst) _view.ThirstRestoringLocked();
        }
    }
}
