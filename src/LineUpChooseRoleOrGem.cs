/*
 * Picker panel that fills one lineup slot with a role or a gem. Init records the mode and slot
 * index, reads the current lineup from lineUpView and resets the filter to ALL. It then wires the
 * filter buttons and fills the grid with items not yet in the lineup. Filter buttons are matched
 * to OccupationType by their GameObject names, and choosing one refills the grid. Clicking an item
 * passes it and the slot to lineUpView and hides the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class LineUpChooseRoleOrGem : MonoBehaviour
{
    public OccupationType occupationeType;

    /// <summary>
    /// Member order fixes the ints compared with roleClass: ALL 0, ATK 1, DEF 2, SPD 3, HEAL 4.
    /// </summary>
    public enum OccupationType
    {
        ALL, ATK, DEF, SPD, HEAL
    }
    public LineUpView lineUpView;
    public GameObject roleItemGo;
    public GameObject gemItemGo;
    public UIGrid grid;
    public bool isRole;
    public int index;
    public int isMaster;

    public List<DoubleImgButton> buttonList;

    public GameObject buttons;

    PlayerDefaultRole pdr;

    public void Init(bool isRole, int index)
    {
        this.isRole = isRole;
        this.index = index;
        // Slots above 2 list roles with roleType 1 and the rest list roleType 0; e.g. index 3
        // gives 1 and index 0 gives 0.
        this.isMaster = index > 2 ? 1 : 0;


        foreach (Transform t in grid.transform)
        {
            Destroy(t.gameObject);
        }
        pdr = null;
        pdr = lineUpView.GetCurrPlayerDefaultRole();
        if (pdr == null)
        {
            // Without a current lineup the panel is left unfilled and is not activated.
            return;
        }
        occupationeType = OccupationType.ALL;

        if (this.isRole)
        {
            // 生成角色列表
            grid.maxPerLine = 5;
            grid.cellWidth = 166;
        }
        else
        {
            //生成宝物列表
            grid.maxPerLine = 6;
            grid.cellWidth = 133;
        }

        // Filter reset and highlight come before AddItem, so the first fill is unfiltered.
        SetDropShow();
        
        AddEvent();
        AddItem();
        gameObject.SetActive(true);
    }

    private void ClearGrid()
    {
        foreach (Transform t in grid.transform)
        {
            Destroy(t.gameObject);
        }
        // Destroy takes effect only at the end of the frame, so the children are detached now to
        // keep the following Reposition from laying them out.
        grid.transform.DetachChildren();
    }
    public void AddItem()
    {
        ClearGrid();
        if (this.isRole)
            AddRoles();
        else
            AddGems();
    }

    private void AddEvent()
    {
        foreach (DoubleImgButton dib in buttonList)
        {
            UIEventListener.Get(dib.gameObject).onClick = OnClickButton;
        }


    }

    private void OnClickButton(GameObject go)
    {

        // Button names must match a member name exactly, since Enum.Parse throws otherwise.
        occupationeType = (OccupationType)Enum.Parse(typeof(OccupationType), go.name);
        SetDropShow();
        AddItem();
        buttons.SetActive(false);
    }


    public void SetDropShow()
    {
        
        foreach (DoubleImgButton dib in buttonList)
        {
            if (dib.gameObject.name == occupationeType.ToString())
            {
                dib.Showable = true;
            }
            else
            {
                dib.Showable = false;
            }
        }

    }

    /// <summary>
    /// 把未上阵的英雄加入到列表
    /// </summary>
    private void AddRoles()
    {
        foreach (LineUpTempRole ltr in lineUpView.roleList)
        {
            // Skips roles already placed in pdr.rIds and roles whose roleType does not match the
            // slot.
            if (!FindInList(pdr.rIds, ltr.playerRole.roleId)&&ltr.playerRole.roleType==isMaster)
            {
                AddRole(ltr);
            }
        }
        grid.Reposition();
    }

    /// <summary>
    /// 加入到列表
    /// </summary>
    /// <param name="role"></param>
    private void AddRole(LineUpTempRole role)
    {
        if (occupationeType != OccupationType.ALL)
        {
            // For example, the DEF filter keeps only roles with roleClass 2.
            if (role.roleModel.roleClass != (int)occupationeType)
            {
                return;
            }
        }
        GameObject lineGo = NGUITools.AddChild(grid.gameObject, roleItemGo);
        lineGo.SetActive(true);
        lineGo.AddComponent<UIDragScrollView>();
        lineGo.transform.localPosition = new Vector3(0, 0, -100);
        lineGo.transform.localScale = Vector3.one * 0.9f;


        UIEventListener.Get(lineGo).onClick = OnClikc_AddRole;
        LineUpRoleItem item = lineGo.GetComponent<LineUpRoleItem>();
        item.choose = true;
        item.Role = role;

    }

    /// <summary>
    /// 把未上阵的宝物加入到列表
    /// </summary>
    private void AddGems()
    {
        foreach (ItemBase item in lineUpView.gemList)
        {
            if (!FindInList(pdr.gIds, item.id))
            {
                AddGem(item);
            }
        }
        grid.Reposition();
    }

    /// <summary>
    /// 加入到列表
    /// </summary>
    /// <param name="item"></param>
    private void AddGem(ItemBase item)
    {
        if (occupationeType != OccupationType.ALL)
        {
            // The gem's class comes from the FuncMall entry keyed GEM_ATTR- plus the item id. Its
            // extra text must equal the filter name, e.g. "DEF".
            string key = "GEM_ATTR-" + item.id;
            FuncMall mall = XmlSysConfig.FuncMall[key];
            if (mall.extra != this.occupationeType.ToString())
            {
                return;
            }
        }
        GameObject gemGo = NGUITools.AddChild(grid.gameObject, gemItemGo);
        gemGo.SetActive(true);
        gemGo.AddComponent<UIDragScrollView>();
        gemGo.transform.localScale = Vector3.one * 0.9f;
        LineUpGemPos lugp = gemGo.GetComponent<LineUpGemPos>();
        
        //添加点击回调
        UIEventListener.Get(gemGo).onClick = OnClikc_AddGem;
        // Clicks on the inner gem widget are redirected with the row's own GameObject, so
        // OnClikc_AddGem can read LineUpGemPos from it.
        UIEventListener.Get(lugp.gem.gameObject).onClick = (GameObject goo) => OnClikc_AddGem(lugp.gameObject);
        lugp.choose = true;
        lugp.Item = item;


    }

    /// <summary>
    /// 查找
    /// </summary>
    /// <param name="list">列表</param>
    /// <param name="t">查找的值</param>
    /// <returns>是否存在</returns>
    private bool FindInList<T>(List<T> list, T t)
    {
        // Linear search using Equals, so ids match by value.
        foreach (T tt in list)
        {
            if (tt.Equals(t))
            {
                return true;
            }
        }
        return false;
    }

    // 点击宝物事件
    private void OnClikc_AddGem(GameObject go)
    {
        ItemBase item = go.GetComponent<LineUpGemPos>().Item;
        // The gem goes to the gem position at this panel's slot index; the grid is then emptied
        // and the panel hidden.
        lineUpView.AddGem(lineUpView.gemPosList[index],item);
        ClearGrid();
        gameObject.SetActive(false);
    }

    //点击角色头像事件
    private void OnClikc_AddRole(GameObject go)
    {
        int roleId = go.GetComponent<LineUpRoleItem>().Role.playerRole.roleId;
        lineUpView.AddRole(roleId,index);
        ClearGrid();
        gameObject.SetActive(false);

    }
    //切换筛选按钮的显示
    public void OnClick_Drop()
    {
        buttons.SetActive( !buttons.active);
    }

    //关闭界面
    public void OnClick_Close()
    {
        gameObject.SetActive(false);
    }

}
