using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Containers.Controllers;
using Markers.Models;
using Markers.Signals;
using Survival.Activities;
using Survival.Ai.Components.Interfaces;
using Survival.Components;
using Survival.Islands;
using Survival.Islands.ResOnIsland;
using Survival.Islands.ResOnIsland.Model;
using Survival.Signals;
using Survival.Ux;
using Survival.Views;
using Survival.Views.UIView;
using Survival.Windows;
using Things.Enums;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Records every damage amount it receives so weapon tests can count hits and check their size;
    /// Damage always returns false.
    /// </summary>
    public class Target : MonoBehaviour, IMortal
    {
        public List<float> Hits = new List<float>();
        public bool Damage(float damage) { Hits.Add(damage); return false; }
        public void Destroy() { }
    }

    public class IslandsTests : SceneTest
    {
        private readonly List<Marker> _markers = new List<Marker>();
        private readonly List<string> _added = new List<string>();

        /// <summary>
        /// Belt, Pack and Player are looked up on every access, so after Restart they resolve to
        /// the new scene's objects.
        /// </summary>
        private StackContainer Belt => Get<StackContainer>("Belt");
        private StackContainer Pack => Get<StackContainer>("Backpack");
        private Transform Player => Get<Movement>().transform;
        private static Transform Eye => Camera.main.transform;
        private SpawingResOnIslandManager.PickaxeHit Hit => Get<SpawingResOnIslandManager.PickaxeHit>();

        private void Begin()
        {
            Start();
            // The first launch's tutorial turns the player and the camera to its box with input locked.
            FrameDriver.Run(1);
            // Without this reset the camera still faces wherever the tutorial turned it, and the
            // aim-based tests would hit nothing.
            Eye.forward = Vector3.forward;
            // The lists are test fields and outlive Restart, so markers from the previous run are
            // dropped before the new listeners fill the list again.
            _markers.Clear();
            // Subscribes before any resource is spawned, so the markers raised by Spawn and
            // CreateResFromObjectsOnScene are all caught.
            Get<ListenMarker>().Listen(_markers.Add);
            Get<UnlistenMarker>().Listen(m => _markers.Remove(m));
            Get<AddItem>().Listen((item, n) => _added.Add(item + n));
            // A unit box at y -0.5 scaled to 400 x 1 x 400 puts the Island surface at y 0, large
            // enough for every position used here.
            Box("Ground", "Island", new Vector3(0, -0.5f, 0)).transform.localScale = new Vector3(400, 1, 400);
            Player.position = Vector3.zero;
        }

        private static GameObject Box(string name, string layer, Vector3 at)
        {
            var go = new GameObject(name) {layer = LayerMask.NameToLayer(layer), transform = {position = at}};
            go.AddComponent<BoxCollider>();
            return go;
        }

        /// <summary>
        /// Places sit at x = step * i, y 3, for i from 1 to count; count 6 and step 10 give x 10 to
        /// 60. Keys are resource types, so ToDictionary throws if two resources share a type.
        /// </summary>
        private Dictionary<ResType, GameObject> Spawn(int count, float step)
        {
            var places = Enumerable.Range(1, count).Select(i => new GameObject("P" + i) {transform = {position = new Vector3(step * i, 3, 0)}}.transform).ToList();
            Get<SpawingResOnIslandManager>().Create(Get<IslandsGenerator>().GetTutorialIsland(), new EnvironmentModel(places));
            return Object.FindObjectsOfType<ResOnIslandComponentMarker>().ToDictionary(c => c.Type, c => c.gameObject);
        }

        /// <summary>
        /// Markers are matched by the GameObject instance id as a string; returns null once a
        /// resource has no marker.
        /// </summary>
        private Marker Of(GameObject go) => _markers.FirstOrDefault(m => m.Uid == go.GetInstanceID().ToString());

        private static bool Full(Component view) => Field<GameObject>(view, "_full").activeSelf;

        [Fact]
        public void CreateDropsEachResourceOnAKeptPlaceWithMarker()
        {
            Begin();
            var res = Spawn(6, 10);
            // Every resource starts from a place at y 3 and must come to rest at -0.35, to two
            // decimals.
            Assert.All(res.Values, go => Assert.Equal(-0.35f, go.transform.position.y, 2));
            var places = res.ToDictionary(p => p.Key, p => p.Value.transform.parent.name);
            // Six places but only four distinct parents, so four resources are spread over the
            // offered places, each with one marker.
            Assert.Equal(4, places.Values.Distinct().Count());
            Assert.Equal(4, _markers.Count);
            Restart();
            Begin();
            // After Restart the same places are given, and each type must land on the same place
            // as before.
            Assert.Equal(places, Spawn(6, 10).ToDictionary(p => p.Key, p => p.Value.transform.parent.name));
        }

        [Fact]
        public void MarkerWithoutToolAlertsAndWithToolFromAfarWalksThere()
        {
            Begin();
            var copper = Spawn(4, 10)[ResType.Copper];
            var hud = Field<Text>(Object.FindObjectOfType<UIHudEventMessageView>(), "_text");
            Of(copper).OnClick();
            Assert.Equal("You need a pickaxe", hud.text);
            // One frame later the player is still at the origin: without a tool the click only
            // alerts.
            FrameDriver.Run(1);
            Assert.Equal(Vector3.zero, Player.position);
            Belt.Put(new ThingType("Pickaxe"), 1);
            Of(copper).OnClick();
            var cell = Belt.Storage.Cells[Belt.GetFirstIndex("Pickaxe")];
            FrameDriver.Run(1);
            // Right after the click no wear has been taken yet, because the player first walks to
            // the rock.
            Assert.Equal(0, cell.Used);
            FrameDriver.Run(20);
            var left = copper.transform.position - Player.position;
            // The player stops 1.3 to 1.5 units from the ore on the ground plane, and only then
            // uses the pickaxe once.
            Assert.InRange(new Vector3(left.x, 0, left.z).magnitude, 1.3f, 1.5f);
            Assert.Equal(1, cell.Used);
        }

        [Fact]
        public void StartKitAxeFellsATreePressedFromAfar()
        {
            Begin();
            var tree = Spawn(4, 10)[ResType.Tree];
            Of(tree).OnClick();
            FrameDriver.Run(15);
            // Two more taps half a second apart must yield exactly one Wood entry.
            for (var i = 0; i < 2; i++)
            {
                Of(tree).OnClick();
                FrameDriver.Run(0.5f);
            }
            Assert.StartsWith("Wood", Assert.Single(_added));
        }

        [Fact]
        public void TapsTakeBatchesUntilDepletedAndUsesSurviveRestart()
        {
            Begin();
            // A step of 0.4 puts every place within x 0.4 to 1.6 of the player, so taps act
            // without walking.
            var mushroom = Spawn(4, 0.4f)[ResType.Mushroom];
            Of(mushroom).OnClick();
            // Entries are the item name followed by the count, so one mushroom reads "Mushroom1".
            Assert.Equal(new[] {"Mushroom1"}, _added);
            Of(mushroom).OnClick();
            // The second tap depletes it: the marker is gone and the full view is off.
            Assert.True(Of(mushroom) == null && !Full(mushroom.GetComponent<ResChangerView>()));
            Assert.Equal(2, _added.Count);
            Assert.Equal(2, Get<Containers.Controllers.StackContainer>("Backpack").Count("Mushroom"));
            Restart();
            Begin();
            mushroom = Spawn(4, 0.4f)[ResType.Mushroom];
            // Depletion is kept across Restart, so only three of the four resources get a marker.
            Assert.True(Of(mushroom) == null && !Full(mushroom.GetComponent<ResChangerView>()));
            Assert.Equal(3, _markers.Count);
        }

        [Fact]
        public void SceneObjectsNearCentreBecomeResourcesAndDestroyClearsAll()
        {
            Begin();
            var copper = Spawn(4, 10)[ResType.Copper];
            GameObject Existing(ResType type, Vector3 at)
            {
                var go = Box(type.ToString(), "ResOnIslandExisting", at);
                go.AddComponent<ResOnIslandComponentMarker>().Type = type;
                return go;
            }
            // The fern is next to the centre; the sulfur, iron and far fern sit 30, 30 and 90
            // units away. The last iron overlaps the spawned copper.
            var fern = Existing(ResType.Fern1, new Vector3(0.5f, 0, 0.5f));
            var unknown = Existing(ResType.Sulfur, new Vector3(0, 0, 30));
            var iron = Existing(ResType.Iron, new Vector3(-30, 0, 0));
            var far = Existing(ResType.Fern1, new Vector3(90, 0, 0));
            var covered = Existing(ResType.Iron, copper.transform.position + Vector3.right);
            Get<SpawingResOnIslandManager>().CreateResFromObjectsOnScene(Vector3.zero);
            FrameDriver.Step();
            // The overlapping object is destroyed, so Unity's null check makes it compare false.
            Assert.False(covered);
            Assert.Null(Of(far) ?? Of(unknown));
            // Four spawned resources plus the fern and the iron make six markers.
            Assert.Equal(6, _markers.Count);
            Of(fern).OnClick();
            Assert.StartsWith("Leaves", Assert.Single(_added));
            // Four pickaxe hits on the iron raise the total to three entries and remove its
            // marker; the depleted fern's marker is gone as well.
            for (var i = 0; i < 4; i++) Hit.Fire(iron);
            Assert.Equal(3, _added.Count);
            Assert.Equal(4, _markers.Count);
            Get<SpawingResOnIslandManager>().Destroy();
            FrameDriver.Step();
            Assert.Empty(_markers);
            Assert.False(copper);
            // After Destroy a hit on the old iron adds nothing.
            Hit.Fire(iron);
            Assert.Equal(3, _added.Count);
            Restart();
            Begin();
            // A new iron object at the same spot gets a marker again after Restart.
            iron = Existing(ResType.Iron, new Vector3(-30, 0, 0));
            Get<SpawingResOnIslandManager>().CreateResFromObjectsOnScene(Vector3.zero);
            Assert.NotNull(Of(iron));
        }

        [Fact]
        public void SpotsWearDownWithTheirToolEmptyIntoBackpackAndRegrow()
        {
            // The prefab is created and its private resource set before Start, so the scene is
            // built with it.
            var spot = Installers.Prefabs.View<ResourcesId>("Spot", true);
            typeof(ResourcesId).GetField("_resource", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(spot, "Rock");
            Start();
            var manager = Get<ResourcesManager>();
            // Axe takes leave the Rock spot full, while three pickaxe takes empty it.
            for (var i = 0; i < 3; i++) manager.Take(spot, ThingUse.Axe);
            Assert.True(Full(spot));
            for (var i = 0; i < 3; i++) manager.Take(spot, ThingUse.PickAxe);
            Assert.False(Full(spot));
            var stone = Pack.Count("Stone");
            Assert.InRange(stone, 1, 3);
            // A take on the empty spot must add no stone, which the last assert checks.
            manager.Take(spot, ThingUse.PickAxe);
            // Frames of one second each make the regrow fit into 250 frames: still empty after
            // 200, full after 250.
            FrameDriver.DeltaTime = 1;
            FrameDriver.Run(200);
            var early = Full(spot);
            FrameDriver.Run(50);
            // The normal frame time is restored before the asserts, so a failing assert cannot
            // leave it changed.
            FrameDriver.DeltaTime = 1f / 30f;
            Assert.False(early);
            Assert.True(Full(spot));
            Assert.Equal(stone, Pack.Count("Stone"));
        }

        [Fact]
        public void PlacesCutResourcesAndPickaxeButtonHitsAimedRock()
        {
            Begin();
            var res = Spawn(2, 10);
            Assert.Equal(2, _markers.Count);
            var copper = res[ResType.Copper];
            var button = Get<ActivityController>();
            var pickaxe = new ThingType("Pickaxe");
            // With a pickaxe in both containers, the belt one takes the wear and the backpack one
            // stays unused.
            Pack.Put(pickaxe, 1);
            Belt.Put(pickaxe, 1);
            Assert.False(Get<PickWithPickaxe>().Check());
            Of(copper).OnClick();
            FrameDriver.Run(15);
            Assert.Equal(1, Belt.Storage.Cells[Belt.GetFirstIndex("Pickaxe")].Used);
            Assert.Equal(0, Pack.Storage.Cells[Pack.GetFirstIndex("Pickaxe")].Used);
            // Two presses in the same frame must give only one ore entry.
            button.PressButton(0);
            button.PressButton(0);
            FrameDriver.Run(0.4f);
            Assert.Equal("pick_up_01", Get<AudioPlayer>().Last);
            Assert.True(Field<GameObject>(copper.GetComponentInChildren<Spark>(), "_effect").activeSelf);
            Assert.Contains(Assert.Single(_added), new[] {"CopperOre1", "CopperOre2"});
            Belt.Remove(pickaxe, 1);
            // Check is true only while a pickaxe remains in the backpack alone.
            Assert.True(Get<PickWithPickaxe>().Check());
            Pack.Remove(pickaxe, 1);
            Assert.False(Get<PickWithPickaxe>().Check());
        }

        [Fact]
        public void StationOpensWhatIsAimedAtWithinReach()
        {
            Begin();
            var opened = new List<UIStationComponent>();
            Get<OpenStation>().Listen(opened.Add);
            // Placed far from the spawned world so that only the test box is in view.
            Eye.position = new Vector3(100, 1, 0);
            var station = Box("Station", "Default", new Vector3(100, 1, 1.5f)).AddComponent<UIStationComponent>();
            station.Instance = new Survival.Controllers.StationInstance {Name = "Canopy", Data = {new Survival.Models.LongEntry {Key = "Level"}}};
            var button = Get<ActivityController>();
            FrameDriver.Step();
            button.PressButton(0);
            // At 3 units the station is out of reach, so the second press must not open it again.
            station.transform.position = new Vector3(100, 1, 3);
            FrameDriver.Run(0.1f);
            button.PressButton(0);
            Assert.Equal(new[] {station}, opened);
        }

        [Fact]
        public void WeaponHitsEnemyInRangeWearsItAndWaitsAttackTime()
        {
            Begin();
            Eye.position = new Vector3(-100, 1, 0);
            var target = Box("Wolf", "Enemy", new Vector3(-100, 1, 2.5f)).AddComponent<Target>();
            var weapon = Get<Weapon>();
            var cell = Belt.Storage.Cells[Belt.GetFirstIndex("Spear")];
            weapon.Act(cell.Thing);
            // Two acts in a row give one hit, because the attack time has not passed.
            weapon.Act(cell.Thing);
            FrameDriver.Run(0.5f);
            Assert.InRange(Assert.Single(target.Hits), 10f, 20f);
            Assert.Equal(1, cell.Used);
            FrameDriver.Run(0.5f);
            // At 4 units the wolf is out of range: no hit and no wear.
            target.transform.position = new Vector3(-100, 1, 4);
            weapon.Act(cell.Thing);
            FrameDriver.Run(0.5f);
            Assert.True(target.Hits.Count == 1 && cell.Used == 1);
            target.transform.position = new Vector3(-100, 1, 2.5f);
            FrameDriver.Run(1);
            weapon.Act(cell.Thing);
            FrameDriver.Run(0.5f);
            Assert.True(target.Hits.Count == 2 && cell.Used == 2);
        }

        [Fact]
        public void SwimmingFollowsTheSwimSignal()
        {
            Start();
            var swim = Get<Survival.Activities.Swimming>();
            Get<Survival.Signals.Swimming>().Fire(true);
            Assert.True(swim.IsActual(ScreenState.Swimming) && !swim.Check());
            Get<Survival.Signals.Swimming>().Fire(false);
            Assert.False(swim.IsActual(ScreenState.Swimming));
        }
    }
}
