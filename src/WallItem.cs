/*
 * Lets a player drag a decoration along the walls of a doll-house floor grid. The item snaps to
 * the nearest wall line, turns to face that wall, and colours its footprint green or red depending
 * on whether the wall cells are free. LateUpdate turns a mouse drag into a target point, which
 * reaches MoveToNewPos after a short Invoke delay. MoveToNewPos snaps through GetGridPosByPos and
 * then calls UpdateGridColor to rotate, validate and recolour the item. Init writes 0 to this
 * item's wall cells and UnInit writes 1, and UpdateGridColor treats any cell value above 0 as
 * blocked. GetHouseItem turns the final placement into save data.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class WallItem : DollObjectItem, VectorPosAdvisor
{

    /// <summary>
    /// Set by MoveToNewPos and cleared by GetGridPosByPos once it finds a cell. While it is true,
    /// the snap goes through CheckClickPosForItem; otherwise it goes through CheckWallItemIsInGrid.
    /// </summary>
    public bool isClick;
    /// <summary>
    /// Outcome of the last UpdateGridColor check. It is false when the wall rejects the item, the
    /// wall dictionary is null, or any target cell already holds an item. UnInit logs when the item
    /// is released in that state.
    /// </summary>
    bool isPutDown = false;
    /// <summary>
    /// Gates both the grab-offset capture and the drag in LateUpdate; the code shown never changes
    /// it.
    /// </summary>
    bool isMove = true;
    /// <summary>
    /// World vector from the mouse point to the pivot, captured on mouse press. Adding it on every
    /// drag frame keeps the grab point under the cursor instead of jumping the pivot there.
    /// </summary>
    Vector3 offsetPos;
    private Vector3 hitPos = Vector3.zero;//传给DelayCallMoveToNewPosMethod方法的参数
    /// <summary>
    /// Stays -1 until UpdateGridColor maps the checked wall direction through
    /// GetWalIndexByWallIndex.
    /// </summary>
    public int wallIndex = -1;
    // Use this for initialization
    void Start()
    {
        startPos = this.transform.position;
        startQuat = this.transform.rotation;
        FindAllPoint();

    }
    public override void FindAllPoint()
    {
        base.FindAllPoint();
        FindFourPointToFrame();
    }
    public override void UpdateLinePos(bool flag)
    {
        base.UpdateLinePos(flag);
    }

    /// <summary>
    /// Builds save data only when the item's minimum save point lies on the floor grid; otherwise
    /// it returns null. The DollHouseItem is created once and then reused on later calls.
    /// </summary>
    public override DollHouseItem GetHouseItem()
    {
        Vector3 gridPos;
        Vector3 pos = GetModelMinPosToSave();
        if (belongFloor.grid.GetGridPos(pos, out gridPos))
        {
            if (itemData == null)
            {
                itemData = new DollHouseItem();
                itemData.slotInfo = new List<int>();
            }
            // The item id comes from the GameObject name, so int.Parse throws if the name is not
            // an integer.
            itemData.itemId = int.Parse(this.gameObject.name);
            Vector2 vec2 = belongFloor.grid.GetGridXAndY(pos);
            itemData.x = (int)vec2.x;
            itemData.y = (int)vec2.y;
            // The z slot holds the room id, not a height.
            itemData.z = roomId;
            itemData.direction = (int)GetCurrDir();
            Debug.LogError("id " + itemData.itemId + " x " + itemData.x + " y= " + itemData.y + " dir" + itemData.direction + " floor " + belongFloor.houseId);
            return itemData;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 获取物体当前
    /// </summary>
    /// <returns></returns>
    public override GridDir GetCurrDir()
    {
        // Classifies the world yaw with a 5 degree tolerance, and any yaw outside the three bands
        // falls to FRONT. For example, 358 or 3 gives LEFT, 92 gives BEHIND, 178 gives RIGHT, and
        // 45 gives FRONT.
        GridDir dir = GridDir.NONE;
        Vector3 v = transform.rotation.eulerAngles;
        float angle = 5;
        if (v.y >= 0 - angle && v.y <= 0 + angle || v.y >= 360 - angle)
        {
            dir = GridDir.LEFT;
        }
        else if (v.y >= 90 - angle && v.y <= 90 + angle)
        {
            dir = GridDir.BEHIND;
        }
        else if (v.y >= 180 - angle && v.y <= 180 + angle)
        {
            dir = GridDir.RIGHT;
        }
        else
        {
            dir = GridDir.FRONT;
        }
        return dir;
    }
    /// <summary>
    /// 自动旋转方向 ,注意 this.transform.localEulerAngles基于父物体坐标(0-360) this.transform.eulerAngles全局坐标(-180 --180)
    /// </summary>
    public GridDir AutoRotate()
    {
        // Asks the grid which wall the item should face and applies the matching fixed yaw. The
        // angles are BEHIND -90, LEFT -180, RIGHT 0 and FRONT 90, the same ones GetWallItemGrid
        // returns; for NONE the rotation is left unchanged.
        GridDir dir = belongFloor.grid.AutoChangeDir(this);
        // Only the z component of this value is carried into the new rotation; x is forced to 0.
        Vector3 v = Quaternion.ToEulerAngles(this.transform.rotation);
        switch (dir)
        {
            case GridDir.NONE:
                break;
            case GridDir.BEHIND:
                this.transform.rotation = Quaternion.Euler(new Vector3(0, -90, v.z));
                break;
            case GridDir.LEFT:
                this.transform.rotation = Quaternion.Euler(new Vector3(0, -180, v.z));
                break;
            case GridDir.RIGHT:
                this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, v.z));
                break;
            case GridDir.FRONT:
                this.transform.rotation = Quaternion.Euler(new Vector3(0, 90, v.z));
                break;
            default:
                break;
        }
        return dir;
    }
    public int GetWalIndexByWallIndex(GridDir dir)
    {
        // Maps a wall direction to a wall index: FRONT 0, BEHIND 1, RIGHT 2, LEFT 3, and anything
        // else -1.
        switch (dir)
        {
            case GridDir.BEHIND:
                return 1;
            case GridDir.LEFT:
                return 3;
            case GridDir.RIGHT:
                return 2;
            case GridDir.FRONT:
                return 0;
            default:
                return -1;
        }
    }
    //切换场景时刷新当前的地形
    public override void UpdateGridColor()
    {
        // Re-validates the current placement after every move or Init. It rotates the item, asks
        // the grid whether the wall accepts it, snaps the footprint renderers onto grid cells,
        // then colours them and enables or disables the confirm button.
        PlayEffect(transform.position);
        GridDir dir = AutoRotate();
        int angle = System.Convert.ToInt32(this.transform.name);
        // The dir returned by AutoRotate is overwritten here by the wall direction that CheckWall
        // reports. That direction drives both wallIndex and the wall dictionary lookup below.
        bool isCanPutgDown = belongFloor.grid.CheckWall(this, out dir);
        bool isCanPalce = true;
        if (isCanPutgDown)
        {
            // The single-room test runs only when the wall accepts the item; otherwise isCanPalce
            // stays true and the wall result alone decides.
            isCanPalce = IsPalceSingleRoom();
        }
        wallIndex = GetWalIndexByWallIndex(dir);
        isPutDown = isCanPutgDown;
        // Pairs grids[i] with renderList[i] by index, so renderList must have at least as many
        // entries as grids.
        for (int i = 0; i < grids.Count; i++)
        {
            Vector3 pos = belongFloor.grid.GetGridWordPos(grids[i].transform.position);
            renderList[i].transform.position = pos;
        }
        FindFourPointToFrame();
        if (!isCanPutgDown || !isCanPalce)
        {
            foreach (Renderer renderer in renderList)
            {
                renderer.material.color = Color.red;
            }
            UpdateLinePos(false);
            DollHouseView.UpDateButtonColorAndEnable(false);
        }
        else
        {
            // Per-wall dictionary keyed by grid cell position; a null result is treated as not
            // placeable.
            Dictionary<Vector3, WallSubGrid> wallDi = belongFloor.grid.GetWallList(dir);
            if (wallDi != null)
            {
                foreach (Renderer renderer in renderList)
                {
                    Vector3 temPos;
                    // A renderer whose cell is off the grid or not on this wall is skipped and
                    // keeps its previous colour.
                    if (belongFloor.grid.GetGridPos(renderer.transform.position, out temPos) && wallDi.ContainsKey(temPos))
                    {
                        // The first occupied cell stops the loop and returns at once. Renderers
                        // already coloured green in this pass stay green, but isPutDown and the
                        // button end up false.
                        if (wallDi[temPos].wallValue > 0)   //判断墙Grid上有没有物品
                        {
                            isPutDown = false;
                            renderer.material.color = Color.red;
                            DollHouseView.UpDateButtonColorAndEnable(false);
                            UpdateLinePos(false);
                            return;
                        }
                        else
                        {
                            renderer.material.color = Color.green;
                            DollHouseView.UpDateButtonColorAndEnable(true);
                            UpdateLinePos(true);
                        }
                    }
                }
            }
            else
            {
                isPutDown = false;
                foreach (Renderer renderer in renderList)
                {
                    renderer.material.color = Color.red;
                    DollHouseView.UpDateButtonColorAndEnable(false);
                }
            }
        }

    }
    public override void UnInit()
    {
        base.UnInit();
        // isPutDown is only logged here; the wall cells are marked with 1 whether or not the
        // placement was valid.
        if (!isPutDown)
        {
            Debug.LogError("wall UnInit " + this.transform);
        }
        selected = false;
        ClearQuad();
        // Writes 1 to this item's wall cells, so while another item is being placed,
        // UpdateGridColor sees them as occupied.
        belongFloor.grid.SetWallValue(this, 1);//反还当前的网格
        // Reparents the item under the floor after releasing it.
        this.transform.parent = belongFloor.transform;
    }
    public override void Init(bool isInit = false)
    {
        base.Init(isInit);
        // Writes 0 to this item's wall cells before validation, so the item's own earlier claim
        // does not make UpdateGridColor reject it. When isInit is true this reset is skipped.
        if (!isInit)
            belongFloor.grid.SetWallValue(this, 0);     //重置网格状态
        UpdateGridColor();
    }
    public override void MoveToNewPos(Vector3 pos)//拖拽的话，触发这个方法
    {
        // Because isClick is set first, the following GetGridPosByPos call takes its
        // CheckClickPosForItem path whenever it finds a cell.
        isClick = true;
        Vector3 hitPos;
        if (GetGridPosByPos(pos, out hitPos))
        {
            this.transform.position = hitPos;
            UpdateGridColor();
            DollHouseView.UpdataControlPosition(transform.position);    //更新操作面板
        }
    }
    public override void JudegeFurnitureIsRotate()
    {

    }
    void DelayCallMoveToNewPosMethod()
    {
        // Runs from the Invoke in LateUpdate and moves to the hitPos stored there only while the
        // view reports that an item is being moved.
        if (DollHouseView.Instance.isMoveItem)
            MoveToNewPos(hitPos);
    }
    public bool GetGridPosByPos(Vector3 pos, out Vector3 outPos)
    {
        int range = 3;
        if (lastPos == pos)
        {
            outPos = Vector3.zero;
            return false;
        }
        lastPos = pos;
        List<Vector3> gridLists = new List<Vector3>();
        Vector3 vec;
        // Starting threshold: candidates 100 or more grid units away are never chosen, and if none
        // is closer the first candidate (index 0) is used.
        float temDis = 100;  //初始化一个较大的距离阀值
        if (belongFloor.grid.GetGridPos(pos, out vec))
        {
            DollSubGrid subGrid = belongFloor.grid.gridList[vec];
            Vector3 minVec = new Vector3(subGrid.x, 0, subGrid.y);          //当前Grid左下角的坐标
            int wordIndex = 0;
            // Candidates are wall lines through the hit cell's row and column. The nearest one
            // wins, with ties keeping the earlier one. For example, with hit cell x=5, y=8, c=20
            // and r=30, the distances are 4, 15, 7 and 22, so the item snaps to (1,0,8).
            GetWallBound(subGrid, out gridLists);
            int hitIndex = 0;
            foreach (Vector3 gridVec in gridLists)
            {
                wordIndex = temDis > Vector3.Distance(minVec, gridVec) ? hitIndex : wordIndex;  //找到距离最近点的坐标所在的索引
                temDis = temDis > Vector3.Distance(minVec, gridVec) ? Vector3.Distance(minVec, gridVec) : temDis;
                hitIndex++;
            }
            Vector3 gridIndex = gridLists[wordIndex];
            // Finds the sub-grid whose stored x and y match the chosen candidate. If no cell
            // matches, outPos becomes zero and the method returns false.
            KeyValuePair<Vector3, DollSubGrid> wallValue = belongFloor.grid.gridList.Where(a => a.Value.x == gridIndex.x && a.Value.y == gridIndex.z).FirstOrDefault();
            if (wallValue.Value != null)
            {
                if (isClick)
                {
                    CheckClickPosForItem(gridIndex, out outPos);
                    isClick = false;
                }
                else
                {
                    CheckWallItemIsInGrid(1, gridIndex, out outPos);
                }
                // A zero vector is the failure signal from both helpers, so a real placement at
                // the world origin would also be reported as false.
                if (outPos == Vector3.zero)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        outPos = Vector3.zero;
        return false;
    }
    void GetWallBound(DollSubGrid subGrid, out List<Vector3> gridPos)
    {
        List<Vector3> outPosList = new List<Vector3>();
        outPosList.Add(new Vector3(1, 0, subGrid.y));
        outPosList.Add(new Vector3(belongFloor.grid.c, 0, subGrid.y));
        outPosList.Add(new Vector3(subGrid.x, 0, 1));
        outPosList.Add(new Vector3(subGrid.x, 0, belongFloor.grid.r));
        // In this scene, two middle columns at c/2 and c/2+1 are always added. The middle rows at
        // r/2 and r/2+1 are added only for cells left of the middle column.
        if (MangeDollHouse.addressId == (int)SceneModel.OUTER_HOME)
        {
            int cols = belongFloor.grid.c / 2;
            int rows = belongFloor.grid.r / 2;
            outPosList.Add(new Vector3(cols, 0, subGrid.y));
            outPosList.Add(new Vector3(cols + 1, 0, subGrid.y));
            if (subGrid.x < cols)
            {
                outPosList.Add(new Vector3(subGrid.x, 0, rows));
                outPosList.Add(new Vector3(subGrid.x, 0, rows + 1));
            }
        }
        // In this scene, fixed interior columns are added for certain y ranges, and rows 25 and 26
        // are always added.
        if (MangeDollHouse.addressId == (int)SceneModel.TOWNHOUSE)
        {
            if (subGrid.y > 1 && subGrid.y < 26)
            {
                outPosList.Add(new Vector3(41, 0, subGrid.y));
            }
            if (subGrid.y > 27 && subGrid.y < 50)
            {
                outPosList.Add(new Vector3(27, 0, subGrid.y));
            }
            if (subGrid.y > 1 && subGrid.y < 25)
            {
                outPosList.Add(new Vector3(42, 0, subGrid.y));
            }
            if (subGrid.y > 27 && subGrid.y < 50)
            {
                outPosList.Add(new Vector3(28, 0, subGrid.y));
            }
            outPosList.Add(new Vector3(subGrid.x, 0, 26));
            outPosList.Add(new Vector3(subGrid.x, 0, 25));
        }
        gridPos = outPosList;
    }
    /// <summary>
    /// 检查墙壁是否能摆放物品
    /// </summary>
    /// <param name="wi"></param>
    /// <param name="dir"></param>
    /// <returns></returns>
    public bool CheckWallGrid(WallItem wi, Vector3 temPos, out GridDir dir)
    {
        Vector3 current = wi.transform.position;
        GridDir currdir = GridDir.NONE;
        int currangle = GetWallItemGrid(wi, out currdir);
        wi.transform.position = temPos;
        GridDir temdir = GridDir.NONE;
        int temangle = GetWallItemGrid(wi, out temdir);
        dir = GridDir.NONE;
        Vector3 outPos;
        // dir is found by looking the cell up in the behind, right, left and front wall lists in
        // that order, so a cell in several lists gets the first match.
        if (belongFloor.grid.GetGridPos(wi.transform.position, out outPos))
        {
            WallSubGrid subGrid;
            if (belongFloor.grid.behindWallList.TryGetValue(outPos, out subGrid))
            {
                dir = GridDir.BEHIND;
            }
            else if (belongFloor.grid.rightWallList.TryGetValue(outPos, out subGrid))
            {
                dir = GridDir.RIGHT;
            }
            else if (belongFloor.grid.leftWallList.TryGetValue(outPos, out subGrid))
            {
                dir = GridDir.LEFT;
            }
            else if (belongFloor.grid.frontWallList.TryGetValue(outPos, out subGrid))
            {
                dir = GridDir.FRONT;
            }
        }
        Vector3 v = Quaternion.ToEulerAngles(this.transform.rotation);
        float angleZ = v.z;
        // Rotation is only touched when the wall changes; rotating this transform affects wi's
        // markers because callers pass this object's own WallItem component.
        if (currdir != temdir)
        {
            this.transform.rotation = Quaternion.Euler(new Vector3(0, temangle, v.z));
        }
        foreach (Transform f in wi.grids)
        {
            // The first marker that lands off the grid ends the check after restoring the original
            // position and rotation.
            if (!belongFloor.grid.GetGridPos(f.position, out outPos))
            {
                wi.transform.position = current;
                if (currdir != temdir)
                {
                    this.transform.rotation = Quaternion.Euler(new Vector3(0, currangle, v.z));
                }
                return false;
            }
        }
        wi.transform.position = current;
        if (currdir != temdir)
        {
            this.transform.rotation = Quaternion.Euler(new Vector3(0, currangle, v.z));
        }
        if (dir != GridDir.NONE)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 只能在墙壁上摆放
    /// </summary>
    /// <param name="wi"></param>
    /// <param name="dir"></param>
    /// <returns></returns>
    int GetWallItemGrid(WallItem wi, out GridDir dir)
    {
        // Returns the yaw for the wall list containing the item's current cell and reports that
        // wall through dir. If no list contains the cell, it returns 0 with NONE, which is the
        // same angle as RIGHT, so callers must check dir.
        dir = GridDir.NONE;
        Vector3 outPos;
        if (belongFloor.grid.GetGridPos(wi.transform.position, out outPos))
        {
            WallSubGrid subGrid;
            if (belongFloor.grid.behindWallList.TryGetValue(outPos, out subGrid))
            {
                dir = GridDir.BEHIND;
                return -90;
            }
            if (belongFloor.grid.rightWallList.TryGetValue(outPos, out subGrid))
            {
                dir = GridDir.RIGHT;
                return 0;
            }
            if (belongFloor.grid.leftWallList.TryGetValue(outPos, out subGrid))
            {
                dir = GridDir.LEFT;
                return -180;
            }
            if (belongFloor.grid.frontWallList.TryGetValue(outPos, out subGrid))
            {
                dir = GridDir.FRONT;
                return 90;
            }
        }
        return 0;
    }
    /// <summary>
    /// 根据墙壁的索引找到摆放墙壁应该有的角度
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public int GetAngelByDir(int dir)
    {
        // Maps an index to a yaw: 3 gives -90, 2 gives 0, 4 gives -180, 1 gives 90, and anything
        // else gives -1.
        switch (dir)
        {
            case 3:
                return -90;
            case 2:
                return 0;
            case 4:
                return -180;
            case 1:
                return 90;
            default:
                return -1;
        }
    }
    void CheckClickPosForItem(Vector3 indexVec, out Vector3 outPos)
    {
        outPos = Vector3.zero;
        KeyValuePair<Vector3, DollSubGrid> wallValue = belongFloor.grid.gridList.Where(a => a.Value.x == indexVec.x && a.Value.y == indexVec.z).FirstOrDefault();
        if (wallValue.Value != null)
        {
            // Grid dictionary keys are local to the grid transform and are converted to world
            // space here.
            Vector3 pos = belongFloor.grid.transform.TransformPoint(wallValue.Key);
            WallItem wi = transform.GetComponent<WallItem>();
            Vector3 current = wi.transform.position;
            GridDir currdir = GridDir.NONE;
            int currangle = GetWallItemGrid(wi, out currdir);
            wi.transform.position = pos;
            GridDir temdir = GridDir.NONE;
            int temangle = GetWallItemGrid(wi, out temdir);
            Vector3 v = Quaternion.ToEulerAngles(this.transform.rotation);
            float angleZ = v.z;
            if (currdir != temdir)
            {
                this.transform.rotation = Quaternion.Euler(new Vector3(0, temangle, v.z));
            }
            Vector3 targetPos;
            foreach (Transform f in wi.grids)
            {
                if (!belongFloor.grid.GetGridPos(f.position, out targetPos))
                {
                    if (currdir != temdir)
                    {
                        // This restore rebuilds the rotation with z set to 0, unlike
                        // CheckWallGrid, which keeps v.z.
                        this.transform.rotation = Quaternion.Euler(new Vector3(0, currangle, 0));
                    }
                    wi.transform.position = current;
                    outPos = Vector3.zero;
                    return;
                }
            }
            if (currdir != temdir)
            {
                this.transform.rotation = Quaternion.Euler(new Vector3(0, currangle, 0));
            }
            wi.transform.position = current;
            outPos = pos;
        }
    }
    /// <summary>
    /// 寻找当前的Grid及周边的grid，保证当前的wallitem是满足范围的（墙上只能放突出格子的物体）
    /// </summary>
    /// <param name="time"></param>
    /// <param name="indexVec"></param>
    /// <param name="outPos"></param>
    void CheckWallItemIsInGrid(int time, Vector3 indexVec, out Vector3 outPos)
    {
        outPos = Vector3.zero;
        GridDir dir;
        KeyValuePair<Vector3, DollSubGrid> wallValue = belongFloor.grid.gridList.Where(a => a.Value.x == indexVec.x && a.Value.y == indexVec.z).FirstOrDefault();
        if (wallValue.Value != null)
        {
            Vector3 pos = belongFloor.grid.transform.TransformPoint(wallValue.Key);
            WallItem wi = transform.GetComponent<WallItem>();
            if (!CheckWallGrid(wi, pos, out dir))
            {
                switch (dir)
                {
                    case GridDir.LEFT:
                        indexVec.z += 1;
                        break;
                    case GridDir.RIGHT:
                        indexVec.z -= 2;
                        break;
                    case GridDir.BEHIND:
                        indexVec.x -= 4;
                        break;
                    case GridDir.FRONT:
                        indexVec.x -= 4;
                        break;
                    case GridDir.NONE:
                        break;
                    default:
                        break;
                }
                if (time > 2)
                {
                    outPos = Vector3.zero;
                    return;
                }
                CheckWallItemIsInGrid(time + 1, indexVec, out outPos);
            }
            else
            {
                outPos = pos;
            }
        }
    }
    Vector3 GetFitPosition(Vector3 pos)
    {
        float tempDis = 50;
        Vector3 temPos = new Vector3();
        foreach (Vector3 v in belongFloor.grid.leftCorrdinate)
        {
            Vector3 vec = belongFloor.grid.transform.TransformPoint(v);
            // vec is overwritten by GetGridWordPos's output, so the TransformPoint result above
            // never reaches the distance test.
            if (belongFloor.grid.GetGridWordPos(v, out vec))
            {
                float dis = Vector3.Distance(pos, vec);
                temPos = tempDis > dis ? Camera.main.ScreenToWorldPoint(v) : temPos;
                tempDis = tempDis > dis ? dis : tempDis;
            }
        }
        return temPos;
    }
    /// <summary>
    /// Drives dragging for the selected item in three phases: press records the grab offset, hold
    /// schedules a move, and release snaps x and z to the grid.
    /// </summary>
    void LateUpdate()
    {
        if (selected)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (isMove)
                {
                    // Uses the item's own screen depth so that the mouse point and the pivot lie
                    // at the same distance from the camera.
                    Vector3 tempPos = Camera.main.WorldToScreenPoint(transform.position);
                    Vector3 currentPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, tempPos.z);
                    currentPos = Camera.main.ScreenToWorldPoint(currentPos);
                    offsetPos = this.transform.position - currentPos;
                }
            }
            // Skipped while a UI element is selected, so dragging over the interface does not move
            // the item.
            if (!DollHouseInfo.IsSelectUi && Input.GetMouseButton(0))
            {
                if (isMove)
                {
                    // The mouse point is taken at the depth of the mesh bounds centre rather than
                    // the pivot.
                    Vector3 offsetWithMouseToWord = GetCenter();
                    Vector3 tempPos = new Vector3(transform.position.x + offsetWithMouseToWord.x, transform.position.y + offsetWithMouseToWord.y, transform.position.z + offsetWithMouseToWord.z);      //获取Sprite的左下角坐标
                    Vector3 currentPos = Camera.main.WorldToScreenPoint(tempPos);       //Sprite的左下角坐标转换到屏幕坐标
                    currentPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, currentPos.z);     //鼠标的屏幕位置
                    currentPos = Camera.main.ScreenToWorldPoint(currentPos);       //鼠标屏幕坐标转换为鼠标的世界坐标
                    currentPos += offsetPos;                           //获取当前物体与鼠标的差值
                    hitPos = currentPos;
                    // The move is deferred through Invoke, so it goes through the isMoveItem check
                    // in DelayCallMoveToNewPosMethod. hitPos is overwritten each frame, so the
                    // delayed call uses the latest value.
                    this.Invoke("DelayCallMoveToNewPosMethod", 0.01f);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                Vector3 outPos;
                // On release, x and z snap to the grid cell's world position while the current
                // height is kept.
                if (belongFloor.grid.GetGridWordPos(this.gameObject.transform.position, out outPos))
                {
                    transform.position = new Vector3(outPos.x, this.transform.position.y, outPos.z);
                }
            }
        }
    }
    //获取偏移量的差值
    public Vector3 GetCenter()
    {
        // Returns a world-space offset from the pivot to a point derived from the mesh bounds
        // centre. It needs a MeshFilter on the same GameObject.
        MeshFilter quad = this.gameObject.GetComponent<MeshFilter>();
        Vector3 vector3 = quad.mesh.bounds.center;
        vector3.x *= this.transform.localScale.x;
        vector3.y *= this.transform.localScale.y;
        vector3.z *= this.transform.localScale.z;
        vector3 = this.transform.TransformPoint(vector3);
        vector3 = vector3 - this.transform.position;
        return vector3;
    }
    public override void FindFourPointToFrame()
    {
        base.FindFourPointToFrame();
    }

    public override void CreateFourLinet()
    {
        base.CreateFourLinet();
    }
}
