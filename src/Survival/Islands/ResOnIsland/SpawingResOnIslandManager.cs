/*
 * Spawns harvestable resource objects on an island's resource places and also takes over resource
 * objects already placed in the scene near the island, giving each one a tappable marker. Create
 * chooses a saved or random place for each resource slot, instantiates it and restores per-slot
 * harvest counts through the data service. CreateResFromObjectsOnScene gathers nearby scene
 * objects, destroys those overlapping spawned resources, and keeps their hit and remaining counts
 * in memory only. Marker taps run a tool check and an optional auto-move before counting a hit;
 * pickaxe-hit signals count hits directly. Destroy unregisters markers, removes spawned objects
 * and stops both signal subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Acme.Cloud.DataService.Interfaces;
using Markers.Models;
using Survival.Islands.Data;
using Survival.Islands.ResOnIsland.Model;
using Markers.Signals;
using DropContainers.Resource;
using Survival.Signals;
using LoadLevelManager.Signals;
using Survival.Windows;
using Things.Enums;
using Survival.Activities;
using Containers.Controllers;
using Survival.Views;

namespace Survival.Islands.ResOnIsland
{
    public class SpawingResOnIslandManager
    {
        #region Properties

        /// <summary>
        /// Combined with the island uid to form the data-service key, so an island with uid "abc"
        /// is stored under "saved.resonisland.abc".
        /// </summary>
        private const string SAVE_KEY = "saved.resonisland.";
        /// <summary>
        /// Approach distance for ordinary resources; resources whose type is in BIG_RES use the
        /// larger constant below.
        /// </summary>
        private const float AUTO_MOVE_DISTANCE = 1.7f;
        public const float AUTO_MOVE_DISTANCE_FOR_BIG_RES = 3.5f;
        /// <summary>
        /// One entry per resource in the island's list, holding that slot's marker; an entry is
        /// null when the slot was depleted on load or has been used up since.
        /// </summary>
        private Markers.Models.Marker[] _markers;
        /// <summary>
        /// These two flags record whether each subscription is active, so Unlisten can run from
        /// both Destroy and the UnloadLevel signal without unsubscribing twice.
        /// </summary>
        private bool _pickaxeHitOn;
        private bool _unloadLevelOn;
        private readonly ListenMarker _listenMarker;
        private readonly UnlistenMarker _unlistenMarker;
        private readonly ResOnIslandData _data;
        private readonly ResOnIslandPrefabs _prefabs;
        private List<GameObject> _resObjectsOnIsland;
        private readonly EventMessage _eventMessage;
        private readonly AddItem _addItem;
        private readonly IDataService _dataService;
        private readonly UnloadLevel _unloadLevel;
        private PickaxeHit _pickaxeHit;
        private readonly Movement _movement;
        private readonly AutoMove _autoMove;
        private List<Res> _resources;
        /// <summary>
        /// Per-slot hit counters for spawned resources. They are never saved, so partial progress
        /// toward a harvest is lost between visits.
        /// </summary>
        private int[] _clicks;
        private string _islandIndex;
        private bool _isAnimation = true;
        private ActivityController _activityController;
        private StackContainer _stackContainer;
        private StackContainer _belt;
        /// <summary>
        /// Scene-placed resources use their own parallel arrays, indexed by position in the
        /// overlap-filtered collider list.
        /// </summary>
        private List<GameObject> _resObjectsOnIslandExisting;
        private Markers.Models.Marker[] _markersForExisting;
        private List<Res> _existingResources;
        private int[] _clicksForExisting;
        private int[] _remainingResForExisting;
        /// <summary>
        /// Resource types that need the larger auto-move distance.
        /// </summary>
        private static readonly ResType[] BIG_RES = new ResType[] { ResType.Bauxite, ResType.Copper, ResType.Iron, ResType.Plumbum, ResType.Oil, ResType.Sulfur, ResType.Water };


        #region Models

        /// <summary>
        /// Persisted per-island state, indexed by the resource's position in the island's resource
        /// list: Used counts completed harvests, and Places holds the chosen place index.
        /// </summary>
        [Serializable]
        private class SavedResources
        {
            public int[] Used;
            public int[] Places;

            public SavedResources()
            {
                Used = new int[25];
                Places = new int[25];

                for (int i = 0; i < Places.Length; i++)
                {
                    // -1 marks a slot with no chosen place yet, which makes Create pick a random
                    // one.
                    Places[i] = -1;
                }
            }
        }

        #endregion

        #region Attributes

        private SavedResources _savedRes;

        #endregion

        #region Signals

        /// <summary>
        /// Fired with the GameObject that a pickaxe struck; PressOnObject handles it.
        /// </summary>
        public class PickaxeHit : Signal<GameObject, PickaxeHit> { }

        #endregion

        #endregion

        /// <summary>
        /// Dependencies are injected; the belt is a second StackContainer bound with Id "Belt", and
        /// tool checks search both containers.
        /// </summary>
        public SpawingResOnIslandManager(ResOnIslandData data, ResOnIslandPrefabs prefabs, ListenMarker listenMarker, UnlistenMarker unlistenMarker, EventMessage eventMessage, AddItem addItem, IDataService dataService, UnloadLevel unloadLevel, PickaxeHit pickaxeHit, Movement movement, StackContainer stackContainer, AutoMove autoMove, ActivityController activityController, [Inject(Id = "Belt")] StackContainer belt)
        {
            _data = data;
            _prefabs = prefabs;
            _listenMarker = listenMarker;
            _unlistenMarker = unlistenMarker;
            _eventMessage = eventMessage;
            _addItem = addItem;
            _dataService = dataService;
            _unloadLevel = unloadLevel;
            _pickaxeHit = pickaxeHit;
            _movement = movement;
            _autoMove = autoMove;
            _activityController = activityController;
            _stackContainer = stackContainer;
            _belt = belt;
        }

        /// <summary>
        /// Sets up the island's spawned resources. The signal subscriptions and the empty object
        /// list are created before the early return, so pickaxe hits and unloading still work on
        /// islands that have no resource places.
        /// </summary>
        public void Create(IslandModel island, EnvironmentModel places)
        {
            _pickaxeHit.Listen(PressOnObject);
            _pickaxeHitOn = true;
            _unloadLevel.Listen(Unlisten);
            _unloadLevelOn = true;
            _resObjectsOnIsland = new List<GameObject>();
            if (places == null || places.GetMaxResOnIslandPlaces() == 0) return;

            int maxCount = places.GetMaxResOnIslandPlaces();
            _islandIndex = island.Index.GetUid();
            // Must come after _islandIndex is set, because the save key is built from it.
            LoadRes();
            _resources = _data.GetResForIsland(_islandIndex);
            // The marker array covers every resource, but only the first resCount slots (after
            // clamping) are spawned and given click counters.
            _markers = new Markers.Models.Marker[_resources.Count];
            int resCount = _resources.Count;

            // Clamps to the available places; for example, 7 resources and 5 places spawn only the
            // first 5 slots.
            if (resCount > maxCount)
            {
                Debug.LogError("На острове " + _islandIndex + " не хватает мест для спауна ресурсов");
                resCount = maxCount;
            }

            _clicks = new int[resCount];


            // Tracks places taken during this call, so newly chosen random places avoid them.
            bool[] isBusy = new bool[maxCount];
            int placeIndex = -1;
            for (int i = 0; i < resCount; i++)
            {
                if (_savedRes.Places[i] != -1)
                {
                    placeIndex = _savedRes.Places[i];
                }
                else
                {
                    // Tries a random place and, if it is taken, falls back to the lowest free one.
                    // With maxCount 4, places 0 and 2 busy and a roll of 2, the scan settles on 1.
                    placeIndex = UnityEngine.Random.Range(0, maxCount);
                    if (isBusy[placeIndex])
                    {
                        for (int j = 0; j < isBusy.Length; j++)
                        {
                            if (!isBusy[j])
                            {
                                placeIndex = j;
                                break;
                            }
                        }
                    }
                    _savedRes.Places[i] = placeIndex; //Сохраняем выбранные случайные места для будущих посещений
                }

                // The object is added even when its slot is depleted, which keeps list indices
                // aligned with _resources and _markers.
                GameObject obj = CreateResOnPlace(places.GetPlaceForResOnIsland(placeIndex), _resources[i]);
                _resObjectsOnIsland.Add(obj);

                // A slot whose Used count has reached SummaryResForTake gets no marker and is
                // shown in its depleted state through ResChangerView.Act, as DisableObject does.
                if (_savedRes.Used[i] < _resources[i].SummaryResForTake)
                {
                    CreateResMarker(obj, i);
                }
                else
                {
                    var view = obj.GetComponent<ResChangerView>();
                    if (view != null)
                        view.Act();
                }

                isBusy[placeIndex] = true;
            }
            // Persists any places chosen randomly above.
            SaveRes();

        }

        /// <summary>
        /// Instantiates the resource prefab under the place transform with a random uniform scale
        /// between 0.85 and 1.15 and a random yaw, then tags it with its type and tool.
        /// </summary>
        private GameObject CreateResOnPlace(Transform place, Res res)
        {
            GameObject obj = UnityEngine.Object.Instantiate(_prefabs.GetPrefab(res.Type), place, false);
            float randomSize = UnityEngine.Random.Range(0.85f, 1.15f);
            obj.transform.localScale = new Vector3(randomSize, randomSize, randomSize);
            int randomRotation = UnityEngine.Random.Range(0, 360);
            obj.transform.eulerAngles = new Vector3(obj.transform.eulerAngles.x, randomRotation, obj.transform.eulerAngles.z);
            // Casts up to 50 units down onto the Island layer and sinks the object 0.35 below the
            // hit point; with no hit it stays at the place's position.
            if (UnityEngine.Physics.Raycast(obj.transform.position, Vector3.down * 50, out var hit, 50, UnityEngine.LayerMask.GetMask("Island")))
            {
                obj.transform.position = hit.point + Vector3.down * 0.35f;
            }
            var component = obj.AddComponent<ResOnIslandComponentMarker>();
            component.Tool = res.Tools;
            component.Type = res.Type;
            return obj;
        }

        private ResOnIslandComponentMarker[] GetResComponents(Transform parent)
        {
            return parent.GetComponentsInChildren<ResOnIslandComponentMarker>();
        }

        /// <summary>
        /// Takes over resource objects already in the scene on the ResOnIslandExisting layer within
        /// 70 units of the island center, using the resource list stored under "Environment".
        /// </summary>
        public void CreateResFromObjectsOnScene(Vector3 islandCenter)
        {
            _existingResources = _data.GetResForIsland("Environment");

            var colliders = UnityEngine.Physics.OverlapSphere(islandCenter, 70,
                UnityEngine.LayerMask.GetMask("ResOnIslandExisting")).ToList();
            // The arrays and the object list are sized before overlapping objects are removed. The
            // filtered list is never longer, so every index i stays in range; a skipped object
            // leaves its index empty.
            _markersForExisting = new Markers.Models.Marker[colliders.Count];
            _clicksForExisting = new int[colliders.Count];
            _remainingResForExisting = new int[colliders.Count];
            _resObjectsOnIslandExisting = new List<GameObject>(new GameObject[colliders.Count]);

            // Drops, and destroys, every scene object lying within 1.8 units of something on the
            // ResOnIsland layer.
            colliders = DeleteOverlapWithRes(colliders);

            for (int i = 0; i < colliders.Count; i++)
            {
                var component = colliders[i].GetComponent<ResOnIslandComponentMarker>();

                if (component == null)
                {
                    Debug.LogError("Срочно добавьте ResOnIslandComponentMarker на " + colliders[i].name);
                    continue;
                }

                // Matches the data row by type, taking the first row with that type.
                var res = _existingResources.Find(x => x.Type == component.Type);
                if (res == null)
                {
                    Debug.LogError("Срочно добавьте " + component.Type + " в таблицу ResOnIsland в поле Environment");
                    continue;
                }

                component.Tool = res.Tools;
                // Moving the object to the ResOnIsland layer lets the overlap check match it.
                colliders[i].gameObject.layer = LayerMask.NameToLayer("ResOnIsland");
                _resObjectsOnIslandExisting[i] = colliders[i].gameObject;
                // The harvest budget is kept only in memory, so scene-placed resources refill each
                // time this runs.
                _remainingResForExisting[i] = res.SummaryResForTake;

                CreateResExistingMarker(colliders[i].gameObject, i, component.Type);
            }
        }

        private List<Collider> DeleteOverlapWithRes(List<Collider> objs)
        {
            List<Collider> newObjs = new List<Collider>();
            for (int i = 0; i < objs.Count; i++)
            {
                if (!CheckOverlapWithRes(objs[i].gameObject))
                {
                    newObjs.Add(objs[i]);
                }
            }
            return newObjs;
        }

        /// <summary>
        /// Has a side effect: an overlapping object is destroyed here, not only reported.
        /// </summary>
        private bool CheckOverlapWithRes(GameObject existingObj)
        {
            var overlapping = UnityEngine.Physics.OverlapSphere(existingObj.transform.position, 1.8f,
                UnityEngine.LayerMask.GetMask("ResOnIsland"));
            if (overlapping.Length > 0)
            {
                GameObject.Destroy(existingObj);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The marker id comes from the object's instance ID, and the callback captures this slot
        /// index and type.
        /// </summary>
        private void CreateResExistingMarker(GameObject obj, int index, ResType type)
        {
            var marker = new Markers.Models.Marker(obj.GetInstanceID().ToString(), "icon_box", obj.transform.position + Vector3.up * 1.25f, 7, Color.white, Color.white, false, true, false, () => PressOnExistingMarker(index, type))
            {
                NewRomb = "icon_box",
            };
            _listenMarker.Fire(marker);

            _markersForExisting[index] = marker;

        }

        /// <summary>
        /// Passes when the required tool is in either the stack container or the belt; otherwise it
        /// fires an alert whose text is the ThingUse name.
        /// </summary>
        private bool IsExistingTool(ResType type, bool fromExisting)
        {
            ThingUse thingUse = GetThingUse(type, fromExisting);
            if (_stackContainer.ContainsThingUse(thingUse) || _belt.ContainsThingUse(thingUse))
                return true;

            _eventMessage.Fire(thingUse.ToString(), EventMessageType.Alert);
            return false;

        }

        /// <summary>
        /// Converts the resource's Tools string to ThingUse. A missing row, or any Tools value that
        /// Enum.Parse rejects (such as an empty string or an unknown name), yields ThingUse.None.
        /// </summary>
        private ThingUse GetThingUse(ResType type, bool fromExisting)
        {
            var res = fromExisting ? _existingResources.Find(x => x.Type == type) : _resources.Find(x => x.Type == type);
            if(res == null)
                return ThingUse.None;

            try
            {
                return (ThingUse)Enum.Parse(typeof(ThingUse), res.Tools);
            }
            catch
            {
                return ThingUse.None;
            }
        }

        /// <summary>
        /// Runs when a scene-placed resource's marker is tapped: checks the tool, then either
        /// counts a hit or hands off to the activity button, walking the player over first if they
        /// are too far away.
        /// </summary>
        private void PressOnExistingMarker(int index, ResType type)
        {
            var resObj = _resObjectsOnIslandExisting[index];
            if (resObj == null)
                return;

            if (!IsExistingTool(type, true))
                return;

            float distance = (resObj.transform.position - _movement.transform.position).magnitude;
            float autoMoveDistance = GetDistanceForAutoMove(type);
            ThingUse thingUse = GetThingUse(type, true);
            // A resource that needs no tool is hit straight from the marker. One that needs a tool
            // is left to ActivityController button 0 and is not counted here.
            if (thingUse == ThingUse.None)
            {
                if (distance > autoMoveDistance)
                    _autoMove.Fire(resObj.transform, autoMoveDistance, AUTO_MOVE_DISTANCE_FOR_BIG_RES, () => OpenExistingMarker(index, type));
                else
                    OpenExistingMarker(index, type);
            }
            else
            {
                if (distance > autoMoveDistance)
                    _autoMove.Fire(resObj.transform, autoMoveDistance, AUTO_MOVE_DISTANCE_FOR_BIG_RES, OnEndMove);
                else
                    OnEndMove();
            }
        }

        private void OnEndMove()
        {
            _activityController.PressButton(0);
        }

        /// <summary>
        /// Counts one hit on a scene-placed resource. The null marker check makes taps on a
        /// depleted object do nothing.
        /// </summary>
        private void OpenExistingMarker(int index, ResType type)
        {
            if (_markersForExisting[index] == null)
                return;

            Debug.Log("Click on" + index);

            var res = _existingResources.Find(x => x.Type == type);

            _clicksForExisting[index]++;
            // With HitsForTake 3, the third hit grants one random item roll and resets the counter
            // to 0.
            if (_clicksForExisting[index] >= res.HitsForTake)
            {
                _clicksForExisting[index] = 0;
                var resWithCount = res.GetRandomRes();
                _addItem.Fire(resWithCount.Item, resWithCount.Quantity);

                // Each harvest uses up one unit of the budget. At zero the marker is unregistered,
                // the object shows its depleted view and animation, and the marker slot is
                // cleared.
                _remainingResForExisting[index] -= 1;
                if (_remainingResForExisting[index] <= 0)
                {
                    var marker = _markersForExisting[index];
                    _unlistenMarker.Fire(marker);
                    var view = _resObjectsOnIslandExisting[index].GetComponent<ResChangerView>();
                    if (view != null)
                        view.Act();
                    var animator = _resObjectsOnIslandExisting[index].GetComponent<ResAnimator>();
                    if (animator != null)
                        animator.Show();
                    _markersForExisting[index] = null;
                }
            }
        }

        private float GetDistanceForAutoMove(ResType type)
        {
            return BIG_RES.Contains(type) ? AUTO_MOVE_DISTANCE_FOR_BIG_RES : AUTO_MOVE_DISTANCE;
        }

        /// <summary>
        /// Registers a tappable marker 1.25 units above a spawned resource and stores it by slot
        /// index.
        /// </summary>
        private void CreateResMarker(GameObject obj, int index)
        {
            var marker = new Markers.Models.Marker(obj.GetInstanceID().ToString(), "icon_box", obj.transform.position + Vector3.up * 1.25f, 7, Color.white, Color.white, false, true, false, () => PressOnMarker(index))
            {
                NewRomb = "icon_box",
            };
            _listenMarker.Fire(marker);

            _markers[index] = marker;
        }

        /// <summary>
        /// Unregisters every live marker and destroys the spawned objects, releasing each prefab by
        /// name. Scene-placed objects are not destroyed; only their markers are removed.
        /// </summary>
        public void Destroy()
        {
            if (_markers != null)
                for (int i = 0; i < _markers.Length; i++)
                {
                    if (_markers[i] != null)
                        _unlistenMarker.Fire(_markers[i]);
                }

            if (_resObjectsOnIsland != null)
            {
                foreach (var obj in _resObjectsOnIsland)
                {
                    // Unity's overloaded bool check also skips objects that were already
                    // destroyed.
                    if (!obj)
                        continue;
                    string name = obj.name;
                    // Instantiate appends "(Clone)" to the name, so cutting at '(' recovers the
                    // prefab name, for example "Iron(Clone)" becomes "Iron".
                    name = name.Split('(')[0];
                    GameObject.Destroy(obj);
                    _prefabs.Dispose(name);
                }
            }

            if (_markersForExisting != null)
                for (int i = 0; i < _markersForExisting.Length; i++)
                {
                    if (_markersForExisting[i] != null)
                        _unlistenMarker.Fire(_markersForExisting[i]);
                }

            Unlisten();
        }

        /// <summary>
        /// Each subscription is removed at most once, guarded by its flag.
        /// </summary>
        private void Unlisten()
        {
            if (_pickaxeHitOn)
            {
                _pickaxeHit.Unlisten(PressOnObject);
                _pickaxeHitOn = false;
            }

            if (_unloadLevelOn)
            {
                _unloadLevel.Unlisten(Unlisten);
                _unloadLevelOn = false;
            }
        }

        /// <summary>
        /// Marker tap for a spawned resource; it follows the same flow as PressOnExistingMarker but
        /// passes 1.4 as the third auto-move argument.
        /// </summary>
        private void PressOnMarker(int index)
        {
            var resObj = _resObjectsOnIsland[index];
            if (resObj == null)
                return;

            if (!IsExistingTool(_resources[index].Type, false))
                return;

            float distance = (resObj.transform.position - _movement.transform.position).magnitude;
            float autoMoveDistance = GetDistanceForAutoMove(_resources[index].Type);
            ThingUse thingUse = GetThingUse(_resources[index].Type, false);
            if (thingUse == ThingUse.None)
            {
                if (distance > autoMoveDistance)
                    _autoMove.Fire(resObj.transform, autoMoveDistance, 1.4f, () => OpenMarker(index));
                else
                    OpenMarker(index);
            }
            else
            {
                if (distance > autoMoveDistance)
                    _autoMove.Fire(resObj.transform, autoMoveDistance, 1.4f, OnEndMove);
                else
                    OnEndMove();
            }
        }

        /// <summary>
        /// Counts one hit on a spawned slot and harvests once the slot reaches HitsForTake. Saving
        /// after every hit persists only Used and Places, not the click count.
        /// </summary>
        private void OpenMarker(int index)
        {
            if (_markers[index] == null)
                return;
            Debug.Log("Click on" + index);
            _clicks[index]++;
            if (_clicks[index] >= _resources[index].HitsForTake)
            {
                AddRes(index);
            }
            SaveRes();
        }

        /// <summary>
        /// Finds the struck object by instance ID, first among spawned resources and then among
        /// scene-placed ones, and counts one hit without a tool check or auto-move.
        /// </summary>
        public void PressOnObject(GameObject obj)
        {
            _isAnimation = false;
            var index = _resObjectsOnIsland.FindIndex(x => x != null && x.GetInstanceID() == obj.GetInstanceID());
            if (index != -1)
            {
                OpenMarker(index);
                return;
            }
            index = _resObjectsOnIslandExisting.FindIndex(x => x != null && x.GetInstanceID() == obj.GetInstanceID());
            if (index != -1)
            {
                var component = _resObjectsOnIslandExisting[index].GetComponent<ResOnIslandComponentMarker>();
                OpenExistingMarker(index, component.Type);
                return;
            }
        }

        private void FindMarker(GameObject obj)
        {
            if (_resObjectsOnIsland == null)
                return;
            var index = _resObjectsOnIsland.FindIndex(x => x != null && x.GetInstanceID() == obj.GetInstanceID());
            if (index != -1)
            {
                PressOnMarker(index);
            }

        }

        /// <summary>
        /// Unregisters the marker and nulls both slot entries, so later taps return early and
        /// pickaxe lookups skip this object.
        /// </summary>
        private void DisableObject(int index)
        {
            var marker = _markers[index];
            _unlistenMarker.Fire(marker);
            var view = _resObjectsOnIsland[index].GetComponent<ResChangerView>();
            if (view != null)
                view.Act();
            _resObjectsOnIsland[index] = null;
            _markers[index] = null;
        }

        /// <summary>
        /// Records a completed harvest and grants one random item roll; the slot is disabled once
        /// the total reaches SummaryResForTake.
        /// </summary>
        private void AddRes(int index)
        {
            _savedRes.Used[index] += 1; //Сохраняем число использований данного ресурса для данного индекса
            _clicks[index] = 0;
            var resWithCount = _resources[index].GetRandomRes();
            _addItem.Fire(resWithCount.Item, resWithCount.Quantity);
            if (_savedRes.Used[index] >= _resources[index].SummaryResForTake) //Если число использований достигло необходимого для отключения кол-ва
            {
                DisableObject(index);
            }
        }

        /// <summary>
        /// Writes and flushes the data service on every call.
        /// </summary>
        private void SaveRes()
        {
            string key = SAVE_KEY + _islandIndex;
            _dataService.SetObject(key, _savedRes);
            _dataService.Save();
        }

        /// <summary>
        /// Without a saved entry the island starts fresh: zero uses and no chosen places.
        /// </summary>
        private void LoadRes()
        {
            string key = SAVE_KEY + _islandIndex;
            if (_dataService.Has(key))
                _savedRes = _dataService.GetObject<SavedResources>(key);
            else
                _savedRes = new SavedResources();
        }
    }
}
