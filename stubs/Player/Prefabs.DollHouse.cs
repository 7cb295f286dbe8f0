// The doll house's prefabs in the player's prefab table: the house screen and its editor, which
// hold no house, floor or camera (the code gives them those) and no control until the editor adds
// one; the house (DollHouse/DollHouseParent), whose floors are the houses the code adds; each
// address's house (DollHouse/Dollhouse<address>) with no items yet, its grid of 0.3 cells, the
// rooms of that grid and a floor under each room that takes the editor's touches; a piece's model
// (DollHouse/Model/<model>), a cell at its pivot, and the sofa's seats; the control the editor puts on the piece it
// moves, which gets its floor from the editor; the house screen's two counts, each in its own
// panel; the rubbish and repair effects, whose picture a
// touch hits.
using System.Collections.Generic;
using UnityEngine;

namespace ConsolePlayer
{
    public static partial class Prefabs
    {
        /// <summary>A house grid's cell, as DollHouseFloor.GetPosition reads it.</summary>
        private const float HouseCell = 0.3f;

        /// <summary>
        /// By address: the grid's columns and rows (its walls as DollGrid.Init and WallItem read them,
        /// the fixed cells of AddItemToHouse), where it lies in its house (around the point the
        /// editor's camera looks at), and its rooms (room 1, 2...: first column and row, columns,
        /// rows), which the inner walls part.
        /// </summary>
        private static readonly Dictionary<int, int[]> HouseGridSize = new Dictionary<int, int[]>
        {
            { 1, new[] { 40, 30 } }, { 2, new[] { 60, 40 } }, { 3, new[] { 70, 50 } },
        };

        private static readonly Dictionary<int, Vector3> HouseGridAt = new Dictionary<int, Vector3>
        {
            { 1, new Vector3(-7f, 0f, -5.8f) }, { 2, new Vector3(-10f, 0f, -7.3f) }, { 3, new Vector3(-11.5f, 0f, -8.8f) },
        };

        private static readonly Dictionary<int, int[][]> HouseRooms = new Dictionary<int, int[][]>
        {
            { 1, new[] { new[] { 0, 0, 40, 30 } } },
            { 2, new[] { new[] { 0, 0, 30, 40 }, new[] { 30, 0, 30, 20 }, new[] { 30, 20, 30, 20 } } },
            { 3, new[] { new[] { 0, 0, 29, 25 }, new[] { 29, 0, 41, 25 }, new[] { 0, 25, 43, 25 }, new[] { 43, 25, 27, 25 } } },
        };

        static partial void RegisterDollHouse()
        {
            Empty<MainDollHouseView>("dollHouseInfo", "curFloor");
            // The house's counts, each in its own panel, which the guide's visit hides (SetLableCntState).
            Add<MainDollHouseView>(view =>
            {
                view.label_loliCnt = Part<UILabel>(view.transform.Find("loliCnt"), "label_loliCnt");
                view.label_furnitureCnt = Part<UILabel>(view.transform.Find("furnitureCnt"), "label_furnitureCnt");
            });
            Empty<DollHouseView>("currHouseFloor", "floors", "dollHouseInfo", "cameraTM");
            NoChildren<DollHouseView>("itemControl", "DecorateControl");
            Add<DollHouseInfo>(info => info.floors = new List<DollHouseFloor>());
            Empty<DollHouseInfo>("floorInstite");
            // A house: nothing in it yet, nothing chosen, and a floor of each room, tagged as the editor's press reads it.
            Add<DollHouseFloor>(floor =>
            {
                floor.itemList = new List<DollObjectItem>();
                floor.newItemList = new List<DollObjectItem>();
                int address = HouseAddress(floor);
                if (address == 0) return;
                floor.RoomFloorsList = new List<GameObject>();
                for (int k = 0; k < HouseRooms[address].Length; k++)
                {
                    int[] room = HouseRooms[address][k];
                    GameObject ground = floor.transform.Find("floor" + (k + 1)).gameObject;
                    ground.tag = "floor";
                    ground.transform.localPosition = HouseGridAt[address] + new Vector3((room[0] + (room[2] - 1) / 2f) * HouseCell, 0f, (room[1] + (room[3] - 1) / 2f) * HouseCell);
                    ground.AddComponent<BoxCollider>().size = new Vector3(room[2] * HouseCell, 0.2f, room[3] * HouseCell);
                    floor.RoomFloorsList.Add(ground);
                }
            });
            Empty<DollHouseFloor>("currSelect");
            NoChildren<DollHouseFloor>("itemControl");
            // A house's grid, which its Awake builds from these, and its rooms, as many as its address has.
            Add<DollGrid>(grid =>
            {
                int address = HouseAddress(grid);
                if (address == 0) return;
                grid.c = HouseGridSize[address][0];
                grid.r = HouseGridSize[address][1];
                grid.w = grid.h = HouseCell;
                grid.transform.localPosition = HouseGridAt[address];
                grid.placeHolderList = new List<Vector2>();
                var rooms = new GameObject[4];
                for (int k = 0; k < HouseRooms[address].Length; k++) rooms[k] = Part<SingleHouseGrid>(grid, "Romm" + (k + 1) + "Grid").gameObject;
                grid.Romm1Grid = rooms[0];
                grid.Romm2Grid = rooms[1];
                grid.Romm3Grid = rooms[2];
                grid.Romm4Grid = rooms[3];
            });
            Empty<DollGrid>("placeHolderList", "Romm1Grid", "Romm2Grid", "Romm3Grid", "Romm4Grid");
            // A room of the grid, "Romm<room>Grid": its cells, from its first column and row.
            Add<SingleHouseGrid>(room =>
            {
                int address = HouseAddress(room);
                if (address == 0) return;
                int k = room.name[4] - '0';
                int[] cells = HouseRooms[address][k - 1];
                room.houseId = k;
                room.c = cells[2];
                room.r = cells[3];
                room.w = room.h = HouseCell;
                room.transform.localPosition = new Vector3(cells[0] * HouseCell, 0f, cells[1] * HouseCell);
            });
            // A piece's footprint, one cell at its pivot, from which its cell is saved; the sofa's two
            // seats in that cell (as HouseItem's slot counts them) and the point its sitters face.
            Engine.PrefabFolders["DollHouse/Model"] = model =>
            {
                model.transform.Find("Point000");
                if (model.name != "11030") return;
                model.transform.Find("slot0").localPosition = new Vector3(-0.1f, 0.45f, 0f);
                model.transform.Find("slot1").localPosition = new Vector3(0.1f, 0.45f, 0f);
                model.transform.Find("lookPoint").localPosition = new Vector3(0f, 0f, -1f);
            };
            Empty<AddControlToItem>("belongFloor", "currHouseFloor");
            // A rubbish or repair effect in the house: its picture, which a touch hits, is tagged "Sweep".
            Add<SweepGameObject>(effect =>
            {
                BoxCollider picture = Part<BoxCollider>(effect, "qingjietu");
                picture.gameObject.tag = "Sweep";
            });
        }

        /// <summary>Fields the prefab of T leaves empty (Engine.PrefabEmptyFields).</summary>
        private static void Empty<T>(params string[] fields) where T : Component
        {
            Engine.PrefabEmptyFields[typeof(T)] = fields;
        }

        /// <summary>Children the prefab of T does not have (Engine.PrefabNoChildren).</summary>
        private static void NoChildren<T>(params string[] names) where T : Component
        {
            Engine.PrefabNoChildren[typeof(T)] = names;
        }

        /// <summary>The address of the house (DollHouse/Dollhouse<address>) a part is in, or 0.</summary>
        private static int HouseAddress(Component part)
        {
            for (Transform t = part.transform; t != null; t = t.parent)
            {
                if (t.name.StartsWith("Dollhouse") && t.name.Length > 9 && char.IsDigit(t.name[9])) return t.name[9] - '0';
            }
            return 0;
        }
    }
}
