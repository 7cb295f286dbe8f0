/*
 * Drives one floor of a doll house scene. It turns mouse or touch presses into selecting and
 * moving furniture items, and each frame it shows or hides walls and pillars according to where
 * the camera stands. It also turns the floor's items into save records grouped by room, and
 * rebuilds scene objects from saved records. Input flows from Update through short Invoke delays
 * into the selection and move helpers, which share currSelect, curHitInfo and hitPos. Rebuilding
 * runs from InitItem through GetPosition, which shifts grid coordinates using the model's Point
 * markers, to AddWall, AddCarpet or AddFitment, and a coroutine attaches child items once the
 * parent exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class DollHouseFloor : MonoBehaviour
{
    /// <summary>
    /// True only when this floor is the current floor of the view held by dollHouseInfo; Update
    /// ignores input on every other floor, so only one floor reacts to clicks.
    /// </summary>
    public bool Selected
    {
        get
        {
            if (dollHouseInfo == null)
            {
                return false;
            }

            if (dollHouseInfo.view != null && dollHouseInfo.view.currHouseFloor == this)
            {
                return true;
            }
            return false;
        }
    }


    #region 豢      

    public GameObject quad;
    /// <summary>
    /// Item now being edited; Select sets it and UnSelect clears it, and the move helpers do
    /// nothing while it is null.
    /// </summary>
    public DollObjectItem currSelect;
    public Camera uiCamera;
    public GameObject floorGo;
    public DollGrid grid;
    /// <summary>
    /// Items living on this floor: fitments join in WaitAddChild, their slot children in AddChild,
    /// and walls and carpets through WaitFix; the save methods and FindWallItemToSetVisbile walk
    /// this list.
    /// </summary>
    public List<DollObjectItem> itemList;
    public List<DollObjectItem> newItemList;

    public Renderer gridRenderer;
    public List<GameObject> floorList;
    public GameObject door;
    public int floor;
    public DollHouseInfo dollHouseInfo;
    /// <summary>
    /// Ground point of the last click, read later by StartCallMoveToPosMethod, so a newer click
    /// before the delay ends changes where the item goes.
    /// </summary>
    public Vector3 hitPos;

    /// <summary>
    /// Keeps the fitment hit for IsMoveItemOrHouseInvokeMethod, because a method run by Invoke
    /// takes no arguments.
    /// </summary>
    RaycastHit curHitInfo;


    /// <summary>
    /// Every carpet AddCarpet builds is kept here, including ones flagged isWrong, which are never
    /// marked in the grid.
    /// </summary>
    public List<DollObjectItem> carpetList = new List<DollObjectItem>();


    public List<int> floorOrWallIdList = new List<int>() { 10010, 10030, 10010, 10030 };
    /// <summary>
    /// HideWall runs before the selection check, so wall visibility follows the camera every frame
    /// even on floors that are not selected; click handling below runs only on the selected floor
    /// and outside guide mode.
    /// </summary>
    private void Update()
    {
        HideWall();
        if (!Selected || (DollHouseView.Instance != null && DollHouseView.Instance.isGuider)) { return; }

        if (Input.GetMouseButtonDown(0))
        {
            mouseDownPos = Input.mousePosition;
            // S2W gives the world point one unit in front of the main camera under the cursor, so
            // the ray starts at the camera and passes through the pressed pixel.
            Vector3 v3 = S2W();
            Vector3 dir = v3 - Camera.main.transform.position;
            ray = new Ray(Camera.main.transform.position, dir * 9999f);
            RaycastHit hitInfo;

            if (Physics.Raycast(ray, out hitInfo, 99999f))
            {
                // The flag is cleared on every hit and set again only when the pointer is over UI,
                // and then nothing in the scene is touched.
                DollHouseInfo.IsSelectUi = false;

                if (UICamera.isOverUI)
                {
                    DollHouseInfo.IsSelectUi = true;
                    return;
                }

                // A press on a fitment is handled after 0.3 s, except in decorate mode, where
                // fitments are treated like any other surface.
                if (hitInfo.transform.CompareTag("fitment") && !DollHouseView.Instance.isModifyDecroate)
                {
                    curHitInfo = hitInfo;

                    // Invoke looks the method up by its string name, so renaming the method stops
                    // this call without a compile error; the delay leaves room for a second
                    // finger, which makes the invoked method return.
                    Invoke("IsMoveItemOrHouseInvokeMethod", 0.3f);
                }
                else
                {
                    {
                        hitPos = hitInfo.point;
                        // In decorate mode, or while a decorate control exists, the click
                        // retextures the room under the hit point instead of moving an item; with
                        // addressId 1 it does nothing at all.
                        if (DollHouseView.Instance.isModifyDecroate || DollHouseView.GetDecorateControl() != null)
                        {
                            if (MangeDollHouse.addressId == 1)
                            {
                                return;
                            }
                            Vector3 getPos;
                            int roomNum = grid.GetRoomNumByPos(hitPos, out getPos);
                            DollHouseView.Instance.UpdateWallOrFloorTexture(roomNum);
                            return;
                        }
                        // Any other surface sends the selected item toward hitPos after 0.4 s.
                        Invoke("StartCallMoveToPosMethod", 0.4f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs 0.3 s after a fitment press; it is skipped while the house itself is being moved or
    /// when more than one touch is down.
    /// </summary>
    private void IsMoveItemOrHouseInvokeMethod()
    {
        if (DollHouseView.isMoveHouse != DollHouseView.MoveType.MoveHouse)
        {
            if (Input.touchCount > 1) { return; }// MoveItem
            MoveToItemOrHouse(curHitInfo);
        }
    }


    /// <summary>
    /// Decides what a press on a fitment means. With nothing selected the hit item becomes the
    /// selection. With another item selected, a move to the hit point is scheduled when
    /// GetCurSelectItemIsPlaced allows the selection onto the hit item, and otherwise the selection
    /// switches to the hit item. Pressing the selected item again records its start position and
    /// marks it selected. The hit info is returned unchanged.
    /// </summary>
    RaycastHit MoveToItemOrHouse(RaycastHit hitInfo)
    {

        if (currSelect == null)
        {
            Debug.LogError("click item");
            hitInfo = Select(hitInfo);
        }
        else
        {
            // 单击Item
            DollObjectItem hitFi = hitInfo.transform.GetComponent<DollObjectItem>();
            if (currSelect != hitFi)
            {
                if (GetCurSelectItemIsPlaced(hitFi))
                {
                    hitPos = hitInfo.point;
                    Invoke("StartCallMoveToPosMethod", 0.3f);
                }
                else
                {
                    UnSelect();
                    Select(hitInfo);
                }
            }
            else
            {
                currSelect.SetStartPos();
                currSelect.selected = true;
            }
        }
        return hitInfo;
    }

    /// <summary>
    /// Both objects must be named with a numeric item id, as the loaders name them, or
    /// Convert.ToInt32 throws. An id without a config entry counts as category 0.
    /// </summary>
    bool GetCurSelectItemIsPlaced(DollObjectItem item)
    {
        int selectId = Convert.ToInt32(currSelect.transform.name);
        int curId = Convert.ToInt32(item.transform.name);

        int selectType = 0;
        int curType = 0;

        HouseItem selectHintItem = XmlSysConfig.houseItem.Where(a => a.id == selectId).FirstOrDefault();
        if (selectHintItem != null)
        {
            selectType = selectHintItem.category;
        }

        HouseItem curHintItem = XmlSysConfig.houseItem.Where(a => a.id == curId).FirstOrDefault();
        if (curHintItem != null)
        {
            curType = curHintItem.category;
        }

        // Rules by the clicked item's category: 1 accepts a selection of category 3, 2 accepts
        // category 4, 7 accepts anything, and every other category accepts nothing. For example a
        // category 3 selection pressed onto a category 1 item returns true, and MoveToItemOrHouse
        // then schedules the move to the hit point.
        switch (curType)
        {
            case 1:
                return selectType == 3 ? true : false;
            case 2:
                return selectType == 4 ? true : false;
            case 7:
                return true;
            default: return false;
        }
    }

    /// <summary>
    /// Init(false) runs before the control is attached; UnSelect undoes these steps in reverse
    /// order.
    /// </summary>
    RaycastHit Select(RaycastHit hitInfo)
    {
        currSelect = hitInfo.transform.GetComponent<DollObjectItem>();

        currSelect.Init(false);
        DollHouseView.AddControlToItem(currSelect);
        return hitInfo;
    }

    /// <summary>
    /// Makes wall-mounted items (config category 5) follow their walls. An item on wallIndex1, or
    /// on wallIndex2 when that is not -1, is hidden, and every other one is shown. Other
    /// categories, null entries and ids without config are left alone. For example (3, 0) hides the
    /// items on walls 3 and 0 and shows those on walls 1 and 2.
    /// </summary>
    public void FindWallItemToSetVisbile(int wallIndex1, int wallIndex2 = -1)
    {

        int itemId = 0;
        foreach (var item in itemList)
        {
            if (item == null) continue;
            itemId = Convert.ToInt32(item.name);

            HouseItem hInfo = XmlSysConfig.houseItem.Find(a => a.id == itemId);
            if (hInfo == null) continue;
            if (hInfo.category != 5) continue;

            WallItem wItem = (WallItem)item;

            if (wItem.wallIndex == wallIndex1 || (wItem.wallIndex == wallIndex2 && wallIndex2 != -1))
            {
                wItem.gameObject.SetActive(false);
            }
            else
            {
                wItem.gameObject.SetActive(true);
            }

        }

    }

    /// <summary>
    /// The angle between world forward and the camera direction, flattened onto the floor, picks
    /// which walls are hidden. 'dot' is the dot product: positive means the camera is
    /// on the +Z side. 'z', the Y part of the cross product, tells left from right. For example,
    /// with the camera offset at (1,0,1) the dot is 1 and the angle is acos(1/√2) = 45°, so the
    /// left/right branch runs, not the front one.
    /// </summary>
    public void HideWall()
    {
        // Only runs in the main doll house view; elsewhere the last wall state stays as it was.
        if (CameraTouchMove.Instance.GetCurViewIsDollHouseMain() == false) { return; }

        Vector3 v3_baseDir = Vector3.forward;
        // Height is removed so that raising or tilting the camera does not change which walls
        // hide.
        Vector3 v3_dir = Camera.main.transform.position - floorGo.transform.position;
        v3_dir.y = 0f;
        // Since dot > 0 exactly when the angle is under 90°, the four branches below split the
        // circle into under 45°, 45–90°, over 135° and 90–135°, and each is then split left or
        // right by the sign of z.
        float dot = Vector3.Dot(v3_baseDir, v3_dir);

        float z = Vector3.Cross(v3_baseDir, v3_dir).y;
        // Dividing by the magnitudes gives the cosine. If the camera is straight above the floor's
        // origin the flattened vector is zero and the result is NaN, so every branch test below
        // fails and nothing changes that frame.
        float angle = dot / (v3_baseDir.magnitude * v3_dir.magnitude);
        // Acos returns 0–180°, so the side must come from the sign of z.
        angle = Mathf.Rad2Deg * Mathf.Acos(angle);

        // 角色朝向正前方
        if (dot > 0 && angle < 45)
        {
            SetGOAcive(0, false);
            SetGOAcive(1, true);
            SetGOAcive(2, true);
            SetGOAcive(3, true);

            // Within 10° of straight on only wall 0 hides; an angle of exactly 0 does not count as
            // straight on and takes the side branch.
            bool faceFront = angle > 0 && angle < 10 ? true : false;
            bool dir1 = z > 0 ? false : true;
            int realWall = z > 0 ? 3 : 2;
            // Off axis, z picks which side wall also hides. With z > 0, wall 3 hides, items on
            // walls 3 and 0 hide, and cylinder 2 and house cylinders 2 and 3 hide. With z ≤ 0,
            // wall 2 hides, items on walls 2 and 0 hide, and cylinder 1 and house cylinders 2 and
            // 1 hide.
            if (!faceFront)
            {
                SetGOAcive(3, dir1);
                SetGOAcive(2, !dir1);

                int index = dir1 ? 1 : 2;
                FindWallItemToSetVisbile(realWall, 0);

                SetCylinderVisibleState(index, index);

                int index1 = index == 1 ? 2 : 2;
                int index2 = index == 1 ? 1 : 3;
                SetManyHouseCylinder(index1, index2);
            }
            else
            {
                FindWallItemToSetVisbile(0);

                SetCylinderVisibleState(-1, -1);
                SetManyHouseCylinder(2, -1);
            }



        }
        // 角色朝向左侧
        else if (dot > 0 && angle >= 45)
        {

            // With z > 0 here, walls 0 and 3 hide. Between 86° and 90° wall 0 comes back and only
            // wall 3 and its items hide; otherwise the items on walls 3 and 0 and cylinder 2 hide
            // as well.
            if (z > 0)
            {
                SetGOAcive(1, true);
                SetGOAcive(2, true);
                SetGOAcive(3, false);
                SetGOAcive(0, false);

                SetCylinderVisibleState(1, 3);

                 bool faceLeft = angle > 86 && angle < 90 ? true : false;
                 bool dir1 = z > 0 ? false : true;
                // 0 只有一面

                if (faceLeft)
                {
                    SetGOAcive(0, true);
                    FindWallItemToSetVisbile(3);
                    SetCylinderVisibleState(-1, -1);
                    SetManyHouseCylinder(3, 3);

                }
                else
                {
                    FindWallItemToSetVisbile(3, 0);
                    SetCylinderVisibleState(2, 2);
                    SetManyHouseCylinder(2, 3);

                }

             
                
            }
            else
            {
                // With z ≤ 0 here, walls 0 and 2 hide along with their items, cylinder 1 and house
                // cylinders 1 and 2.
                SetGOAcive(1, true);
                SetGOAcive(2, false);
                SetGOAcive(3, true);
                SetGOAcive(0, false);

                SetCylinderVisibleState(1, 1);

                int houseId = MangeDollHouse.addressId == 3 ? 0 : 2;
                FindWallItemToSetVisbile(0, 2);

                SetManyHouseCylinder(1, 2);
            }

        }

        // 角色朝向正后
        else if (dot <= 0 && angle > 135)
        {
            // Facing the back, walls 1 and 3 hide first and the sub-branches then adjust that.
            SetGOAcive(0, true);
            SetGOAcive(1, false);
            SetGOAcive(2, true);
            SetGOAcive(3, false);

            // Between 170° and 180° wall 3 is shown again, so only wall 1 and its items hide and
            // all cylinders show; exactly 180° falls through to the z tests.
            bool faceFone = angle > 170 && angle < 180 ? true : false;
            if (faceFone)
            {
                SetGOAcive(3, true);
                FindWallItemToSetVisbile(1);

                SetCylinderVisibleState(-1, -1);
                SetManyHouseCylinder(0, 0);
            }
            else if (z < 0)
            {
                // With z < 0, wall 3 comes back and wall 2 hides, together with the items on walls
                // 1 and 2 and cylinder 0.
                SetGOAcive(3, true);
                SetGOAcive(2, false);
                FindWallItemToSetVisbile(1, 2);

                SetCylinderVisibleState(0, 0);

                SetManyHouseCylinder(0, 1);
            }
            else
            {
                // With z ≥ 0, walls 1 and 3 stay hidden with their items, and cylinder 3 hides.
                FindWallItemToSetVisbile(1, 3);

                SetCylinderVisibleState(3, 3);
                SetManyHouseCylinder(0, 3);
            }

        }
        // 角色朝向右侧
        else if (dot <= 0 && angle <= 135)
        {
            // With z > 0, walls 1 and 3 hide together with their items, cylinder 3 and house
            // cylinders 0 and 3.
            if (z > 0)
            {
                SetGOAcive(0, true);
                SetGOAcive(2, true);
                SetGOAcive(3, false);
                SetGOAcive(1, false);

                SetCylinderVisibleState(3, 3);

                FindWallItemToSetVisbile(1, 3);

                SetManyHouseCylinder(0, 3);

            }
            else // 显示1 3
            {

                SetGOAcive(0, true);
                SetGOAcive(1, true);
                SetGOAcive(2, false);
                SetGOAcive(3, true);


                // Between 90° and 100° wall 1 stays visible and only wall 2 and its items hide;
                // otherwise wall 1 hides too, along with the items on walls 2 and 1 and cylinder
                // 0.
                bool faceRight = angle > 90 && angle < 100 ? true : false;
                if (!faceRight)
                {
                    SetGOAcive(1, false);
                    FindWallItemToSetVisbile(2, 1);

                    SetCylinderVisibleState(0, 0);

                    SetManyHouseCylinder(0, 1);
                }
                else
                {
                    FindWallItemToSetVisbile(2);

                    SetCylinderVisibleState(-1, -1);
                    SetManyHouseCylinder(1, 1);
                }

            }


        }

    }

    /// <summary>
    /// Shows every cylinder except those at index1 and index2; passing -1 shows them all, and the
    /// same index twice hides just one.
    /// </summary>
    public void SetCylinderVisibleState(int index1, int index2)
    {
        bool state = true;
        for (int i = 0; i < cylinder.Count; i++)
        {
            state = index1 == i || index2 == i ? false : true;
            cylinder[i].SetActive(state);

        }
    }

    /// <summary>
    /// Same rule as SetCylinderVisibleState, applied to cylinderMHouse.
    /// </summary>
    public void SetManyHouseCylinder(int index1, int index2)
    {

        bool state = true;
        for (int i = 0; i < cylinderMHouse.Count; i++)
        {
            state = index1 == i || index2 == i ? false : true;
            cylinderMHouse[i].SetActive(state);
        }
    }

    /// <summary>
    /// SetActive is only called on a change, because HideWall calls this every frame. HideWall uses
    /// indices 0 to 3, so wallList needs at least four entries.
    /// </summary>
    public void SetGOAcive(int index, bool state)
    {
        if (wallList[index].active != state)
        {
            wallList[index].SetActive(state);
        }
    }

    public void SetGameObjetListState(List<GameObject> list, bool state)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetActive(state);
        }
    }

    /// <summary>
    /// Does nothing when nothing is selected. Otherwise the item is uninitialised and its outline
    /// lines are removed before the reference is dropped, and then the view's control is detached.
    /// </summary>
    public void UnSelect()
    {
        if (currSelect != null)
        {
            currSelect.UnInit();
            currSelect.DeleteFourLine();
            currSelect = null;

            DollHouseView.DelletedControlFromItem();
        }
    }

    /// <summary>
    /// Same gating as IsMoveItemOrHouseInvokeMethod; hitPos is read when this runs, not when the
    /// click happened.
    /// </summary>
    public void StartCallMoveToPosMethod()
    {
        if (DollHouseView.isMoveHouse != DollHouseView.MoveType.MoveHouse)
        {
            if (Input.touchCount > 1) { return; }   // MoveItem
            MoveToNewPos(hitPos);
        }
    }

    public void MoveToNewPos(Vector3 pos)
    {
        if (currSelect != null)
        {
            currSelect.MoveToNewPos(pos);
        }
    }

    /// <summary>
    /// Maps a world point into the UI camera's world space by way of screen space, and sets z to 0
    /// so the result lies on the UI plane.
    /// </summary>
    public Vector3 S2WUI(Vector3 pos)
    {
        pos = Camera.main.WorldToScreenPoint(pos);
        pos = uiCamera.ScreenToWorldPoint(pos);
        pos.z = 0;
        return pos;
    }

    public static Vector3 S2W()
    {
        Vector3 v3 = Input.mousePosition;
        // A depth of 1 places the point one unit in front of the main camera.
        v3.z = 1f;
        v3 = Camera.main.ScreenToWorldPoint(v3);
        return v3;
    }
    /// <summary>
    /// Kept as a field so OnDrawGizmos can draw the last click ray in the editor.
    /// </summary>
    Ray ray;
    Vector3 mouseDownPos;
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(ray);
    }

    /// <summary>
    /// Builds one save record for each item whose GetHouseItem returns one. slotPose is made to
    /// refer to the same list as slotInfo, so a change through one shows in the other.
    /// </summary>
    public List<DollHouseItem> GetHouseData()
    {
        List<DollHouseItem> reList = new List<DollHouseItem>();


        foreach (var item in itemList)
        {
            DollHouseItem saveItem = item.GetHouseItem();
            if (saveItem != null)
            {
                reList.Add(saveItem);
                if (saveItem.slotInfo == null)
                {
                    saveItem.slotInfo = new List<int>();
                }
                saveItem.slotPose = saveItem.slotInfo;
            }
        }

        // This overload has an empty body, so unlike GetSingleRoomData no wall or floor records
        // are appended here.
        SaveWallPaperOrFloorData(reList);

        return reList;
    }

    // 按房间保存数据
    public void ClassfiySingleRoomData(List<HouseDecorateInfo> saveHouseList)
    {
        // Room keys depend on addressId: 1 gives room 1 only, 2 gives rooms 1 to 3, and 3 gives
        // rooms 1 to 4. The grid must return one of these rooms for every item, or the dictionary
        // lookup below throws.
        Dictionary<int, List<DollObjectItem>> splitClassDit = new Dictionary<int, List<DollObjectItem>>();
        splitClassDit.Add(1, new List<DollObjectItem>());// 一定存在
        if (MangeDollHouse.addressId > 1)
        {
            splitClassDit.Add(2, new List<DollObjectItem>());
            splitClassDit.Add(3, new List<DollObjectItem>());
            if (MangeDollHouse.addressId == 3)
            {
                splitClassDit.Add(4, new List<DollObjectItem>());
            }

        }

        // 按施工区域分类list
        foreach (var item in itemList)
        {
            if (item == null) continue;
            Vector3 v3;
            int roomId = grid.GetRoomNumByPos(item.transform.position, out v3);
            // The room is written back onto the item as well as being used for grouping.
            item.roomId = roomId;
            splitClassDit[roomId].Add(item);
        }

        // 单独保存一个房间的数据
        for (int i = 1; i <= splitClassDit.Count; i++)
        {

            // Keys run from 1 without gaps, so counting up to Count visits each room once. Every
            // room gets a record, even one with no items, because its wall and floor texture
            // entries are still added. For example addressId 2 appends three entries, with houseId
            // 1, 2 and 3.
            if (splitClassDit.ContainsKey(i))
            {
                List<DollHouseItem> singleHouseList = GetSingleRoomData(splitClassDit[i], i);

                HouseDecorateInfo singleHouse = new HouseDecorateInfo();
                singleHouse.houseId = i; // 1,2,3,4   2,3,4 , 3,4
                singleHouse.addressId = MangeDollHouse.addressId;
                singleHouse.items = singleHouseList;
                saveHouseList.Add(singleHouse);
            }

        }
    }

    /// <summary>
    /// Builds records the same way as GetHouseData, then appends the room's wall and floor entries.
    /// </summary>
    public List<DollHouseItem> GetSingleRoomData(List<DollObjectItem> singleItemList, int roomId)
    {

        List<DollHouseItem> reList = new List<DollHouseItem>();


        foreach (var item in singleItemList)
        {
            DollHouseItem saveItem = item.GetHouseItem();
            if (saveItem != null)
            {
                reList.Add(saveItem);
                if (saveItem.slotInfo == null)
                {
                    saveItem.slotInfo = new List<int>();
                }
                saveItem.slotPose = saveItem.slotInfo;
            }
        }

        SaveWallPaperOrFloorData(reList, roomId);

        return reList;
    }

    private void SaveWallPaperOrFloorData(List<DollHouseItem> reList, int roomId)
    {

        // RoomWallAFloorTex is indexed by room id, with the wall texture id at [0] and the floor
        // id at [1]; the wall entry is appended first.
        int wallId = MangeDollHouse.Instance.RoomWallAFloorTex[roomId][0];
        CreateWallOrFloorItemData(reList, wallId);

        int floorId = MangeDollHouse.Instance.RoomWallAFloorTex[roomId][1];
        CreateWallOrFloorItemData(reList, floorId);
    }

    /// <summary>
    /// A texture entry carries only its id, plus the addressId in z; position and direction keep
    /// their defaults.
    /// </summary>
    void CreateWallOrFloorItemData(List<DollHouseItem> reList, int itemId)
    {
        DollHouseItem tmpSaveItem = new DollHouseItem();
        tmpSaveItem.itemId = itemId;
        tmpSaveItem.z = MangeDollHouse.addressId;
        reList.Add(tmpSaveItem);

        if (tmpSaveItem.slotInfo == null)
        {
            tmpSaveItem.slotInfo = new List<int>();
        }
        tmpSaveItem.slotPose = tmpSaveItem.slotInfo;
    }

    private void SaveWallPaperOrFloorData(List<DollHouseItem> reList)
    {
    }

    /// <summary>
    /// Like CreateWallOrFloorItemData, but with z fixed at 1.
    /// </summary>
    private void CreateTmpSaveHouseItem(List<DollHouseItem> reList, int id)
    {
        DollHouseItem tmpSaveItem = new DollHouseItem();
        tmpSaveItem.itemId = id;
        tmpSaveItem.z = 1;
        reList.Add(tmpSaveItem);

        if (tmpSaveItem.slotInfo == null)
        {
            tmpSaveItem.slotInfo = new List<int>();
        }
        tmpSaveItem.slotPose = tmpSaveItem.slotInfo;
    }

    DollHouseItem org_item;
    /// <summary>
    /// GetPosition returns null when the model or config is missing, and it resets z to 1, so z is
    /// copied back from the source. Walls and carpets have their own builders; every other category
    /// becomes a fitment.
    /// </summary>
    DollObjectItem ToDollObjectItem(DollHouseItem item, HouseItem houseItem)
    {
        org_item = item;
        DollHouseItem newItem = GetPosition(item);
        if (newItem == null) return null;
        newItem.z = item.z;
        if (houseItem.category == (int)EditItemCategory.Wall)
        {
            return AddWall(newItem, houseItem);
        }
        else if (houseItem.category == (int)EditItemCategory.Carpet)
        {
            return AddCarpet(newItem, houseItem);
        }
        return AddFitment(newItem, houseItem);
    }

    /// <summary>
    /// Entry point for rebuilding one saved record. Unknown ids and the RoleType WALLPAPER or
    /// CARPET categories produce nothing. Built items that are not flagged wrong and carry no child
    /// flag join itemList after 0.3 s. AddFitment always sets hasChild, so fitments are added by
    /// WaitAddChild instead and never twice.
    /// </summary>
    public void InitItem(DollHouseItem item)
    {
        HouseItem houseItem = XmlSysConfig.houseItem.Find(a => a.id == item.itemId);
        if (houseItem == null) return;
        if (houseItem.category == (int)RoleType.WALLPAPER || houseItem.category == (int)RoleType.CARPET) return;

        DollObjectItem doi = ToDollObjectItem(item, houseItem);
        if (doi != null && !doi.isWrong && !doi.hasChild)
        {
            StartCoroutine(WaitFix(doi));
        }
    }
    #endregion

    /// <summary>
    /// Swaps 1 and 2, maps 4 to 3, and maps every other value, including 3 and 0, to 4. GetPosition
    /// applies this only to category 5 items.
    /// </summary>
    public int RealDirection(int i)
    {
        if (i == 1) return 2;
        else if (i == 2) return 1;
        else if (i == 4) return 3;
        else return 4;
    }

    #region 粉点几何
    /// <summary>
    /// Turns a saved record into grid coordinates for its anchor cell. A temporary copy of the
    /// model is rotated to the saved direction. The Point000 marker gives the anchor, and the
    /// markers with the largest local x and the smallest local z give a corner. The world offset
    /// from anchor to corner, counted in cells of 0.3, is added to x and y.
    /// </summary>
    private DollHouseItem GetPosition(DollHouseItem item)
    {
        GameObject go = LoadFitment(item.itemId);
        if (go == null) return null;
        GameObject goc = Instantiate(go) as GameObject;


        HouseItem hm = XmlSysConfig.houseItem.Where(a => a.id == item.itemId).FirstOrDefault();
        if (hm == null) return null;
        int _dirInt = item.direction;

        if (hm.category == 5)
        {
            _dirInt = RealDirection(item.direction);
        }

        DollObjectItem.GetDirToQuat((GridDir)(Enum.ToObject(typeof(GridDir), _dirInt)), ref goc);


        Vector3 v3 = Vector3.zero;
        // Starting at 0.0001 means only markers past that value replace the start. With no
        // Point000 marker the anchor stays at the world origin.
        Vector3 maxX_v3 = Vector3.one * 0.0001f;
        Vector3 minZ_v3 = Vector3.one * 0.0001f;
        foreach (Transform t in goc.transform)
        {
            if (!t.name.StartsWith("Point")) continue;

            v3 = t.name == "Point000" ? t.position : v3;

            maxX_v3 = t.localPosition.x > maxX_v3.x ? t.localPosition : maxX_v3;

            minZ_v3 = t.localPosition.z < minZ_v3.z ? t.localPosition : minZ_v3;
        }

        Vector3 lt_v3 = Vector3.zero;
        lt_v3.x = maxX_v3.x;
        lt_v3.y = maxX_v3.y;
        lt_v3.z = minZ_v3.z;

        lt_v3 = goc.transform.TransformPoint(lt_v3);

        // For ids under 900, LoadFitment built a new character object just for this call, so that
        // object is destroyed too; other ids return the cached prefab, which must stay for later
        // loads.
        Destroy(goc);

        // 大于900不删除原来的情况
        if (item.itemId < 900)
        {
            Destroy(go);
        }

        float subx2 = lt_v3.x - v3.x;
        float subz2 = lt_v3.z - v3.z;


        DollHouseItem saveItem = new DollHouseItem();
        saveItem.x = item.x;
        saveItem.y = item.y;
        saveItem.z = 1;
        // Slot lists are copied so later edits do not reach the source record.
        saveItem.slotInfo = new List<int>(item.slotInfo);
        saveItem.slotPose = new List<int>(item.slotPose);
        saveItem.direction = _dirInt;
        saveItem.itemId = item.itemId;
        saveItem.num = item.num;
        saveItem.pose = item.pose;
        // Offsets are rounded to one decimal and divided by the 0.3 cell size. Convert.ToInt32
        // rounds to the nearest integer, so 0.6 / 0.3 = 1.9999… still gives 2. For example,
        // offsets of 0.62 and -0.3 give x + 2 and, for a non-wall item, y + 1.
        int value_x = Convert.ToInt32(Math.Round(subx2, 1, MidpointRounding.AwayFromZero) / 0.3);
        int value_z = Convert.ToInt32(Math.Round(subz2, 1, MidpointRounding.AwayFromZero) / 0.3);
        // Wall items add the z offset to y; every other item subtracts it.
        if (hm.category == 5)
        {
            saveItem.x += value_x;
            saveItem.y += value_z;
        }
        else
        {
            saveItem.x += value_x;
            saveItem.y -= value_z;
        }



        return saveItem;
    }
    #endregion

    // 切换roomId
    private void GetGridByRoomId(DollHouseItem item)
    {
        // item.z names the room, 1 to 4. The cell with the same x and y in that room's sub-grid is
        // found and taken to world space through that room's grid, and x and y are then replaced
        // by the matching cell of the floor's main grid. If no cell matches, if z is outside 1 to
        // 4, or if the world point is exactly zero, x and y stay unchanged.
        KeyValuePair<Vector3, DollSubGrid> kvBase;
        Vector3 v3_1 = Vector3.zero;
        Vector3 v3Key = Vector3.zero;
        switch (item.z)
        {
            case 1:
                kvBase = grid.Romm1GridList.Where(a => a.Value.x == item.x && a.Value.y == item.y).FirstOrDefault();
                if (kvBase.Value != null)
                {
                    v3Key = kvBase.Key;
                    v3_1 = grid.Romm1Grid.transform.TransformPoint(kvBase.Key);
                }
                break;
            case 2:
                kvBase = grid.Romm2GridList.Where(a => a.Value.x == item.x && a.Value.y == item.y).FirstOrDefault();
                if (kvBase.Value != null)
                {
                    v3Key = kvBase.Key;
                    v3_1 = grid.Romm2Grid.transform.TransformPoint(kvBase.Key);
                }
                break;

            case 3:
                kvBase = grid.Romm3GridList.Where(a => a.Value.x == item.x && a.Value.y == item.y).FirstOrDefault();
                if (kvBase.Value != null)
                {
                    v3Key = kvBase.Key;
                    v3_1 = grid.Romm3Grid.transform.TransformPoint(kvBase.Key);
                }
                break;
            case 4:
                kvBase = grid.Romm4GridList.Where(a => a.Value.x == item.x && a.Value.y == item.y).FirstOrDefault();
                if (kvBase.Value != null)
                {
                    v3Key = kvBase.Key;
                    v3_1 = grid.Romm4Grid.transform.TransformPoint(kvBase.Key);
                }
                break;
            default:
                break;
        }

        if (v3_1 != Vector3.zero)
        {
            bool ret = grid.GetGridPos(v3_1, out v3Key);
            DollSubGrid grids = grid.gridList[v3Key];
            item.x = grids.x;
            item.y = grids.y;
        }
    }

    #region CreateDoi

    /// <summary>
    /// Places a saved fitment on the main-grid cell that matches its converted coordinates and
    /// returns it, or returns null when no cell or no model is found.
    /// </summary>
    private DollObjectItem AddFitment(DollHouseItem item, HouseItem hosItem)
    {
        
        GetGridByRoomId(item);
        KeyValuePair<Vector3, DollSubGrid> kvBase = grid.gridList.Where(a => a.Value.x == item.x && a.Value.y == item.y).FirstOrDefault();

        if (kvBase.Value != null)
        {
            int fashionId = item.itemId > 900 ? Convert.ToInt32(hosItem.modelId) : item.itemId;

            GameObject go = LoadFitment(item.itemId);
            if (go != null)
            {
                // LoadFitment already returns a new object for characters (ids under 900); other
                // ids get a copy of the cached prefab.
                GameObject goc = item.itemId < 900 ? go : Instantiate(go) as GameObject;
                goc.name = item.itemId.ToString();
                Vector3 pos = grid.transform.TransformPoint(kvBase.Key);
                pos.y = grid.transform.position.y;
                goc.transform.position = pos;

                FitmentItem doi = goc.AddComponent<FitmentItem>();
                doi.belongFloor = this;
                doi.itemData = item;
                doi.transform.rotation = doi.DirToQuat((GridDir)(Enum.ToObject(typeof(GridDir), item.direction)));
                Global.SetFurnitureTexture(doi.gameObject, hosItem.id);

                // Characters lose any x tilt, count as placed, are scaled the same way as in
                // AddRoleToSoFa, and start a random pose animation.
                if (item.itemId < 900)
                {
                    Quaternion q = doi.transform.rotation;
                    var v3 = q.eulerAngles;
                    v3.x = 0;
                    q.eulerAngles = v3;
                    doi.transform.rotation = q;
                    doi.isPlace = true;

                    Transform new_go = goc.transform.FindChild(goc.name);
                    new_go.localScale = Vector3.one * 3;
                    goc.transform.localScale = Vector3.one * 1.467028f;


                    // The animated child is found by the name LoadFitment gave it, which is the id
                    // as a string.
                    Animator animator = goc.transform.FindChild(item.itemId + (string.Empty)).GetComponent<Animator>();
                    animator.enabled = true;
                    string pos_name = DollHouseView.GetLoliRandomPos(true);
                    animator.CrossFade(pos_name, 0.5f);

                }
                HouseItem hint = XmlSysConfig.houseItem.Where(a => a.id == item.itemId).FirstOrDefault();
                if (hint != null)
                {
                    // nameIndex gets one zero for each config slot; the AddChild helpers later
                    // store child hashes at these positions.
                    for (int i = 0; i < hint.slot; i++)
                    {
                        doi.nameIndex.Add(0);
                    }

                    // Categories 1 and 2 are not isPlace, and an item with any slots is isPlaced.
                    doi.isPlace = hint.category == 1 || hint.category == 2 ? false : true;
                    doi.category = hint.category;

                    doi.isPlaced = hint.slot > 0 ? true : false;

                }

                // Calling Init, then UnInit and DeleteFourLine, leaves the item set up but not
                // shown as selected. hasChild is set before the coroutine so that InitItem does
                // not add the item a second time.
                doi.Init(true);
                doi.UnInit();
                doi.hasChild = true;
                StartCoroutine(WaitAddChild(kvBase, doi, item));

                doi.DeleteFourLine();

                return doi;
            }
        }
        return null;
    }

    /// <summary>
    /// The part before the yield runs at once inside StartCoroutine, so the parent joins itemList
    /// immediately unless flagged wrong; the children are built 0.4 s later.
    /// </summary>
    IEnumerator WaitAddChild(KeyValuePair<Vector3, DollSubGrid> vd, FitmentItem doi, DollHouseItem item)
    {
        if (!doi.isWrong)
        {
            itemList.Add(doi);
        }

        yield return new WaitForSeconds(0.4f);
        AddChild(vd, doi, item);
    }

    /// <summary>
    /// Works like AddFitment, but the carpet is parented to this floor, keeps the cell's own height
    /// and is registered in carpetList; only carpets not flagged wrong mark their cells in the
    /// grid.
    /// </summary>
    private DollObjectItem AddCarpet(DollHouseItem item, HouseItem hosItem)
    {
        GetGridByRoomId(item);

        // Every model except "9050" is shifted one cell down in x before the cell lookup.
        if (!hosItem.modelId.Equals("9050"))
        {
            item.x--;
        }

        KeyValuePair<Vector3, DollSubGrid> kvBase = grid.gridList.Where(a => a.Value.x == item.x && a.Value.y == item.y).FirstOrDefault();

        if (kvBase.Value != null)
        {
            int fashionId = item.itemId > 900 ? Convert.ToInt32(hosItem.modelId) : item.itemId;
            GameObject go = LoadFitment(item.itemId);
            if (go != null)
            {
                GameObject goc = Instantiate(go) as GameObject;
                goc.transform.parent = transform;
                goc.name = item.itemId.ToString();
                Vector3 pos = grid.transform.TransformPoint(kvBase.Key);

                goc.transform.position = pos;


                CarpetItem doi = goc.AddComponent<CarpetItem>();
                Global.SetFurnitureTexture(doi.gameObject, hosItem.id);
                doi.belongFloor = this;
                doi.itemData = item;
                doi.transform.rotation = doi.DirToQuat((GridDir)(Enum.ToObject(typeof(GridDir), item.direction)));
                // yPos records the carpet's local height after placement.
                doi.yPos = doi.transform.localPosition.y;

                doi.Init(true);
                doi.UnInit();

                doi.DeleteFourLine();
                // 保存地毯
                carpetList.Add(doi);

                if (!doi.isWrong)
                {
                    grid.SetCarptetValue(doi, 1);
                }



                return doi;
            }

        }
        return null;
    }

    /// <summary>
    /// Builds one child item for every non-zero id in the parent's slotInfo, parents it to the
    /// parent item, and adds it to both the parent's fiList and itemList. index counts only
    /// non-zero entries, so for slots [0, 12] the child 12 uses index 0 for slotPosList, nameIndex
    /// and pointsInfo.
    /// </summary>
    private void AddChild(KeyValuePair<Vector3, DollSubGrid> vd, FitmentItem doi, DollHouseItem item)
    {
        if (item.slotInfo != null && item.slotInfo.Count > 0)
        {
            int index = 0;
            foreach (var itemId1 in item.slotInfo)
            {
                int id1 = itemId1;
                if (id1 == 0)
                {
                    continue;
                }
                doi.hasChild = true;
                GameObject go1 = LoadFitment(id1);
                GameObject goc1 = item.itemId < 900 ? go1 : Instantiate(go1) as GameObject;
                goc1.name = string.Empty + id1;
                goc1.transform.position = vd.Key;
                FitmentItem doc = goc1.AddComponent<FitmentItem>();
                doc.transform.parent = doi.transform;
                doc.fiParent = doi;
                doc.belongFloor = this;
                if (doi.fiList == null)
                {
                    doi.fiList = new List<FitmentItem>();
                }
                doi.fiList.Add(doc);
                // 人物
                itemList.Add(doc);
                // Characters are posed on the parent, while children of the table category are
                // placed as desk items.
                if (id1 < 900)
                {
                    Destroy(go1);
                    doc.isPlace = true;

                    AddRoleToSoFa(doi, id1, goc1, item.itemId, index);

                }
                if (DollHouseView.GetItemCategoryById(id1) == (int)RoleType.TABLE)
                {
                    doc.isPlace = true;
                    AddBonsaiToDesk(doi, goc1, item, index);
                }

                // A child without its own record gets one built from its slot position, truncated
                // to integers, with z set to 1.
                if (doc.itemData == null)
                {
                    doc.itemData = new DollHouseItem();
                    doc.itemData.itemId = id1;

                    doc.itemData.slotInfo = new List<int>();
                    Vector3 v3 = doi.slotPosList[index].localPosition;
                    doc.itemData.x = (int)v3.x;
                    doc.itemData.y = (int)v3.y;
                    doc.itemData.z = 1;
                }
                doc.FindAllPoint();

                index++;

                HouseItem hInfo = XmlSysConfig.houseItem.Where(a => a.id == id1).FirstOrDefault();

                if (hInfo != null)
                {
                    // Textures are applied only to children with ids above 900.
                    doc.category = hInfo.category;

                    if (id1 > 900)
                    {
                        Global.SetFurnitureTexture(goc1, hInfo.id);
                    }

                }

            }
        }
    }

    /// <summary>
    /// Runs only when the parent has config. The child's hash is stored in the parent's nameIndex
    /// at index, and the child sits at that slot's local position with its height fixed at 0.628,
    /// in the parent's space because AddChild parented it first.
    /// </summary>
    private void AddBonsaiToDesk(FitmentItem doi, GameObject goc1, DollHouseItem item, int index)
    {
        Vector3 bonsaiOffset = new Vector3(0.0006f, 0.0077f, -0.0005f);

        HouseItem hInfo = XmlSysConfig.houseItem.Where(a => a.id == item.itemId).FirstOrDefault();
        if (hInfo != null)
        {
            doi.nameIndex[index] = goc1.GetHashCode();
            Vector3 v3 = doi.slotPosList[index].localPosition;
            v3.y = 0.628f;
            goc1.transform.localPosition = v3;
        }
    }

    /// <summary>
    /// Turns the character toward the parent's lookPoint child on the horizontal plane and starts a
    /// random pose, or "liePose1" when GetTypeResult matches the parent. It then moves the
    /// character to the index-th entry of the parent's pointsInfo. For example, pointsInfo
    /// "0,0.5,0;0.3,0.5,0" with index 1 gives the local position (0.3, 0.5, 0). Here i is the child
    /// id and id is the parent id.
    /// </summary>
    private static void AddRoleToSoFa(FitmentItem doi, int i, GameObject goc1, int id, int index)
    {
        GameObject go = doi.transform.FindChild("lookPoint").gameObject;
        Vector3 v3 = go.transform.position - doi.transform.position;
        v3.y = 0;
        Quaternion lkDir = Quaternion.identity;
        lkDir.SetLookRotation(v3);
        goc1.transform.rotation = lkDir;
        Transform new_go = goc1.transform.FindChild(string.Empty + i);
        if (new_go != null)
        {
            doi.nameIndex[index] = goc1.GetHashCode();
            Animator animator = new_go.GetComponent<Animator>();
            string pos_name = DollHouseView.GetLoliRandomPos(false);

            pos_name = doi.GetTypeResult(id, "床") ? "liePose1" : pos_name;

            animator.CrossFade(pos_name, 0.5f);
        }

        HouseItem _hosItem = Global.GetHouseItem(id);
        string[] points = _hosItem.pointsInfo.Split(';');
        goc1.transform.localPosition = StringToVector3(points[index]);

        Transform new_go1 = goc1.transform.FindChild(goc1.name);
        // The inner model is scaled by 3 and the root by 1.467028, the same sizes AddFitment gives
        // a character placed on its own.
        new_go1.localScale = Vector3.one * 3;
        goc1.transform.localScale = Vector3.one * 1.467028f;
    }

    /// <summary>
    /// An empty string gives zero. Otherwise there must be at least three comma-separated parts, or
    /// indexing throws, and float.Parse always uses a dot as the decimal separator.
    /// </summary>
    public static Vector3 StringToVector3(string str)
    {
        Vector3 result;
        result = new Vector3();
        string[] str1 = str.Split(',');
        if (str.Equals(string.Empty) || str.Length == 0)
        {
            return Vector3.zero;
        }

        result.x = float.Parse(str1[0], CultureInfo.InvariantCulture);
        result.y = float.Parse(str1[1], CultureInfo.InvariantCulture);
        result.z = float.Parse(str1[2], CultureInfo.InvariantCulture);
        return result;
    }

    // 加载家具模型
    GameObject LoadFitment(int id)
    {
        // Returns null when the id has no config. Ids under 900 are characters: each call builds a
        // new object, a fashion model wrapped in the role parent prefab, named by its id, with
        // weapon children hidden. Other ids come from the ResInstance cache keyed by modelId,
        // loading "DollHouse/Model/" plus modelId on a miss. The cached object is deactivated, and
        // callers work with copies of it.
        HouseItem item = XmlSysConfig.houseItem.Find(a => a.id == id);
        if (item == null)
            return null;
        string modelId = item.modelId;
        string path1 = "DollHouse/Model/" + modelId;

        //人物
        if (id < 900)
        {
            Vector3 v3 = new Vector3(-0.1f, 0.02f, 0.097f);
            GameObject mobj = GetFashionModel(id);
            GameObject go = Instantiate(mobj) as GameObject;
            GameObject go01 = Instantiate(GameTool.LoadResCaching("UIPrefab/DollHouse/RoleModle_Parent")) as GameObject;
            go.transform.localPosition = v3;
            go.transform.name = id.ToString();
            go.transform.parent = go01.transform;
            if (go != null)
            {
                Transform[] transformS = go.transform.GetComponentsInChildren<Transform>();
                foreach (Transform child in transformS)
                {
                    if (child.name.StartsWith("weapon") || child.name.StartsWith("wuqi"))
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
            return go01;
        }
        GameObject resObj = null;
        if (id < 900)
        {
            resObj = ResInstance.instance.cacheResMyRole["M" + id];
        }
        else
        {
            if (ResInstance.instance._dollHouse.ContainsKey(modelId.ToString()))
            {
                resObj = ResInstance.instance._dollHouse[modelId.ToString()];
            }

            if (resObj == null)
            {
                resObj = GameTool.LoadPrefabByPath(path1);
                ResInstance.instance._dollHouse[modelId.ToString()] = resObj;
            }

            if (resObj != null)
                resObj.SetActive(false);
        }

        if (resObj == null)
        {
            Debug.LogError("modelId  is null " + modelId);
        }

        return resObj;
    }


    /// <summary>
    /// In the player's own house the default fashion model is used. In another player's house, the
    /// role's suit from that player's garment list picks the model, falling back to the default
    /// when the role has no entry.
    /// </summary>
    public static GameObject GetFashionModel(int roleId)
    {
        if (MainDollHouseView.Instance.GetController().isMyself)
        {
            return Fashion.GetFashionModel(roleId);
        }
        else
        {
            PlayerRoleGarment config = (MainDollHouseView.Instance.GetController().playerRoleGarment.Where(a => a.roleId == roleId).FirstOrDefault());
            if (config == null) return Fashion.GetFashionModel(roleId);
            string name = Fashion.GetGarmentModleName(new RoleGarmentConf { roleId = roleId, suit = config.suit });
            return GameTool.LoadResCaching("GamePrefab/CharactorModel/" + name);
        }
    }
    // 加载墙体
    private DollObjectItem AddWall(DollHouseItem item, HouseItem hosItem)
    {

        // Builds a wall item on the converted cell, like AddFitment. When AutoRotate finds no
        // direction and a direction was saved, the yaw comes from GetDir of the saved direction;
        // for an original direction of 1 or 2, org_item's value is used instead of the one
        // RealDirection changed. For example, a saved 1 becomes 2 and GetDir gives 2, but
        // org_item's 1 maps to 3, which is used. An angle of -1 leaves the rotation alone.
        GetGridByRoomId(item);
        KeyValuePair<Vector3, DollSubGrid> kvBase = grid.gridList.Where(a => a.Value != null && a.Value.x == item.x && a.Value.y == item.y).FirstOrDefault();

        if (kvBase.Value != null)
        {
            int fashionId = item.itemId > 900 ? Convert.ToInt32(hosItem.modelId) : item.itemId;

            GameObject go = LoadFitment(item.itemId);
            if (go != null)
            {
                GameObject goc = Instantiate(go) as GameObject;
                goc.name = item.itemId.ToString();
                Vector3 pos = grid.transform.TransformPoint(kvBase.Key);
                pos.y = grid.transform.position.y;
                goc.transform.position = pos;

                DollObjectItem doi = goc.AddComponent<WallItem>();
                Global.SetFurnitureTexture(doi.gameObject, hosItem.id);
                doi.itemData = item;
                doi.belongFloor = this;
                GridDir autoDir = doi.GetComponent<WallItem>().AutoRotate();
                doi.Init(true);
                doi.UnInit();
                doi.DeleteFourLine();
                if (autoDir == GridDir.NONE)
                {
                    if (item.direction > 0)
                    {
                        GridDir direction = grid.AutoChangeDir(doi.GetComponent<WallItem>());
                        int angle = doi.GetComponent<WallItem>().GetAngelByDir(GetDir(item.direction));
                        if (org_item.direction == 1 || org_item.direction == 2)
                        {
                            angle = doi.GetComponent<WallItem>().GetAngelByDir(GetDir(org_item.direction));
                        }
                        if (angle != -1)
                        {
                            Vector3 angelToEul = Quaternion.ToEulerAngles(doi.transform.rotation);
                            float s = angelToEul.z;
                            doi.transform.rotation = Quaternion.Euler(new Vector3(0, angle, angelToEul.z));
                        }
                    }
                }
                return doi;
            }
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Adds the item to itemList after 0.3 s.
    /// </summary>
    IEnumerator WaitFix(DollObjectItem doi)
    {
        yield return new WaitForSeconds(0.3f);
        itemList.Add(doi);
    }

    /// <summary>
    /// Maps 1 to 3, 2 to 2, 3 to 4 and 4 to 1; any other value gives 0.
    /// </summary>
    int GetDir(int dir)
    {
        switch (dir)
        {
            case 1: return 3;
            case 2: return 2;
            case 3: return 4;
            case 4: return 1;
        }
        return 0;
    }

    [Header("房间设施列表")]
    public List<GameObject> Room1WallList;
    public List<GameObject> Room2WallList;
    public List<GameObject> Room3WallList;
    public List<GameObject> Room4WallList;
    public List<GameObject> RoomFloorsList;

    /// <summary>
    /// HideWall toggles wallList entries 0 to 3 through SetGOAcive; cylinder is toggled by
    /// SetCylinderVisibleState, and cylinderMHouse by SetManyHouseCylinder.
    /// </summary>
    [Header("特有项 墙体列表")]
    public List<GameObject> wallList;
    public List<GameObject> hideObject;
    public List<GameObject> cylinder;
    public List<GameObject> cylinderMHouse;

    public int houseId;

    public int groundIndex;

    /// <summary>
    /// With addressId 1, the list for room 1's walls or for the floors is passed with textureName
    /// to the view's SetMaterialAndTexture. Otherwise the wall or floor light is switched off, and
    /// the select_wall or select_floor texture and material under MangeDollHouse.path are applied
    /// to every wall of all four rooms, or to every floor.
    /// </summary>
    public void SetWallOrFloorTexture(bool isWall, string textureName)
    {
        if (MangeDollHouse.addressId == 1)
        {
            List<GameObject> wallOrFloorList = isWall ? Room1WallList : RoomFloorsList;
            DollHouseView.Instance.SetMaterialAndTexture(wallOrFloorList, textureName, false);
        }
        else
        {
            MangeDollHouse.Instance.SetWallOrFloorLight(false);
            string name = isWall ? "select_wall" : "select_floor"; 
            string _path = MangeDollHouse.path + name;
            
            Texture texture = GameTool.LoadTexture(_path);
            Material mat = GameTool.LoadMaterial(_path);
            Renderer renderer;
            if (isWall)
            {
                foreach (var item in Room1WallList)
                {
                    renderer = item.transform.GetComponent<Renderer>();
                    renderer.material = mat;
                    renderer.material.mainTexture = texture;
                }
                foreach (var item in Room2WallList)
                {
                    renderer = item.transform.GetComponent<Renderer>();
                    renderer.material = mat;
                    renderer.material.mainTexture = texture;
                }
                foreach (var item in Room3WallList)
                {
                    renderer = item.transform.GetComponent<Renderer>();
                    renderer.material = mat;
                    renderer.material.mainTexture = texture;
                }
                foreach (var item in Room4WallList)
                {
                    renderer = item.transform.GetComponent<Renderer>();
                    renderer.material = mat;
                    renderer.material.mainTexture = texture;
                }
            }
            else
            {
                foreach (var item in RoomFloorsList)
                {
                    renderer = item.transform.GetComponent<Renderer>();
                    renderer.material = mat;
                    renderer.material.mainTexture = texture;
                }
            }
            renderer = null;
        }
    }
}
