// The player's scene table: each scene the game loads, by name, with the root objects and the
// components of this code base that the scene holds (prefabs and art are not here).
using UnityEngine;

namespace ConsolePlayer
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.SceneOrder.Clear();
            Engine.OwnPrefabOnly = IsScreen;
            RegisterBattle();
            RegisterDollHouse();
            RegisterOther();
            Add("BeginScence", () => new GameObject("BeginScenceInit").AddComponent<BeginScenceInit>());
            Add("BeginGame", () => UiRoot(false));
            // The main camera orbits a look-at point (CameraTouchMove), which the houses' floors read.
            Add("Main", () =>
            {
                UiRoot(true);
                MainCamera().gameObject.AddComponent<CameraTouchMove>().target = new GameObject("houseLookAt").transform;
            });
        }

        /// <summary>The scenes of an area, in a file of its own (Scenes.Battle.cs...).</summary>
        static partial void RegisterBattle();

        static partial void RegisterDollHouse();

        static partial void RegisterOther();

        private static void Add(string name, System.Action build)
        {
            Engine.Scenes[name] = build;
            Engine.SceneOrder.Add(name);
        }

        /// <summary>A screen (EasyBaseView): its controller builds it from its own prefab.</summary>
        private static bool IsScreen(System.Type type)
        {
            for (System.Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(EasyBaseView<>)) return true;
            }
            return false;
        }

        /// <summary>The scene's 3D camera, which Camera.main finds by its tag.</summary>
        internal static Camera MainCamera()
        {
            var go = new GameObject("Main Camera") { tag = "MainCamera" };
            return go.AddComponent<Camera>();
        }

        /// <summary>
        /// NGUI's root with its camera, and the UIManager (named "UIManager") under the camera;
        /// isInGame is false only in the login scene.
        /// </summary>
        internal static UIManager UiRoot(bool isInGame)
        {
            var root = new GameObject("UI Root");
            root.AddComponent<UIRoot>();
            var cameraObject = new GameObject("Camera");
            cameraObject.transform.parent = root.transform;
            Camera camera = cameraObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 1f;
            cameraObject.AddComponent<UICamera>();
            var managerObject = new GameObject("UIManager");
            managerObject.transform.parent = cameraObject.transform;
            managerObject.AddComponent<UIPanel>();
            UIManager manager = managerObject.AddComponent<UIManager>();
            manager.isInGame = isInGame;
            return manager;
        }
    }
}
