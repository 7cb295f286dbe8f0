// The doll house scenes of the player's scene table: "DollHouse<addressId>" (the house of each
// address, entered from the main screen, a friend's house or the guide) and "Dollhouse" (the
// house editor opened straight from the main screen), with what such a scene holds besides the
// house itself, which the game loads from its prefab: the UIManager; the main camera, orbiting
// its look-at point (CameraTouchMove), and the second camera that follows it (RotateCramera);
// the scene's manager (MangeDollHouse) with the garden around the house; the manager of the
// rubbish, the mailbox and the money tree (SweepManager), with the two effects it places on the
// rubbish and the repairs; the five places for them (MangerPos); and the object that takes the
// two-finger gestures (FingerGestures, with FingerEvents).
using System.Collections.Generic;
using UnityEngine;

namespace ConsolePlayer
{
    public static partial class Scenes
    {
        static partial void RegisterDollHouse()
        {
            for (int addressId = 1; addressId <= 3; addressId++) Add("DollHouse" + addressId, DollHouse);
            Add("Dollhouse", DollHouse);
        }

        private static void DollHouse()
        {
            UiRoot(true);

            var lookAt = new GameObject("houseLookAt");
            Camera main = MainCamera();
            main.transform.position = new Vector3(0f, 10f, -30f);
            CameraTouchMove touchMove = main.gameObject.AddComponent<CameraTouchMove>();
            touchMove.target = lookAt.transform;

            var ljLookAt = new GameObject("ljLookAt");
            Camera lj = new GameObject("camera_lj").AddComponent<Camera>();
            lj.transform.position = main.transform.position;
            RotateCramera rotate = lj.gameObject.AddComponent<RotateCramera>();
            rotate.target = ljLookAt.transform;

            // The garden the house stands in: its ground takes the touches that pan the camera.
            var garden = new GameObject("scene");
            var ground = new GameObject("ground");
            ground.transform.parent = garden.transform;
            BoxCollider groundCollider = ground.AddComponent<BoxCollider>();
            groundCollider.size = new Vector3(60f, 0.1f, 60f);
            ground.AddComponent<MeshRenderer>();

            MangeDollHouse manager = new GameObject("MangeDollHouse").AddComponent<MangeDollHouse>();
            manager.MainCamera = main.gameObject;
            manager.cameraLj = lj;
            manager.sceneObject = garden;

            // The mailbox (its red point is the effect above it) and the money tree's place take touches.
            var mailbox = Touchable("mailbox", "Email", new Vector3(6f, 0.6f, 8f), new Vector3(1f, 1.2f, 1f));
            var mailEffect = new GameObject("emailEffect");
            mailEffect.transform.parent = mailbox.transform;
            GameObject tree = Touchable("Tree", "Tree", new Vector3(-9f, 0f, 7.3f), new Vector3(3f, 6f, 3f));
            var sweepObject = new GameObject("SweepManager");
            SweepManager sweep = sweepObject.AddComponent<SweepManager>();
            sweep.emailEffect = mailEffect;
            sweep.Tree = tree;
            sweep.camera_lj = lj;
            // The two effects it places, each with its SweepGameObject: on rubbish to clean (index 0)
            // and on a repair (index 1).
            sweep.effectList = new List<GameObject>
            {
                Resources.Load<GameObject>("DollHouse/Fxs/Sweep").GetComponent<SweepGameObject>().gameObject,
                Resources.Load<GameObject>("DollHouse/Fxs/Repair").GetComponent<SweepGameObject>().gameObject
            };
            var places = new GameObject("MangerPos");
            MangerPos pos = places.AddComponent<MangerPos>();
            pos.transfomLjList = new List<Transform>();
            // On the first house's floor (the house stands at a height of 1.67, its floor 0.1 above it).
            for (int i = 0; i < 5; i++) pos.transfomLjList.Add(Child(places.transform, "ljPos" + i, new Vector3(-4f + 2f * i, 1.77f, -3f)));

            var gestures = new GameObject("FingerGestures");
            gestures.AddComponent<FingerGestures>();
            FingerEvents events = gestures.AddComponent<FingerEvents>();
            events.ctm = touchMove;
            events.rc = rotate;
        }

        /// <summary>A scene object with a tag that a touch on it finds (its box around its position, size high).</summary>
        private static GameObject Touchable(string name, string tag, Vector3 position, Vector3 size)
        {
            var go = new GameObject(name) { tag = tag };
            go.transform.position = position;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, size.y / 2f, 0f);
            box.size = size;
            return go;
        }
    }
}
