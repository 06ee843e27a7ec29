/*
 * Runs the on-screen tutorial sequence and decides when quests are loaded. On Awake, a first
 * launch with no gameLaunch statistic sets the static IsStart flag and loads quests at once;
 * otherwise loading waits four seconds by polling in Update. While IsStart holds, Listen
 * subscribes Next to TutorialStepDone, and StartTutorial shows the _tutorial elements one at a
 * time. Each step-done signal carrying the current element's Uid hides that element and shows the
 * next. After the last element, the listener is removed, IsStart is cleared and a quest statistic
 * is recorded.
 */
using System;
using System.Collections;
using Acme.Analytics;
using Acme.Helpers;
using Acme.Localization.Controllers;
using Adrvertise;
using Quests;
using Localization.Signals;
using Quests.Signals;
using Quests.Models;
using Quests.Tools.Extensions;
using Statistics;
using Statistics.Signals;
using Statistics.Views;
using Survival.Controllers;
using Survival.Signals;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Tutorial
{
    /// <summary>
    /// One tutorial step: a highlighted element with its backdrop, plus a transform that moves to
    /// the last sibling on activation and the first on deactivation, so it draws on top of or
    /// beneath its siblings.
    /// </summary>
    [Serializable]
    public class UITutorialElement
    {
        [SerializeField]
        private string _uid;
        
        [SerializeField]
        private GameObject _element;
        
        [SerializeField]
        private GameObject _background;

        [SerializeField]
        private Transform _elementTouch;
        
        public string Uid { get { return _uid; } }
        
        public void Activate()
        {
            _element.SetActive(true);
            _background.SetActive(true);
            _elementTouch.SetAsLastSibling();
        }

        public void Deactivate()
        {
            _element.SetActive(false);
            _background.SetActive(false);
            _elementTouch.SetAsFirstSibling();
        }
    }


    public class UITutorialView : MonoBehaviour
    {
        public static bool IsStart { get; private set; }

        [SerializeField]
        private UITutorialElement[] _tutorial;
        
        [SerializeField]
        private Image _background;
        
        [Inject]
        private TutorialStepDone _stepDone;

        [Inject]
        private AnalyticsManager _analytics;

        [Inject]
        private TextMessageSignals _textMessage;

        [Inject]
        private LocalizationManager _localization;
        
        [Inject] 
        private AnalyticsRaft _analyticsRaft;
        
        [Inject]
        private StatisticsManager _statistics;
        
        [Inject]
        private StatisticsAdd _statisticsAdd;
        
        [Inject] 
        private QuestManager _questManager;
        
        [Inject]
        private string _startQuest;

        [Inject] 
        private QuestsDatabase _questsDb;
        
        private UITutorialElement _currentElement;

        private int _currentIndex;
        private bool _listen;
        private bool _isCoroutine;
        private float _nextTimer;

        private void Awake()
        { 
            LoadQuests();
        }

        private void Update()
        {
            if (!_isCoroutine)
            {
                return;
            }

            if (!gameObject.activeInHierarchy || !gameObject.activeSelf)
            {
                return;
            }

            // Time.time is scaled game time, so the four-second wait stretches or stops with
            // Time.timeScale.
            if (Time.time >= _nextTimer)
            {
                WaitAndStart();
                _isCoroutine = false;

            }
        }

        public void LoadQuests()
        {
            // A prior launch is found either in the player's statistics or in a global entry;
            // either one delays loading and leaves IsStart unset.
            if (_statistics.Get("player.gameLaunch") > 0 || _statistics.GetGlobalEntry("player.gameLaunch") != null)
            {
                _isCoroutine = true;
                _nextTimer = Time.time + 4;
            }
            else
            {
                IsStart = true;
                _questManager.Load();   
            }
        }

        private IEnumerator DoWaitAndStart()
        {
            yield return new WaitForSecondsRealtime(4);

            if (gameObject.activeInHierarchy && gameObject.activeSelf)
            {
                WaitAndStart();
            }
            else
            {
                _isCoroutine = true;
            }
        }
        
        private void WaitAndStart()
        {
            _questManager.Load();
            IsStart = false;
            _statistics.OnAdd("quest.first.start", 1);
        }

        
        private IEnumerator TestStart()
        {
            yield return new WaitForSecondsRealtime(0.5f);
            _stepDone.Fire("Look");
        }

        private void Start()
        {
            // Moves this view to the end of its parent's children, so it draws above the other UI
            // under the same parent.
            transform.SetAsLastSibling();
        }


        public void Listen()
        {
            // Subscribes at most once, and only during a first-launch tutorial that has not
            // advanced yet.
            if (!_listen && IsStart)
            {
                if (_currentIndex == 0)
                {
                    _stepDone.Listen(Next);
                    _listen = true;
                }
            }
        }


        public void StartTutorial()
        {
            _analyticsRaft.OnTutorialEvent("move.left.side");
            
            _background.Activate();
            StartTutorial(_currentIndex);
        }


        private void Next(string uid)
        {
            // Signals for other steps are ignored, so steps can only be completed in order.
            if (_currentElement.Uid == uid)
            {
                _currentElement.Deactivate();

                _analyticsRaft.OnTutorialEvent("move.right.side");
                
                _currentElement = null;
                _textMessage.Hide.Fire();
                StartTutorial(++_currentIndex);                
            }
        }

        private void StartTutorial(int index)
        {
            if (index < _tutorial.Length)
            {
                // Keeps a single element active; a call made while a step is showing does nothing.
                if (_currentElement != null)
                {
                    return;
                }
                
                _currentElement = _tutorial[index];
                _currentElement.Activate();
                _textMessage.Show.Fire("Tutorial." + _currentElement.Uid);
            }
            else
            {
                // Past the last element, the tutorial ends and stops listening.
                IsStart = false;
                _stepDone.Unlisten(Next);
                _background.Deactivate();
                _statisticsAdd.Fire("quest.first.start", 1);
            }
        }

    }
}
