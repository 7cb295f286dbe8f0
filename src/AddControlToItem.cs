/*
 * Drives the on-screen move panel for the currently selected doll-house item. Update turns mouse
 * presses and drags into grid-snapped positions through UpdateItemPosition and UpdatePos. During
 * the newbie guide, a mouse release snaps the item onto a target and advances the guide. The
 * confirm, cancel and rotate handlers all act on currHouseFloor.currSelect, so a floor and a
 * selection must be set before Update runs or a button is clicked. While isGuiderMove is true
 * those three handlers return at once, leaving only the guided drag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AddControlToItem : DollObjectItem
{
    /// <summary>
    /// 置于家具上的小饰品
    /// </summary>
    public DollObjectItem fitItem;
    public DollHouseView view;
    public DollHouseFloor currHouseFloor;//当前楼层
    public bool isStartMove=false;    //是否可以移动
    public GameObject obj_confirm;    //控制确定的按钮
    public GameObject obj_cance;    //取消的按钮
    public GameObject obj_rotate;    //旋转的按钮
    public Vector3 offsetPos;   //记录移动开始  鼠标与物品的位移
    public List<UIButton> buttonList;
    /// <summary>
    /// While true, confirm, cancel and rotate do nothing, and each mouse press hides GuiderFinger.
    /// </summary>
    public bool isGuiderMove = false;
    public GameObject GuiderFinger;

    void Start()
    {

        UIButton button = obj_confirm.GetComponent<UIButton>();
        button.musicName = "uiCommon/JsDown";
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if(isGuiderMove)
            {
                GuiderFinger.SetActive(false);
            }
            // The item is projected to screen space only to get its depth, so the mouse point can
            // be turned back into world space on the item's plane; the difference is kept so a
            // drag does not jump the item's pivot to the cursor.
            Vector3 objPos = Camera.main.WorldToScreenPoint(currHouseFloor.currSelect.transform.position);
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, objPos.z);
            mousePos = Camera.main.ScreenToWorldPoint(mousePos);
            offsetPos = currHouseFloor.currSelect.transform.position - mousePos;
        }
        // Runs every frame while the button is held, after the press frame has set offsetPos. For
        // example, an item at (2,0,3) with the mouse hitting (1.5,0,3) gives an offset of
        // (0.5,0,0), so the item stays half a unit right of the cursor.
        if (Input.GetMouseButton(0) && isStartMove)
        {
            Vector3 objPos = Camera.main.WorldToScreenPoint(currHouseFloor.currSelect.transform.position);
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, objPos.z);
            mousePos = Camera.main.ScreenToWorldPoint(mousePos);
            mousePos += offsetPos;
            UpdateItemPosition(mousePos);
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (DollHouseView.Instance != null && DollHouseView.Instance.isGuider)
            {
                // Guide snap: a selected item named "1" whose parent name starts with "Doll" is
                // moved onto the floor item with itemId 11030. It then goes through the normal
                // grid placement, and the finger hint is shown again.
                if (currHouseFloor.currSelect.transform.name.Equals("1"))
                   {
                       if (currHouseFloor.currSelect.transform.parent.name.StartsWith("Doll"))
                       {
                           DollObjectItem itemGirl = currHouseFloor.itemList.Where(a => a.itemData.itemId == 11030).FirstOrDefault();
                           if (itemGirl != null)
                           {
                               Transform trans=itemGirl.transform;
                               currHouseFloor.currSelect.transform.position = trans.position;
                               GuiderFinger.SetActive(true);
                               UpdateItemPosition(trans.position);
                           }
                        
                       }
                       // Once the selected item's parent is named "11030" and the guide is still
                       // enabled, the guided move ends: the flag is cleared, the guide is disabled
                       // and told to run its next step, and the hint is hidden.
                       if (currHouseFloor.currSelect.transform.parent.name.Equals("11030")&&!NewbieGuideView.Instance.IsDisable)
                    {
                        isGuiderMove = false;
                        NewbieGuideView.Instance.IsDisable = true;
                        NewbieGuideView.Instance.ExecuteNext();
                        GuiderFinger.SetActive(false);
                    }
                }
               
            }
        }
    }

    /// <summary>
    /// Wall items take worldPos as it is. Other items look up the cell stored under worldPos, find
    /// the first grid entry with the same x and y, convert that entry's local key to world space
    /// and move there. If CheckBounds then returns true, the item goes back to beforePos with no
    /// colour update.
    /// </summary>
    void UpdatePos(Vector3 worldPos,int category)
    {
        DollHouseFloor dollFloor = DollHouseView.Instance.currHouseFloor;
        DollObjectItem currSelect = dollFloor.currSelect;
        if (category == (int)Category.CATEGORY_WALL)
        {
            DollHouseView.CurrentSelect().transform.position = worldPos;
            DollHouseView.CurrentSelect().UpdateGridColor();
        }
        else
        {
            DollSubGrid subGrid = DollHouseView.Instance.currHouseFloor.grid.gridList[worldPos];
            KeyValuePair<Vector3, DollSubGrid> key = dollFloor.grid.gridList.Where((a) => { return a.Value.x == subGrid.x && a.Value.y == subGrid.y; }).FirstOrDefault();
            if (key.Value != null)
            {
                Vector3 pos = dollFloor.grid.transform.TransformPoint(key.Key);
                dollFloor.currSelect.beforePos = dollFloor.currSelect.transform.position;
                dollFloor.currSelect.transform.position = pos;
                if (dollFloor.grid.CheckBounds(dollFloor.currSelect))
                {
                    dollFloor.currSelect.transform.position = dollFloor.currSelect.beforePos;
                    return;
                }
                dollFloor.currSelect.UpdateGridColor();
			}
		}
	}

	/// <summary>
	/// Keeps the item's current height, so dragging only moves it across the floor plane. It then
	/// asks the floor grid, or a wall item's own WallItem, for the snapped position, and leaves the
	/// item where it is if none is found. The item's transform name must be its numeric id, since
	/// Convert.ToInt32 parses it.
	/// </summary>
	void UpdateItemPosition(Vector3 pos) {
        pos.y=currHouseFloor.currSelect.transform.position.y;
        string id = currHouseFloor.currSelect.transform.name;

        VectorPosAdvisor vgrid = currHouseFloor.grid;
        int category = DollHouseView.GetItemCategoryById(Convert.ToInt32(id));
        if (category == (int)Category.CATEGORY_WALL)
        {
            vgrid = currHouseFloor.currSelect.GetComponent<WallItem>();
        }
        Vector3 worldPos;
        if (!vgrid.GetGridPosByPos(pos, out worldPos))
        { 
            return;
        }

        UpdatePos(worldPos, category);
        currHouseFloor.currSelect.JudegeFurnitureIsRotate();
        // Moves this panel to follow the item: the item's world position is projected with the
        // main camera and mapped into the UI camera's space.
        transform.position=GameTool.WorldTransScreen(currHouseFloor.currSelect.transform.position, Camera.main,UICamera.mainCamera );
    }

    /// <summary>
    /// 移除本身
    /// </summary>
    public void DestroyBySelf() {
        Destroy(gameObject);
    }

    /// <summary>
    /// 放置家具
    /// </summary>
    public void OnClickPutDonwButton() {
        if (isGuiderMove)
        {
            return;
        }
        int category = DollHouseView.GetItemCategoryById(Convert.ToInt32(currHouseFloor.currSelect.transform.name));

        // A placed carpet sets its grid cells' carpet value to 1; cancelling sets it back to 0.
        if (category == (int)Category.CATEGORY_CARPET)
        {
            currHouseFloor.grid.SetCarptetValue((CarpetItem)currHouseFloor.currSelect, 1);
        }

        // Marks the item as put down before UnSelect clears the floor's selection, then removes
        // this panel.
        currHouseFloor.currSelect.isClickPutDown = true;
        currHouseFloor.UnSelect();
        DollHouseView.DelletedControlFromItem();
    }
    /// <summary>
    /// 摧毁家具
    /// </summary>
    public void OnClickCancelButton() {
        if (isGuiderMove)
        {
            return;
        }
        if (currHouseFloor != null && currHouseFloor.currSelect != null)
        {
           
            int deletedId = Convert.ToInt32(currHouseFloor.currSelect.name);
            int category=DollHouseView.GetItemCategoryById(deletedId);
            if (category == (int)Category.CATEGORY_CARPET)
            {
                currHouseFloor.grid.SetCarptetValue((CarpetItem)currHouseFloor.currSelect, 0);
            }

            // Counts are updated before RemoveModel, because RemoveSingleFit reads the item's name
            // and its fiList.
            RemoveSingleFit();
            currHouseFloor.currSelect.RemoveModel();
            currHouseFloor.currSelect.DeleteFourLine();
            DollHouseView.Instance.Remove();
            DollHouseView.DelletedControlFromItem();
            DollHouseView.SetUIVisibleState(true, true);
        }

    }

    /// <summary>
    /// Calls UpdataCurLoliOrOtherCnt with both flags false for the removed item, then again for
    /// each ornament in its fiList, so fitted ornaments get the same count update as the furniture
    /// they sit on.
    /// </summary>
    void RemoveSingleFit() 
    {
        int deletedId = Convert.ToInt32(currHouseFloor.currSelect.name);
        DollHouseView.Instance.UpdataCurLoliOrOtherCnt(deletedId, false, false);
        DollObjectItem currentSelectItem = currHouseFloor.currSelect.GetComponent<DollObjectItem>();
        if (currentSelectItem != null && currentSelectItem.fiList.Count > 0)
        {
            foreach (var item in currentSelectItem.fiList)
            {
                int id = Convert.ToInt32(item.name);
                DollHouseView.Instance.UpdataCurLoliOrOtherCnt(id, false, false);
            }
        }
    }


	public void OnRotateButton() { 
		if(isGuiderMove){
			return;
		}
		// Wall items never rotate; this returns before RotateModel is reached.
		string id = currHouseFloor.currSelect.transform.name;
		if (DollHouseView.GetItemCategoryById(Convert.ToInt32 (id)) == (int)Category.CATEGORY_WALL) {
			return;
		}
		if (currHouseFloor != null && currHouseFloor.currSelect != null) {
			currHouseFloor.currSelect.RotateModel();
		}
	}

    /// <summary>
    /// The flag means disabled: true greys the button and turns its UIButton off, false restores
    /// white and enables it.
    /// </summary>
    public void SetEnabledRotateButton(bool state)
    {
        obj_rotate.GetComponent<UISprite>().color = state ?  Color.gray:Color.white;
		obj_rotate.GetComponent<UIButton>().enabled = !state;
    }

    /// <summary>
    /// Opposite sense to SetEnabledRotateButton: true makes the confirm button white and clickable,
    /// false greys and disables it.
    /// </summary>
    public void ChangeButtonColorByType(bool state)
    {
        bool boolState= state?true:false;
        Color color = state ? Color.white : Color.gray;
        obj_confirm.GetComponent<UISprite>().color=color;
        obj_confirm.GetComponent<UIButton>().enabled = boolState;

    }
}
