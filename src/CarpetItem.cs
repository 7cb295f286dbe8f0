/*
 * A draggable carpet on a dollhouse grid that can lie on top of other carpets. Dragging moves it
 * cell by cell through MoveToNewPos. Each move rechecks placement in UpdateGridColor, which
 * colours the frame quads, sets isPutDown and restacks the height with SetOrderCurItme. UnInit
 * snaps a put-down carpet to its cell, restores an existing carpet that was not put down, and
 * destroys a new one that was not. GetHouseItem turns the carpet's lowest model point into saved
 * grid coordinates.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CarpetItem : DollObjectItem
{
    public Transform lookPoint;
    public Transform shadow;

    Vector3 hitPos = Vector3.zero;

    //移动偏移量
    Vector3 offsetPos = new Vector3();
    //记录ItemID
    int tempId = 0;
    //记录ItemIndex
    int tempIndex = 0;

    bool isPutDown;

    public int order;

     public float yPos;
    #region 生命周期
    public void Start()
    {
        startPos = transform.position;
        startQuat = transform.rotation;

        FindAllPoint();

    }



    public override void FindAllPoint()
    {
        base.FindAllPoint();
        lookPoint = transform.FindChild("lookPoint");
        shadow = transform.FindChild("shadow");

        FindFourPointToFrame();
    }

    public override void UpdateLinePos(bool flag)
    {
        base.UpdateLinePos(flag);
    }


    #endregion


    public override void Init(bool isInit = false)
    {
        base.Init(isInit);
            UpdateGridColor();
        // Here isInit is the parameter. A new carpet that is already placeable on arrival takes
        // its current pose as its start pose.
        if (isInit)
        {
            if(isPutDown)
            {
                this.isInit = false;
                startPos = transform.position;
                startQuat = transform.rotation;
            }
            
        }

        // The carpet restacks first; then only Init(false), meaning an existing carpet, writes
        // itself into the grid's carpet record.
        SetOrderCurItme();
        //记录1
        if (!isInit)
            belongFloor.grid.SetCarptetValue(this, 0);
    }

    /// <summary>
    /// 家私取消选中
    /// </summary>
    public override void UnInit()
    {
        base.UnInit();
        //变回原色
        UpdateGridColor();
        selected = false;

        //关闭显示
        ClearQuad();

        // Here isInit is the field. A put-down carpet snaps its x and z to the cell and keeps its
        // height.
        if (isPutDown)
        {

            //物件放下就修正位置点
            Vector3 newPos;
            if (belongFloor.grid.GetGridWordPos(gameObject.transform.position, out newPos))
            {
                transform.position = new Vector3(newPos.x, transform.position.y, newPos.z);
            }
        }
        else
        {
            //不放下的话  一直到新建的都要删除
            if (isInit)
            {
                // A new carpet that was never put down is dropped from the floor and destroyed,
                // returning before the restack.
                isWrong = true;
                belongFloor.itemList.Remove(this);
                Destroy(gameObject);
                return;
            }
            else
            {
                //初始化的要归位
                transform.position = new Vector3(startPos.x, transform.position.y, startPos.z);
                // An existing carpet returns to its start x, z and rotation.
                transform.rotation = startQuat;
               
            }
        }
        SetOrderCurItme();
    }



    /// <summary>
    /// 旋转模型
    /// </summary>
    public override void RotateModel()
    {
        // Without a pivot, the carpet turns 90 degrees around its mesh bounds centre and then
        // rechecks placement.
        if (pivotPoints == null)
        {
            //查看是否有中心点 如果没有 就是宽度方向旋转90 度 
            MeshRenderer rende = transform.GetComponent<MeshRenderer>();
            Vector3 centerPoint = rende.bounds.center;
            transform.RotateAround(centerPoint, Vector3.up, 90);
        }
        else
        {
            transform.RotateAround(pivotPoints.position, Vector3.up, 90);
        }
        UpdateGridColor();
    }
    /// <summary>
    /// 更新家私框颜色
    /// 判断摆放位置是否合理 颜色显示
    /// </summary>
    public override void UpdateGridColor()
    {
        PlayEffect(transform.position);
        //计算地砖 当前位置
        bool flag = belongFloor.grid.Check(this);

        // The single-room check runs only when the grid check has passed.
        bool innerSingleRoom = false;
        //检查是否已经放满房间
        if (flag)
        {
            innerSingleRoom = IsPalceSingleRoom();
        }

        for (int i = 0; i < grids.Count; i++)
        {
            //更新家私框位置 需要在格子相应位置渲染
            Vector3 vec = belongFloor.grid.GetGridPos(grids[i].transform.position);

            // Frame quads follow the cells at y 0; cells beyond renderList's count get no quad.
            if (i < renderList.Count) 
            {
                vec.y = 0;
                renderList[i].transform.localPosition = vec;
            }
        }

        //如果不在摆放区域 摆放占用
        if (!flag)
        {
            // Outside the grid, the carpet jumps back to beforePos and skips the colour, button
            // and restack updates.
            transform.position = beforePos;
            FindFourPointToFrame();
            UpdateLinePos(true);
            return;
        }
        else
        {
            //如果单间家私添加满了
            FindFourPointToFrame();
            // flag is true here, so this is simply innerSingleRoom.
            flag = flag ? innerSingleRoom : false;
            isPutDown = flag;
            UpdateLinePos(flag);

            for (int i = 0; i < renderList.Count; i++)
            {
                renderList[i].material.color = flag ? Color.green : Color.red;
            }

            DollHouseView.UpDateButtonColorAndEnable(flag);

            ///遮挡问题解决
            SetTrans(isPutDown);
        }
        //记录订单
        SetOrderCurItme(1);

    }
    #region DoLate 拖拽系统
    void LateUpdate()
    {
        //选中 要记录首次点击拖拽的偏移量
        if (selected && Input.GetMouseButtonDown(0))
        {
            // On press, the offset between carpet and cursor, projected at the carpet's screen
            // depth, is kept so that dragging holds the grab point.
            Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace);
            offsetPos = transform.position - curPosition;
        }

        //选中 没碰到UI 移动物体
        if (!DollHouseInfo.IsSelectUi && selected && Input.GetMouseButton(0))
        {
            Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace);
            
            curPosition += offsetPos;
            curPosition.y = transform.position.y;//限制高度
            hitPos = curPosition;
			// Each held frame schedules another delayed move toward hitPos, applied only while
			// isMoveItem is set.
			Invoke("DelayCallMoveToNewPosMethod",0.01f);
        }


        //鼠标抬起 记录的已经合理的格子为准
        if (selected && Input.GetMouseButtonUp(0))
        {

            Vector3 newPos;
            // On release, the carpet snaps to the cell under it.
            if (belongFloor.grid.GetGridWordPos(gameObject.transform.position, out newPos))
            {
                //锁定家私的坐标
                transform.position = new Vector3(newPos.x, transform.position.y, newPos.z);
            }
        }
    }
    #endregion

    /// <summary>
    /// 获取物品信息
    /// </summary>
    public override DollHouseItem GetHouseItem()
    {

        Vector3 pos;
        // Saves the cell of the lowest model point and returns null if that point is off the grid.
        // The id comes from the object's name, which AddItemToHouse sets to the item id.
        Vector3 modelMinPos = GetModelMinPosToSave();
        if (belongFloor.grid.GetGridPos(modelMinPos, out pos))
        {
            if (itemData == null)
            {
                itemData = new DollHouseItem();
            }
            itemData.itemId = int.Parse(gameObject.name);
            Vector3 tempLowestPos = belongFloor.grid.GetGridXAndY(modelMinPos);
            itemData.x = (int)tempLowestPos.x;
            itemData.y = (int)tempLowestPos.y;
            itemData.z = (int)tempLowestPos.z;

            itemData.direction = (int)GetCurrDir();
            Debug.LogError("carpetItem   x= " + itemData.x + " y= " + itemData.y + "  z= " + itemData.z+" dir "+ itemData.direction);
            return itemData;
        }
        return null;
    }
    /// <summary>
    /// 移动到新位置
    /// </summary>
    private void DelayCallMoveToNewPosMethod()
    {
        if (DollHouseView.Instance.isMoveItem)
        {
            MoveToNewPos(hitPos);
        }
    }
    public override void MoveToNewPos(Vector3 pos)
    {
        Vector3 gridPos;
        if (belongFloor.grid.GetGridPos(pos, out gridPos))
        {

            DollSubGrid currSg = belongFloor.grid.gridList[gridPos];

            // Finds the first grid entry whose sub-grid has the same x and y; a default pair with
            // a null Value means none was found.
            KeyValuePair<Vector3, DollSubGrid> nsg = belongFloor.grid.gridList.Where(a => a.Value.x == currSg.x && a.Value.y == currSg.y).FirstOrDefault();

            if (nsg.Value != null)
            {
                // beforePos is saved before moving so that a failed check in UpdateGridColor can
                // return the carpet here.
                beforePos = transform.position;

                Vector3 World = 
                    belongFloor.grid.transform.TransformPoint(nsg.Key);
                // This also sets y from the grid key; the restack in UpdateGridColor then resets
                // the height.
                transform.position = World;
              

                UpdateGridColor();
                DollHouseView.UpdataControlPosition(transform.position);
                JudegeFurnitureIsRotate();
            }
        }
    }



    public void SetOrderCurItme(int offsetCnt = 0)
    {
        int tmpCnt = 0;

        List<CarpetItem> tempList = new List<CarpetItem>();

        Vector3 pos;

        // Collects every other carpet recorded on the cells under this one, skipping itself and
        // duplicates by name, and keeps the highest order.
        foreach (var carpetGrid in grids)
        {
            if (belongFloor.grid.GetGridPos(carpetGrid.transform.position, out pos))
            {
                if (belongFloor.grid.gridList[pos].cFi != null)
                {
                    foreach(var itemCar in belongFloor.grid.gridList[pos].cFi)
                    {
                        CarpetItem carpetItem = itemCar;
                    if (carpetItem.name.Equals(transform.name))
                        continue;
                    if (tempList.Count == 0)
                    {
                        tempList.Add(carpetItem);
                        tmpCnt = carpetItem.order;
                    }
                    else
                    {
                        CarpetItem item = tempList.Where(a => a.name == carpetItem.transform.name).FirstOrDefault();
                        if (item == null)
                        {
                            tempList.Add(carpetItem);
                            tmpCnt = carpetItem.order > tmpCnt ? carpetItem.order : tmpCnt;
                        }
                    }
                   }
                }
            }
        }

        // With nothing below, y = yPos and order is 1. With an order-1 carpet below, y = yPos +
        // 2*0.041 and order is 2. With an order-2 carpet below, y = yPos + 3*0.041 and order is 3.
        int cout = tmpCnt == 0 ? 0 : 1;

        pos = transform.localPosition;
        pos.y = yPos +  (tmpCnt + cout)*0.041f;
        transform.localPosition = pos;
        order = tmpCnt+1;
    }
}
