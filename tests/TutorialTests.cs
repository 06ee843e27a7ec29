using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Joys;
using DefaultNamespace.Tutorial;
using InteractableInterface.Signals;
using LoadLevelManager.Signals;
using Markers;
using Markers.Signals;
using Observer;
using Quests;
using Quests.Signals;
using Statistics.Views;
using Survival.Components;
using Survival.GlobalMap;
using Survival.GlobalMap.Data;
using Survival.Signals;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Widgets.UI.Button;
using Survival.Windows;
using Things.Models;
using Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tutorial from a first launch: step overlay, tutorial quests, finger hint, exit to raft.
    /// </summary>
    public class TutorialTests : SceneTest
    {
        /// <summary>
        /// Starts step 0 of the quest.
        /// </summary>
        private void Quest(string uid) => Get<QuestStepStart>().Fire(uid, 0);

        private List<Vector3> LookAts()
        {
            var looks = new List<Vector3>();
            // Records each turn target as the signal fires; the delay is ignored.
            Get<PlayerLookAt>().Listen((position, delay) => looks.Add(position));
            return looks;
        }

        /// <summary>
        /// Clicks the marker of the first thing to pick up under the named object.
        /// </summary>
        private void PickUp(string name)
        {
            var pickable = GameObject.Find(name).GetComponentInChildren<PickableComponent>();
            // Markers are keyed by the pickable's instance ID as a string.
            Field<Dictionary<string, UIMarkerPanel>>(Get<UIHudMarkerView>(), "_objects")[pickable.GetInstanceID().ToString()]
                .GetComponent<UISimpleButton>().Click();
        }

        /// <summary>
        /// The player's body, about the vertical, and the camera at its eye face the point.
        /// </summary>
        private static void AssertFaces(Vector3 point)
        {
            var player = GameObject.Find("Player").transform;
            var eye = Camera.main.transform;
            var look = point - player.position;
            // Height is dropped so the body is checked in the horizontal plane only. Both checks
            // use 3-decimal precision.
            look.y = 0f;
            Assert.Equal(0f, (look.normalized - player.forward).magnitude, 3);
            Assert.Equal(0f, ((point - eye.position).normalized - eye.forward).magnitude, 3);
        }

        [Fact]
        public void FirstLaunchPlaysThroughByThePlayersActions()
        {
            // An Item-tagged object made before Start must be removed when the game starts.
            new GameObject("Stray").tag = "Item";
            Start();
            var steps = new List<string>();
            Get<TutorialStepDone>().Listen(steps.Add);
            Assert.Null(GameObject.Find("Stray"));
            var text = Field<Text>(Get<UITutorialView>().GetComponentInChildren<UITutorialText>(), "_text");
            var finger = Object.FindObjectOfType<TutorMoveFingerRotate>();
            Assert.Equal("Use the stick to move", text.text);
            var player = Get<Movement>().transform;
            var start = player.position;
            var box = GameObject.Find("TutorialBox(Clone)").transform;
            // Auto-move toward the box only turns the player in place; the position stays the
            // same.
            Get<AutoMove>().Fire(box, 0f, 0f, null);
            FrameDriver.Run(1f);
            Assert.Equal(start, player.position);
            AssertFaces(box.position);
            Assert.Equal(new[] {"Look"}, steps);

            // Touching the stick clears the text and hides the finger.
            Get<UIStick>().OnPointerDown(null);
            Assert.Equal((string.Empty, false), (text.text, finger.gameObject.activeSelf));
            PickUp("TutorialBox(Clone)");
            Get<UIStick>().OnPointerDown(null);
            Field<UISimpleButton[]>(Get<UIHudBeltPanel>(), "_cellButtons")[3].Click();
            // The tutorial counts as done only after the thatch is picked up.
            Assert.False(EventQuestStarter.TutorialDone);
            PickUp("TutorialThatchGroup(Clone)");
            Assert.True(EventQuestStarter.TutorialDone);

            // On a later launch the tutorial box, the finger and the background do not come back.
            Restart();
            FrameDriver.Run(5f);
            Assert.True(EventQuestStarter.TutorialDone);
            Assert.Null(GameObject.Find("TutorialBox(Clone)"));
            Assert.Null(Object.FindObjectOfType<TutorMoveFingerRotate>());
            Assert.False(Field<Image>(Get<UITutorialView>(), "_background").gameObject.activeSelf);
        }

        [Fact]
        public void LaterLaunchLoadsQuestsAfterFourSeconds()
        {
            Start();
            Restart();
            // Quests have not started at 3.5 s. They also wait while the tutorial view is
            // inactive, past the 4 s mark.
            FrameDriver.Run(3.5f);
            Assert.Equal(0, Get<StatisticsManager>().Get("quest.first.start"));
            Get<UITutorialView>().gameObject.SetActive(false);
            FrameDriver.Run(1f);
            Assert.Equal(0, Get<StatisticsManager>().Get("quest.first.start"));
            Get<UITutorialView>().gameObject.SetActive(true);
            FrameDriver.Step();
            Assert.Equal(1, Get<StatisticsManager>().Get("quest.first.start"));
        }

        [Fact]
        public void LaterQuestsTurnToIslandRemoveArrowAndSpawnThatch()
        {
            Start();
            var looks = LookAts();
            var island = GameObject.Find("TutorialIsland").transform.position;
            Quest("Quest8");
            // The turn comes after more than 0.5 s and within 2 s.
            FrameDriver.Run(0.5f);
            Assert.Empty(looks);
            FrameDriver.Run(1.5f);
            Assert.Equal(island, looks.Single());
            AssertFaces(island);

            // A stand-alone "Arrow(Clone)" object must be removed by Quest12.
            new GameObject("Arrow(Clone)");
            Quest("Quest12");
            FrameDriver.Step();
            Assert.Null(GameObject.Find("Arrow(Clone)"));

            // Quest1 is marked done before Quest13 is started; Quest13 then fires 3 markers and
            // turns to the first thatch.
            Get<QuestDone>().Fire("Quest1");
            var markers = 0;
            Get<ListenMarker>().Listen(marker => markers++);
            Quest("Quest13");
            var thatch = GameObject.Find("TutorialThatchGroup(Clone)").transform.Cast<Transform>().ToArray();
            Assert.Equal(3, markers);
            Assert.Equal(thatch[0].position, looks.Last());

            Get<QuestDone>().Fire("Quest1");
            // A Build-tagged collider halfway between the world origin and the first thatch makes
            // the turn go to the second thatch instead.
            var wall = new GameObject("Wall") {tag = "Build"};
            wall.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
            wall.transform.position = thatch[0].position / 2;
            Quest("Quest13");
            Assert.Equal(thatch[1].position, looks.Last());
        }

        [Fact]
        public void SwimAnnouncesArrivalAndUnloadRemovesListeners()
        {
            Start();
            var messages = new List<string>();
            Get<EventMessage>().Listen((text, type) => messages.Add(text));
            Get<GlobalMapSignals>().StartSwim.Fire(1, 2);
            // The message key carries the destination, 2.
            Assert.Equal(new[] {"Anchor.Swim.2"}, messages);

            // After unload, neither a swim nor Quest12 does anything: no new message, and the
            // arrow stays.
            Get<UnloadLevel>().Fire();
            Get<GlobalMapSignals>().StartSwim.Fire(2, 1);
            new GameObject("Arrow(Clone)");
            Quest("Quest12");
            FrameDriver.Step();
            Assert.Single(messages);
            Assert.NotNull(GameObject.Find("Arrow(Clone)"));
        }

        [Fact]
        public void FingerCirclesClockwiseAroundTheStick()
        {
            Start();
            var finger = Object.FindObjectOfType<TutorMoveFingerRotate>();
            var stick = Field<Transform>(finger, "_stick");
            FrameDriver.Run(0.3f);
            var offset = stick.localPosition - Field<Vector3>(finger, "_localCenterStick");
            // After 0.3 s the finger is 80 units from the stick centre, at about -0.6 rad from +x.
            Assert.Equal(80f, offset.magnitude, 2);
            Assert.Equal(-0.6, System.Math.Atan2(offset.y, offset.x), 1);
        }

        [Theory]
        [InlineData(true, Position.Island, true)]
        [InlineData(false, Position.Island, false)]
        [InlineData(true, Position.Anchor, false)]
        public void EnteringTheExitOpensBackToRaftOnlyOnIslandAfterTutorial(bool done, Position position, bool opens)
        {
            Start();
            EventQuestStarter.TutorialDone = done;
            // The back-to-raft popup needs both a finished tutorial and an Island position.
            Get<ObserverManager>().GetObserver<Position>("PlayerPosition").Value = position;
            var player = GameObject.Find("Player").GetComponent<CharacterController>();
            // Moving the controller by the offset to the exit walks the player into it.
            player.Move(Object.FindObjectOfType<ExitFromScene>().transform.position - player.transform.position);
            FrameDriver.Step();
            Assert.Equal(opens, Shown<BackToRaftPopupManager>());
        }
    }
}
