using System.Collections.Generic;
using System.Linq;
using Acme.Joys;
using DefaultNamespace.Tutorial;
using InteractableInterface.Signals;
using LoadLevelManager.Signals;
using Localization.Signals;
using Markers.Signals;
using Observer;
using Quests;
using Quests.Signals;
using Statistics.Views;
using Survival.GlobalMap;
using Survival.GlobalMap.Data;
using Survival.Signals;
using Survival.Windows;
using Tutorial;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tutorial from a first launch: step overlay, tutorial quests, finger hint, exit to raft.
    /// </summary>
    public class TutorialTests : SceneTest
    {
        private UITutorialElement[] Steps => Field<UITutorialElement[]>(Get<UITutorialView>(), "_tutorial");

        private static bool Shown(UITutorialElement step) => Field<GameObject>(step, "_element").activeSelf;

        private void Quest(string uid) => Get<QuestStepStart>().Fire(uid, 0);

        private List<Vector3> LookAts()
        {
            var looks = new List<Vector3>();
            Get<PlayerLookAt>().Listen((position, delay) => looks.Add(position));
            return looks;
        }

        [Fact]
        public void FirstLaunchRunsTheStepsInOrder()
        {
            Start();
            var texts = new List<string>();
            Get<TextMessageSignals>().Show.Listen(texts.Add);
            Get<TextMessageSignals>().Hide.Listen(() => texts.Add("hide"));
            Assert.True(UITutorialView.IsStart);
            Assert.Equal("Quest1", Get<QuestManager>().Current.Uid);
            Assert.True(Shown(Steps[0]));

            Get<TutorialStepDone>().Fire("Jump");
            Assert.True(Shown(Steps[0]));
            Get<TutorialStepDone>().Fire("Look");
            Assert.False(Shown(Steps[0]));
            Assert.True(Shown(Steps[1]));
            Assert.Equal(new[] {"hide", "Tutorial.Move"}, texts);

            Get<TutorialStepDone>().Fire("Move");
            Get<TutorialStepDone>().Fire("Jump");
            Assert.False(UITutorialView.IsStart);
            Assert.False(Field<UnityEngine.UI.Image>(Get<UITutorialView>(), "_background").gameObject.activeSelf);
            Assert.Equal(1, Get<StatisticsManager>().Get("quest.first.start"));
        }

        [Fact]
        public void LaterLaunchLoadsQuestsAfterFourSeconds()
        {
            Start();
            Restart();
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
        public void QuestOneSpawnsTheBoxOnceAndClearsIt()
        {
            new GameObject("Stray").tag = "Item";
            Start();
            Assert.Null(GameObject.Find("Stray"));
            Assert.Single(Object.FindObjectsOfType<Survival.Components.PickableComponent>());
            Quest("Quest1");
            Assert.Single(Object.FindObjectsOfType<Survival.Components.PickableComponent>());
            var box = Object.FindObjectOfType<Survival.Components.PickableComponent>();
            var added = new List<string>();
            Get<AddItem>().Listen((uid, amount) => added.Add(uid));
            box.PickUp();
            Assert.Equal(new[] {"Thatch"}, added);

            FrameDriver.Step();
            var looks = LookAts();
            var locks = 0;
            Get<LockInput>().Listen(delay => locks++);
            Quest("Quest1");
            box = Object.FindObjectOfType<Survival.Components.PickableComponent>();
            Assert.Equal((1, box.transform.position), (locks, looks.Single()));
            Get<TutorialStepDone>().Fire("PickBox");
            FrameDriver.Step();
            Assert.Null(GameObject.Find("TutorialBox(Clone)"));
        }

        [Fact]
        public void LaterQuestsTurnToIslandRemoveArrowAndSpawnThatch()
        {
            Start();
            var looks = LookAts();
            var island = new GameObject("TutorialIsland");
            island.transform.position = new Vector3(50, 0, 0);
            Quest("Quest8");
            FrameDriver.Run(0.5f);
            Assert.Empty(looks);
            FrameDriver.Run(0.6f);
            Assert.Equal(island.transform.position, looks.Single());

            new GameObject("Arrow(Clone)");
            Quest("Quest12");
            FrameDriver.Step();
            Assert.Null(GameObject.Find("Arrow(Clone)"));

            Get<QuestDone>().Fire("Quest1");
            var markers = 0;
            Get<ListenMarker>().Listen(marker => markers++);
            Quest("Quest13");
            var thatch = GameObject.Find("TutorialThatchGroup(Clone)").transform.Cast<Transform>().ToArray();
            Assert.Equal(3, markers);
            Assert.Equal(thatch[0].position, looks.Last());

            Get<QuestDone>().Fire("Quest1");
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
            Assert.Equal(new[] {"Anchor.Swim.2"}, messages);

            Get<UnloadLevel>().Fire();
            Get<GlobalMapSignals>().StartSwim.Fire(2, 1);
            new GameObject("Arrow(Clone)");
            Quest("Quest12");
            FrameDriver.Step();
            Assert.Single(messages);
            Assert.NotNull(GameObject.Find("Arrow(Clone)"));
        }

        [Fact]
        public void FingerCirclesClockwiseUntilTheStickIsTouched()
        {
            Start();
            var finger = Object.FindObjectOfType<TutorMoveFingerRotate>();
            var stick = Field<Transform>(finger, "_stick");
            FrameDriver.Run(0.3f);
            var offset = stick.localPosition - Field<Vector3>(finger, "_localCenterStick");
            Assert.Equal(80f, offset.magnitude, 2);
            Assert.Equal(-0.6, System.Math.Atan2(offset.y, offset.x), 1);

            Field<UIStick>(finger, "_uiStick").OnPointerDown(null);
            stick.position = new Vector3(7, 8, 0);
            FrameDriver.Step();
            Assert.Equal(stick.position, finger.transform.position);
            finger.gameObject.SetActive(false);
            finger.gameObject.SetActive(true);
            FrameDriver.Step();
            Assert.Equal(80f, (stick.localPosition - Field<Vector3>(finger, "_localCenterStick")).magnitude, 2);
        }

        [Theory]
        [InlineData(true, Position.Island, true)]
        [InlineData(false, Position.Island, false)]
        [InlineData(true, Position.Anchor, false)]
        public void EnteringTheExitOpensBackToRaftOnlyOnIslandAfterTutorial(bool done, Position position, bool opens)
        {
            Start();
            EventQuestStarter.TutorialDone = done;
            Get<ObserverManager>().GetObserver<Position>("PlayerPosition").Value = position;
            var player = GameObject.Find("Player").GetComponent<CharacterController>();
            player.Move(Object.FindObjectOfType<ExitFromScene>().transform.position - player.transform.position);
            FrameDriver.Step();
            Assert.Equal(opens, Shown<BackToRaftPopupManager>());
        }
    }
}
