using System.Collections.Generic;
using Acme.Joys;
using DefaultNamespace.Tutorial;
using Survival.Components;
using Survival.Islands;
using Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Installers
{
    /// <summary>
    /// The tutorial's scene objects in their plainest form, built in code: the step overlay with its
    /// text, the tutorial scene with its box and thatch group prefabs, the stick with the finger hint
    /// and the exit-to-raft trigger on the island. They stay inactive until the scene is injected.
    /// </summary>
    public static class TutorialPrefabs
    {
        public static List<GameObject> Build()
        {
            var view = Prefabs.View<UITutorialView>("UITutorialView");
            // The overlay's background shows only while the tutorial runs.
            view.GetComponentInChildren<Image>(true).gameObject.SetActive(false);
            Prefabs.View<UITutorialText>("UITutorialText", true).transform.SetParent(view.transform, false);
            var scene = Prefabs.View<TutorialScene>("TutorialScene");
            Prefabs.Set(scene, "_tutorialBox", Pickables("TutorialBox", 1, "PickBox"));
            Prefabs.Set(scene, "_tutorialThachGroup", Pickables("TutorialThatchGroup", 3, "PickThatch"));
            var finger = Prefabs.View<TutorMoveFingerRotate>("TutorMoveFinger");
            Prefabs.Set(finger, "_speed", 2f);
            var stick = Prefabs.View<UIStick>("UIStick");
            Prefabs.Set(finger, "_uiStick", stick);
            Prefabs.Set(finger, "_stick", stick.transform);
            // The one step, "Move", done by touching the stick: the finger hint shows while it runs.
            var background = new GameObject("MoveBackground");
            background.transform.SetParent(view.transform, false);
            background.SetActive(false);
            var move = new UITutorialElement();
            Prefabs.Set(move, "_uid", "Move");
            Prefabs.Set(move, "_element", finger.gameObject);
            Prefabs.Set(move, "_background", background);
            Prefabs.Set(move, "_elementTouch", stick.transform);
            Prefabs.Set(view, "_tutorial", new[] {move});
            // The tutorial island that Quest8 turns to, away from the raft, with the exit trigger on it.
            var island = new GameObject(IslandsGenerator.TUTORIAL_ISLAND);
            island.transform.position = new Vector3(0, 0, 40);
            var exit = Prefabs.View<ExitFromScene>("ExitFromScene");
            exit.transform.position = island.transform.position;
            var trigger = exit.gameObject.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(4, 4, 4);
            return new List<GameObject> {view.gameObject, scene.gameObject, stick.gameObject, exit.gameObject};
        }

        /// <summary>
        /// A prefab asset: one thing to pick up, or a group of them in a row in front of it; picking
        /// one up does the tutorial step.
        /// </summary>
        private static GameObject Pickables(string name, int count, string step)
        {
            var root = new GameObject(name);
            for (var i = 0; i < count; i++)
            {
                var pickable = (count == 1 ? root : new GameObject("Thatch" + i)).AddComponent<PickableComponent>();
                if (count > 1) pickable.transform.SetParent(root.transform, false);
                pickable.transform.localPosition = new Vector3(i - 1, 0, 3);
                pickable.Item = "Thatch";
                Prefabs.Set(pickable, "_step", step);
            }
            FrameDriver.RegisterResource("Prefabs/" + name, root);
            return root;
        }
    }
}
