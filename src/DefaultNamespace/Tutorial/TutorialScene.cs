/*
 * Drives the scene side of the tutorial quests. Zenject calls Initialize, which stores the signal
 * objects and calls Listen. Listen subscribes to quest start, quest done, swim start and level
 * unload, and destroys every object tagged Item. Quest starts are dispatched by quest name: Quest1
 * and Quest13 spawn tutorial pickables, inject them, pass them to the spawner's CreateMarker and
 * fire PlayerLookAt at one of them. Quest8 fires PlayerLookAt at the tutorial island after one
 * second, and Quest12 destroys a spawned arrow. Finishing Quest1 destroys the spawned object, and
 * unloading the level removes every subscription.
 */
using Acme.Analytics;
using Acme.Joys;
using DG.Tweening;
using InteractableInterface.Signals;
using LoadLevelManager.Signals;
using Markers;
using Survival;
using Survival.Components;
using Survival.Controllers;
using Survival.Islands;
using Survival.Signals;
using Statistics.Signals;
using Stories.Signals;
using Quests.Signals;
using Survival.GlobalMap;
using Survival.Shared.InteractableQuests;
using Survival.Windows;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Adrvertise;
using Things.Models;

namespace DefaultNamespace.Tutorial
{
    public class TutorialScene : MonoBehaviour
    {
        [SerializeField]
        private GameObject _tutorialBox;
        
        [SerializeField]
        private GameObject _tutorialThachGroup;
        
        
        [Inject] 
        private AnalyticsManager _analyticsManager;
        
        [Inject]
        private PlayerLookAt _playerLookAt;

        /// <summary>
        /// Not field-injected; Initialize sets it together with _questSignals and _unloadLevel.
        /// </summary>
        private GlobalMapSignals _mapSignals;

        [Inject]
        private LockInput _lockInput;
        
        [Inject]
        private EventMessage _eventMessage;
        
        [Inject]
        private DiContainer _di;
        
        [Inject]
        private Items _items;

        [Inject]
        private UIHudMarkerView _markerView;
        
        [Inject] 
        private UpdateInterfaceTree _updateTree;
        
        [Inject]
        private PickableSpawner _pickableSpawner;
        
        [Inject]
        private StoriesSignals.Story _storySignals;
        [Inject] 
        private StatisticsInc _statisticsInc;

        [Inject] 
        private AnalyticsRaft _analyticsRaft;
        
        /// <summary>
        /// The one tutorial object currently spawned. OnTutorial01 and OnQuest13 do nothing while
        /// it is set, and only ClearScene resets it.
        /// </summary>
        private GameObject _go;

        private UnloadLevel _unloadLevel;
        private QuestSignals _questSignals;

        [Inject]
        private QuestStepStart _questStepStart;
        
        [Inject] 
        private IslandsGenerator _islandsGenerator;

        private void Awake()
        {
        }

        public void Listen()
        {
            _unloadLevel.Listen(Dispose);
            _questStepStart.Listen(OnQuestStart);
            _questSignals.Done.Listen(OnQuestDone );
            _mapSignals.StartSwim.Listen(OnStartSwim);
            // Runs on each injection, so any Item-tagged objects present at that moment are
            // destroyed.
            var items = GameObject.FindGameObjectsWithTag("Item");
            foreach (var item in items)
            {
                Destroy(item);
            }
        } 


        [Inject]
        private void Initialize(QuestSignals questSignals, UnloadLevel unloadLevel, GlobalMapSignals mapSignals)
        {
            _questSignals = questSignals;
            _unloadLevel = unloadLevel;
            _mapSignals = mapSignals;
            Listen();
        }

        private void OnStartSwim(int from, int to)
        {
            // Builds the event name from the destination index; for example, to = 3 gives
            // Anchor.Swim.3, fired with the Finish type.
            _eventMessage.Fire("Anchor.Swim." + to,EventMessageType.Finish);
        }
       
        private void OnQuestStart(string quest, int index)
        {
            switch (quest)
            {
                case "Quest1":
                    OnTutorial01();
                    break;
                case "Quest8":
                    // With ignoreTimeScale set to true, DOVirtual.DelayedCall waits one real
                    // second whatever Time.timeScale is.
                    DOVirtual.DelayedCall(1, OnTutorial08, true);
                    break;
                case "Quest12":
                    OnQuest12();
                    break;
                case "Quest13":
                    OnQuest13();
                    break;
            }
        }

        private void OnQuest12()
        {
            Destroy(GameObject.Find("Arrow(Clone)"));
        }

        private void OnQuestDone(string quest)
        {
            switch (quest)
            {
                case "Quest1":
                    ClearScene();
                    break;
            }
        }

        private void OnTutorial08()
        {
            var mapIsland = _islandsGenerator.GetTutorialIsland().Island;
            // Unity's implicit bool on the island object skips the look-at when the island is
            // missing or destroyed.
            if (mapIsland)
            {
                var delay = 0.8f;
                _lockInput.Fire(delay);
                _playerLookAt.Fire(mapIsland.transform.position, delay);
                _updateTree.Fire();
            }
        }

        private void OnTutorial01()
        {
            if (_go != null)
            {
                return;   
            }
            
            _go = Instantiate(_tutorialBox);
            var box = _go.GetComponent<PickableComponent>();
            
            // The spawned component is injected by hand, because plain Instantiate does not run
            // Zenject injection.
            _di.Inject(box);
            _pickableSpawner.CreateMarker(box);
            
            var delay = 0.8f;
            _lockInput.Fire(delay);
            _playerLookAt.Fire(_go.transform.position, delay);
            
            _analyticsRaft.OnTutorialEvent("box.arrow");
        }
        
        private void OnQuest13()
        {
            // Unity's overloaded == reports a destroyed component as null, so the handler returns
            // if this scene object was destroyed while still subscribed.
            if (this == null || gameObject == null)
            {
                return;
            }
            
            if (_go != null)
            {
                return;
            }
            
            _go = Instantiate(_tutorialThachGroup);
            // The spawned group faces the same way as this object.
            _go.transform.forward = transform.forward;

            var pickable = _go.GetComponentsInChildren<PickableComponent>();

            foreach (var component in pickable)
            {
                _di.Inject(component);
                _pickableSpawner.CreateMarker(component);
            }
            
            // Looks for the first pickable with a clear line from this object, where any hit
            // tagged Build along the ray blocks it. Only that pickable gets the input lock and
            // look-at. If every pickable is blocked, neither LockInput nor PlayerLookAt fires.
            foreach (var component in pickable)
            {
                var dir = component.transform.position - transform.position;
                var ray = new Ray(transform.position, dir);
                // The ray runs exactly as far as the pickable, so its hits may include the
                // pickable's own colliders; only the Build tag decides.
                var hits = Physics.RaycastAll(ray, dir.magnitude);
                var allow = true;
                foreach (var hit in hits)
                {
                    if (hit.transform.CompareTag("Build"))
                    {
                        allow = false;
                        break;
                    }
                }

                if (allow)
                {
                    var playerDelay = 0.5f;
                    _lockInput.Fire(playerDelay);
                    _playerLookAt.Fire(component.transform.position, playerDelay);
                    break;   
                }
            }
        }
        
        private void ClearScene()
        {
            Destroy(_go);
            _go = null;
        }
        
        private void Dispose()
        {
            // Removes every subscription that Listen added, including this handler itself.
            _questStepStart.Unlisten(OnQuestStart);
            _questSignals.Done.Unlisten(OnQuestDone);
            _mapSignals.StartSwim.Unlisten(OnStartSwim);
            
            _unloadLevel.Unlisten(Dispose);
            
        }
    }
}
