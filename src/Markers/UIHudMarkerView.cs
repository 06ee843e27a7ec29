/*
 * Puts world markers on the HUD. OnCreate instantiates one UIMarkerPanel per Marker, keyed by Uid,
 * and OnRemove destroys it. On every other LateUpdate, each marker is shown or hidden by distance,
 * player position and view direction. DrawMarker projects a marker to the screen, pins markers
 * behind the camera to the edge of a box around UiPosition, and gives bubble (station) markers a
 * countdown and progress bar. Pause and shark-attack signals hide markers. Any visibility change
 * schedules an interface-tree refresh that FixedUpdate fires later.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Abstractions;
using Acme.Gui.Signals;
using Acme.Utils;
using Survival.Ai.Enemy.Models;
using InteractableInterface.Signals;
using InteractableInterface.StandartView;
using Markers.Models;
using Observer;
using Observer.Interfaces;
using Survival.GlobalMap.Data;
using Survival.Models;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Widgets.UI.Button;
using UnityEngine;
using Zenject;
using Marker = Markers.Models.Marker;

namespace Markers
{
    public class UIHudMarkerView : AbstractPanel
    {
        [SerializeField] private UIMarkerPanel _marker;
        [Inject] private readonly Movement _movement;
        [Inject] private readonly UiPointer _uiPointer;
        [Inject] private UpdateInterfaceTree _updateInterfaceTree;
        [Inject] private Pause _pause;
        [Inject] private SharkAttacked _sharkAttacked;
        [Inject] private Survival.Views.UIView.UIHudControlsPanel _controlsPanel;
        [Inject] private EnemyModels _enemyModels;
        [Inject] private ObserverManager _observerManager;

        /// <summary>
        /// Set to the main camera's transform in Start, so distances and view direction are
        /// measured from the camera.
        /// </summary>
        private Transform _player;
        private Vector3 _lookDirection;
        private Vector3 _uiDirection;
        private Vector3 _screenPosition;
        /// <summary>
        /// Clamp box around UiPosition, inset by half a marker; see Start.
        /// </summary>
        private Vector3 _clampMax;
        private Vector3 _clampMin;
        private float _offsetScale;
        /// <summary>
        /// Squared distance from UiPosition to the clamp box corner. Markers behind the camera are
        /// pushed out at least this far.
        /// </summary>
        private float _sqrCircleRadius;
        private float _dot;

        /// <summary>
        /// Flipped on each LateUpdate so the marker pass runs only on every other frame.
        /// </summary>
        private bool _update;
        private Camera _cam;
        private Coroutine _routineWaitUpdate;

        /// <summary>
        /// Kept in step with _objects: a marker is added to both only after OnCreate passes all its
        /// checks.
        /// </summary>
        private readonly List<Marker> _markers = new List<Marker>();
        private readonly Dictionary<string, UIMarkerPanel> _objects = new Dictionary<string, UIMarkerPanel>();
        private bool _isPause;
        private bool _isAttack;
        /// <summary>
        /// Only bubble markers get an entry; GetTimer and NormalTime assume one exists.
        /// </summary>
        private Dictionary<Marker, Data> _data = new Dictionary<Marker, Data>();
        /// <summary>
        /// Set whenever a panel is activated or deactivated. It counts toward a delayed
        /// _updateInterfaceTree.Fire.
        /// </summary>
        private bool _needUpdateInterface;
        private int _delayUpdateInterface;
        /// <summary>
        /// Key in _objects of the selected marker, or empty. DrawMarker leaves the flash state of
        /// this marker alone.
        /// </summary>
        private string _selectedMarker;
        private IObserverLite<Position> _playerPosition;

        private void Awake() {
            // Signals subscribed here are unsubscribed in OnDestroy.
            _playerPosition = _observerManager.GetObserver<Position>("PlayerPosition");
            _pause.Listen(Pause);
            _sharkAttacked.Listen(SharkAttacked);
        }

        private void Start() {
            _cam = Camera.main;
            _player = _cam.transform;

            // Example: UiPosition (400,300) and Size 40 give rad 20, so _clampMin is (20,20) and
            // _clampMax is (780,580). _sqrCircleRadius is then 380²+280².
            var rad = _marker.Size / 2;
            _clampMax = _uiPointer.UiPosition +
                          new Vector3(_uiPointer.UiPosition.x - rad, _uiPointer.UiPosition.y - rad, 0);
            _clampMin = _uiPointer.UiPosition -
                          new Vector3(_uiPointer.UiPosition.x - rad, _uiPointer.UiPosition.y - rad, 0);
            _sqrCircleRadius = (_clampMax - _uiPointer.UiPosition).sqrMagnitude;

            transform.SetParent(_controlsPanel.transform);
            transform.SetSiblingIndex(2);
        }

        public void OnCreate(Marker marker) {
            // A destroyed Unity object compares equal to null, so calls arriving after destruction
            // are dropped.
            if (this == null || gameObject == null) return;
            if (marker == null) {
                Debug.LogErrorFormat("[{0}] in OnCreate marker is null", GetType());
                return;
            }

            if (_marker == null) {
                Debug.LogErrorFormat("[{0}] _marker == null", GetType());
                return;
            }

            // Duplicates are ignored, whether they are the same marker object or a different
            // marker with a registered Uid.
            if (_markers.Contains(marker)) return;
            if (_objects.ContainsKey(marker.Uid)) return;

            var objPanel = Instantiate(_marker, transform, false);

            var markerLinker = objPanel.transform.GetComponent<InteractableComponentMarker>();
            if (markerLinker == null) {
                Debug.LogErrorFormat("[{0}] can't find InteractableComponentMarker in objPanel {1}", GetType(),
                    objPanel.name);
                return;
            }

            markerLinker.SetComponentUid(marker);

            if (!string.IsNullOrEmpty(marker.Icon))
                objPanel.SetIcon(marker.Icon);

            if (!string.IsNullOrEmpty(marker.NewRomb))
                objPanel.SetRomb(marker.NewRomb);

            // Pure white is replaced with grey, and the grey is written back onto the marker.
            if (marker.IconColor == Color.white)
                marker.IconColor = new Color32(191, 191, 191, 255);

            objPanel.SetColor(marker.IconColor, marker.CircleColor);

            if (marker.IsPulse) {
                markerLinker.Select();
                markerLinker.IsAlwaysSelect = marker.IsAlwaysSelect;
            }


            var button = objPanel.GetComponent<UISimpleButton>();
            if (button == null)
                Debug.LogErrorFormat("[{0}] can't find UISimpleButton in objPanel {1}", GetType(), objPanel.name);
            else {
                if (marker.OnClick != null)
                    button.Listen(marker.OnClick);
                if (marker.OnClickWithUID != null)
                    button.Listen(marker.OnClickWithUID, marker.Uid);
            }

            if (marker.WithArrow) {
                // An ArrowSize of 0 means scale 1.
                objPanel.CreateArrow(marker.Position, marker.ArrowSize == 0 ? 1 : marker.ArrowSize);
            }

            _objects.Add(marker.Uid, objPanel);
            _markers.Add(marker);

            if (marker.MarkerType == Marker.Type.Bubble) {
                var stationInstance = ((StationMarker)marker).Instance;

                // Durations and timestamps are collected in Data order and later indexed by the
                // recipe value, so the nth Duration entry pairs with the nth Timestamp entry.
                var durations = stationInstance.Data
                    .Where(le => le.Key.Contains("Duration")).ToArray();
                var timestamps = stationInstance.Data
                    .Where(le => le.Key.Contains("Timestamp")).ToArray();

                // First throws if the station has no entry with this exact key.
                var recipe = stationInstance.Data.First(le => le.Key.Equals("Recipie"));

                _data[marker] = new Data() {
                    Durations = durations,
                    TimeStamps = timestamps,
                    Recipe = recipe
                };
            }

            // A marker created during a pause, or during an attack when it is not an enemy marker,
            // starts hidden together with its arrow.
            if (_isPause || (_isAttack && !IsEnemyMarker(marker)))
                DisableMarker(marker.Uid, true);
        }

        public void ChangeMarker(string uid, string newRomb) {
            if (!_objects.TryGetValue(uid, out var view)) return;
            if (view != null) view.SetRomb(newRomb);
        }

        public void ChangeMarkerColor(string uid, Color color) {
            if (!_objects.TryGetValue(uid, out var view)) return;
            // The circle color is always set to red here.
            if (view != null) view.SetColor(color, Color.red);
        }

        public void OnRemove(Marker marker) {
            if (!_markers.Contains(marker)) return;
            _markers.Remove(marker);
            if (_objects[marker.Uid] == null) return;
            _objects[marker.Uid].Destroy();
            _objects.Remove(marker.Uid);
        }

        /// <summary>
        /// Markers that fail a distance rule are hidden without their arrow. DrawMarker then
        /// applies the view-direction rule.
        /// </summary>
        public void LateUpdate() {
            if (_isPause) return;

            _update = !_update;
            if (!_update) return;

            foreach (var marker in _markers) {
                // During an attack, non-enemy markers are left as SharkAttacked hid them.
                if (_isAttack && !IsEnemyMarker(marker)) continue;
                if (marker.Hide) {
                    DisableMarker(marker.Uid, false);
                    continue;
                }

                var dist = Vector3.Distance(_player.position, marker.Position);

                // Island markers ignore distance: they show only while the player is in FreeWater.
                if (marker.NewRomb.Contains("island")) {
                    if (_playerPosition.Value != Position.FreeWater)
                        DisableMarker(marker.Uid, false);
                    else
                        DrawMarker(marker);

                    continue;
                }

                // When Less is false, the marker shows only when it is at least DrawDistance away.
                if (!marker.Less) {
                    if (dist < marker.DrawDistance)
                        DisableMarker(marker.Uid, false);
                    else
                        DrawMarker(marker);
                }
                else {
                    // When Less is true and the marker is beyond DrawDistance, Normal markers
                    // hide, and Bubble markers hide unless the player is in FreeWater with a
                    // recipe running. Markers of any other type are still drawn.
                    if (dist > marker.DrawDistance) {
                        if (marker.MarkerType == Marker.Type.Normal || (marker.MarkerType == Marker.Type.Bubble &&
                                                                        (_playerPosition.Value !=
                                                                         Position.FreeWater ||
                                                                         GetTimer(marker) == " "))) {
                            DisableMarker(marker.Uid, false);
                            continue;
                        }
                    }

                    DrawMarker(marker);
                }
            }
        }

        private void FixedUpdate() {
            if (_needUpdateInterface) UpdateInterface();
        }

        private void UpdateInterface() {
            _delayUpdateInterface++;
            // A refresh fires on the 50th FixedUpdate after a change, which is one second at
            // Unity's default 0.02 s step. Further changes in that window do not restart the
            // count.
            if (_delayUpdateInterface < 50) return;
            _delayUpdateInterface = 0;

            _needUpdateInterface = false;
            _updateInterfaceTree.Fire();
        }

        private bool IsEnemyMarker(Marker marker) {
            if (marker.Icon == null) return false;
            // A marker counts as an enemy marker when its icon equals the MarkerIcon of any enemy
            // model.
            foreach (var item in _enemyModels.GetAll()) {
                if (marker.Icon == item.MarkerIcon) return true;
            }

            return false;
        }

        /// <summary>
        /// While an attack is on, pause signals are only recorded so attack hiding is not undone.
        /// </summary>
        private void Pause(bool pause) {
            _isPause = pause;
            if (_isAttack) return;
            foreach (var marker in _markers) {
                // Unpausing goes through DrawMarker, which checks only view direction. Distance
                // rules return on the next LateUpdate pass.
                if (pause) DisableMarker(marker.Uid, true);
                else DrawMarker(marker);
            }
        }

        /// <summary>
        /// When the attack ends, every marker is redrawn, including ones hidden for distance, until
        /// the next LateUpdate pass.
        /// </summary>
        private void SharkAttacked(bool isAttack) {
            _isAttack = isAttack;
            Debug.Log("SharkAtttack = " + isAttack);

            foreach (var marker in _markers) {
                if (_isAttack) {
                    if (IsEnemyMarker(marker)) continue;
                    DisableMarker(marker.Uid, true);
                }
                else DrawMarker(marker);
            }
        }

        /// <summary>
        /// The arrow is hidden only when withArrow is true, so distance-hidden markers keep their
        /// world arrow. The key must already be in _objects.
        /// </summary>
        private void DisableMarker(string uid, bool withArrow) {
            var panel = _objects[uid];

            if (panel == null) return;

            if (panel.gameObject.activeSelf) {
                panel.Deactivate();
                _needUpdateInterface = true;
            }

            if (withArrow)
                panel.ShowArrow(false);
        }

        private void DrawMarker(Marker marker) {
            if (marker == null) return;
            var panel = _objects[marker.Uid];

            if (panel == null) return;

            if (_player == null) return;

            // Drawing always shows the arrow, even when the panel itself ends up hidden below.
            panel.ShowArrow(true);

            _screenPosition = _uiPointer.WorldToScreenPoint(marker.Position);
            _lookDirection = marker.Position - _player.position;
            // A positive dot means the marker is less than 90° from the camera's forward
            // direction.
            _dot = Vector3.Dot(_player.forward, _lookDirection.normalized);

            if (_dot > 0) {
                if (!panel.gameObject.activeSelf) {
                    panel.Activate();
                    _needUpdateInterface = true;
                }

                panel.SetPosition(_screenPosition);

                if (marker.Scale != 1) {
                    panel.Scale(marker.Scale);
                }

                // GetTimer runs before NormalTime because it resets an out-of-range recipe to -1,
                // and NormalTime indexes Durations without a range check.
                if (marker.MarkerType == Marker.Type.Bubble) {
                    var result = GetTimer(marker);
                    if (marker.Uid != _selectedMarker)
                        _objects[marker.Uid].DoFlash(result.Equals(string.Empty));
                    panel.SetTimer(result, NormalTime(marker));
                }
            }
            else if (marker.IsAlwaysVisible) {
                // The marker is behind the camera, so its offset from UiPosition is mirrored,
                // pushed out to the circle radius, then clamped, which pins it near the box edge.
                _uiDirection = _screenPosition - _uiPointer.UiPosition;
                _uiDirection.z = 0;
                // Example: circle 100 and offset 25 (both squared) gives a factor of 2; any offset
                // past the circle keeps factor 1.
                _offsetScale = _uiDirection.sqrMagnitude > _sqrCircleRadius ? 1 : Mathf.Sqrt(_sqrCircleRadius / _uiDirection.sqrMagnitude);
                _screenPosition = _uiPointer.UiPosition - _uiDirection * _offsetScale;
                _screenPosition = UiPointer.ClampVector(_screenPosition, _clampMin, _clampMax);

                if (!panel.gameObject.activeSelf) {
                    panel.Activate();
                    _needUpdateInterface = true;
                }

                panel.SetPosition(_screenPosition);

                if (marker.MarkerType == Marker.Type.Bubble) {
                    var result = GetTimer(marker);
                    if (marker.Uid != _selectedMarker)
                        _objects[marker.Uid].DoFlash(result.Equals(string.Empty));
                    _objects[marker.Uid].SetTimer(result, NormalTime(marker));
                }
            }
            else {
                // Markers behind the camera that are not IsAlwaysVisible are hidden, but their
                // arrow stays shown.
                if (panel.gameObject.activeSelf) {
                    panel.Deactivate();
                    _needUpdateInterface = true;
                }
            }
        }

        /// <summary>
        /// Example: a duration of 600 s (6,000,000,000 ticks) with 150 s elapsed gives 0.25.
        /// Anything past the duration is clamped to exactly 1.
        /// </summary>
        private float NormalTime(Marker marker) {
            var recipe = _data[marker].Recipe.Value;
            if (recipe == -1) return 0;

            var duration = _data[marker].Durations[recipe].Value;
            var timestamp = _data[marker].TimeStamps[recipe].Value;

            var result = (float)(System.DateTime.Now.Ticks - timestamp) / (float)duration;

            result = result > 1 ? 1 : result;

            return result;
        }

        /// <summary>
        /// Returns a single space when no recipe is set and an empty string when the time is up.
        /// Callers tell these apart.
        /// </summary>
        private string GetTimer(Marker marker) {
            var recipe = _data[marker].Recipe.Value;
            if (recipe == -1) return " ";

            if (recipe >= _data[marker].Durations.Length || recipe < 0) {
                _data[marker].Recipe.Value = -1;
                return " ";
            }

            var duration = _data[marker].Durations[recipe].Value;
            var timestamp = _data[marker].TimeStamps[recipe].Value;

            // Durations and timestamps are in DateTime ticks, so the remaining time is in ticks
            // too.
            var timer = duration - (System.DateTime.Now.Ticks - timestamp);

            return Timer(timer);
        }

        private string Timer(long time) {
            if (time <= 0) return string.Empty;
            // Example: 4,500,000,000 ticks is 450 s, which is formatted as hours, minutes and
            // seconds.
            return TimeUtil.GetHMSFromSeconds(time / System.TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// References to one station's entries, collected once in OnCreate.
        /// </summary>
        private class Data {
            public LongEntry[] Durations;
            public LongEntry[] TimeStamps;
            public LongEntry Recipe;
        }

        /// <summary>
        /// Selection is by substring. Deselecting also clears IsAlwaysSelect and the stored
        /// selection.
        /// </summary>
        public void SelectMarker(string marker, bool select) {
            _selectedMarker = FindMarker(marker);

            if (string.IsNullOrEmpty(_selectedMarker)) {
                _selectedMarker = string.Empty;
                return;
            }

            if (_objects[_selectedMarker] == null) return;

            var linker = _objects[_selectedMarker].GetComponent<InteractableComponentMarker>();
            if (linker == null) return;

            if (select) {
                linker.IsSelect = true;
                linker.Select();
            }
            else {
                linker.IsSelect = false;
                linker.IsAlwaysSelect = false;
                linker.Deselect();
                _selectedMarker = string.Empty;
            }
        }

        private string FindMarker(string marker) {
            if (marker == null) return string.Empty;
            foreach (var item in _objects.Keys) {
                if (item == null) continue;
                // The first key containing the text wins, in dictionary order. An empty string
                // matches the first non-null key.
                if (item.Contains(marker)) return item;
            }

            return string.Empty;
        }

        private void OnDestroy() {
            if (_pause.Contains(Pause)) _pause.Unlisten(Pause);
            _sharkAttacked.Unlisten(SharkAttacked);
        }
    }
}
