// The battle scenes of the player's scene table: "Loading", the scene between the main screen and
// a battle, and the battle scenes "Fight_<id>" (the id a gate's fightScence names, "3" for PvP,
// "4" for the guide) and "PVEFight", with what a battle scene holds: the UIManager, the cameras
// (CameraManager), the stage (ScenceInit and ScenePosField on the object named "ScenceInit", with
// the places of both teams, of each wave and of the skills), the close-up cameras and the panel
// of the hp bars.
using System.Collections.Generic;
using UnityEngine;

namespace ConsolePlayer
{
    public static partial class Scenes
    {
        /// <summary>Places of the six members of a team, in its own space: two rows of three.</summary>
        private static readonly Vector3[] TeamSlots =
        {
            new Vector3(0f, 0f, 1.5f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, -1.5f),
            new Vector3(-1.2f, 0f, 1.5f), new Vector3(-1.2f, 0f, 0f), new Vector3(-1.2f, 0f, -1.5f)
        };

        static partial void RegisterBattle()
        {
            Add("Loading", () => UiRoot(true));
            for (int id = 1; id <= 10; id++) Add("Fight_" + id, Fight);
            Add("PVEFight", Fight);
        }

        private static void Fight()
        {
            UIManager manager = UiRoot(true);
            Camera uiCamera = manager.transform.parent.GetComponent<Camera>();

            var stage = new GameObject("ScenceInit");
            ScenePosField field = stage.AddComponent<ScenePosField>();
            field.battlePoss = new List<Transform>();
            for (int wave = 0; wave < 6; wave++) field.battlePoss.Add(Child(stage.transform, "battlePos" + wave, new Vector3(0f, 0f, 12f * wave)));
            field.teamPoss = Child(stage.transform, "teamPoss", Vector3.zero).gameObject;
            field.leftTeamPos = Team(field.teamPoss.transform, "left", -2.5f, 1f);
            field.rightTeamPos = Team(field.teamPoss.transform, "right", 2.5f, -1f);
            field.skillPos = Child(field.teamPoss.transform, "skillPos", new Vector3(0f, 1f, 0f));
            field.leftSkillPos = Child(field.teamPoss.transform, "leftSkillPos", new Vector3(-2f, 1f, 0f));
            field.rightSkillPos = Child(field.teamPoss.transform, "rightSkillPos", new Vector3(2f, 1f, 0f));
            field.leftSkillClosePos = Child(field.teamPoss.transform, "leftSkillClosePos", new Vector3(-1.5f, 1f, 0f));
            field.rightSkillClosePos = Child(field.teamPoss.transform, "rightSkillClosePos", new Vector3(1.5f, 1f, 0f));

            field.cameras = Child(stage.transform, "cameras", Vector3.zero);
            Camera main = Child(field.cameras, "Main Camera", new Vector3(0f, 4f, -10f)).gameObject.AddComponent<Camera>();
            main.gameObject.tag = "MainCamera";
            Camera sceneCamera = Child(field.cameras, "sceneCamera", new Vector3(0f, 4f, -10f)).gameObject.AddComponent<Camera>();
            var cameras = new GameObject("CameraManager").AddComponent<CameraManager>();
            cameras.MainCamera = main;
            cameras.sceneCamera = sceneCamera;
            cameras.UiCamera = uiCamera;
            cameras.sceneMask = Child(field.cameras, "sceneMask", Vector3.zero).gameObject;
            cameras.sceneMask.SetActive(false);

            ScenceInit init = stage.AddComponent<ScenceInit>();
            init.carmerPos1 = Child(field.cameras, "carmerPos1", new Vector3(0f, 4f, -10f));
            init.carmerPos2 = Child(field.cameras, "carmerPos2", new Vector3(0f, 5f, -12f));
            init.uiRoot = uiCamera.transform.parent.GetComponent<UIRoot>();
            var hpBars = new GameObject("hpBarPanel");
            hpBars.AddComponent<UIPanel>();
            init.hpBarPanel = hpBars;
            init.speedLine = Child(field.cameras, "speedLine", Vector3.zero).gameObject;
            init.speedLine.SetActive(false);
            CloseCamera close = Child(stage.transform, "closeCamera", Vector3.zero).gameObject.AddComponent<CloseCamera>();
            close.mainCamera = main;
            close.closeCamera = Camera(close.transform, "closeCamera", false);
            close.bossCloseup = Camera(close.transform, "bossCloseup", false);
            close.bossCloseup.gameObject.SetActive(false);
            close.summonCamera = Camera(close.transform, "summonCamera", true);
            Child(close.summonCamera.transform, "fxPos", Vector3.zero);
            Camera(close.summonCamera.transform, "bgCamera", true);
            close.summonCamera.gameObject.SetActive(false);
            close.summonBgCamera = Camera(close.transform, "summonBgCamera", false);
            init.closeCamera = close;
        }

        private static Transform Child(Transform parent, string name, Vector3 localPosition)
        {
            var go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = localPosition;
            return go.transform;
        }

        private static Camera Camera(Transform parent, string name, bool enabled)
        {
            Camera camera = Child(parent, name, Vector3.zero).gameObject.AddComponent<Camera>();
            camera.enabled = enabled;
            return camera;
        }

        /// <summary>A team's six places at x, its front row toward the other team (facing 1 for the left team, -1 for the right).</summary>
        private static List<Transform> Team(Transform parent, string name, float x, float facing)
        {
            var slots = new List<Transform>();
            for (int i = 0; i < TeamSlots.Length; i++)
            {
                Vector3 slot = TeamSlots[i];
                slots.Add(Child(parent, name + i, new Vector3(x - facing * slot.x, slot.y, slot.z)));
            }
            return slots;
        }
    }
}
