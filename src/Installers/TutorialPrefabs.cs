using System.Collections.Generic;
using System.Linq;
using Acme.Joys;
using DefaultNamespace.Tutorial;
using Survival.Components;
using Tutorial;
using UnityEngine;

namespace Installers
{
    /// <summary>
    /// The tutorial's scene objects in their plainest form, built in code: the step overlay, the
    /// tutorial scene with its box and thatch group prefabs, the finger hint and the exit-to-raft
    /// trigger on the island. They stay inactive until the scene is injected.
    /// </summary>
    public static class TutorialPrefabs
    {
        private static readonly string[] Steps = {"Look", "Move", "Jump"};

        public static List<GameObject> Build()
        {
            var view = Prefabs.View<UITutorialView>("UITutorialView");
            Prefabs.Set(view, "_tutorial", Steps.Select(uid => Element(view.transform, uid)).ToArray());
            var scene = Prefabs.View<TutorialScene>("TutorialScene");
            Prefabs.Set(scene, "_tutorialBox", Pickables("TutorialBox", 1));
            Prefabs.Set(scene, "_tutorialThachGroup", Pickables("TutorialThatchGroup", 3));
            var finger = Prefabs.View<TutorMoveFingerRotate>("TutorMoveFinger");
            Prefabs.Set(finger, "_speed", 2f);
            var stick = Prefabs.View<UIStick>("UIStick");
            Prefabs.Set(finger, "_uiStick", stick);
            Prefabs.Set(finger, "_stick", stick.transform);
            var exit = Prefabs.View<ExitFromScene>("ExitFromScene");
            exit.transform.position = new Vector3(0, 0, 40);
            var trigger = exit.gameObject.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(4, 4, 4);
            return new List<GameObject> {view.gameObject, scene.gameObject, stick.gameObject, finger.gameObject, exit.gameObject};
        }

        private static UITutorialElement Element(Transform parent, string uid)
        {
            var element = new UITutorialElement();
            Prefabs.Set(element, "_uid", uid);
            Prefabs.Set(element, "_element", Child(parent, uid));
            Prefabs.Set(element, "_background", Child(parent, uid + "Background"));
            Prefabs.Set(element, "_elementTouch", Child(parent, uid + "Touch").transform);
            return element;
        }

        private static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// A prefab asset: one thing to pick up, or a group of them in a row in front of it.
        /// </summary>
        private static GameObject Pickables(string name, int count)
        {
            var root = new GameObject(name);
            for (var i = 0; i < count; i++)
            {
                var pickable = (count == 1 ? root : new GameObject("Thatch" + i)).AddComponent<PickableComponent>();
                if (count > 1) pickable.transform.SetParent(root.transform, false);
                pickable.transform.localPosition = new Vector3(i, 0, 3);
                pickable.Item = "Thatch";
            }
            FrameDriver.RegisterResource("Prefabs/" + name, root);
            return root;
        }
    }
}
