/*
 * Shows a rebirth panel for one role. Init asks the server for a preview, fills five reward grids
 * from the reply and shows the mall price. OnClickReborn sends the real request; a non-null reply
 * empties all the grids.
 */
using System.Collections.Generic;
using UnityEngine;

public class Reborn : RoleTab, IRoleTab
{
	public UIGrid levelGrid;
	public UIGrid equipGrid;
	public UIGrid shiftGrid;
	public UIGrid skillGrid;
    public UIGrid rebirthGrid;
    public UILabel rebronCost;
    public GameObject helpBtn;
    public GameObject helpPanel;

    public GameObject propGo;



	public void Init(RoleConfig pr,bool isHave,bool flag=true)
	{
		playConfig = pr;

        ReqRole req = new ReqRole();
        // GetRebornRetrun runs when the preview reply arrives; it fills the grids from the lists
        // in that reply.
        req.PreviewSamsara(GetRebornRetrun,pr.id);

        UIEventListener.Get(helpBtn).onPress = ShowHelpPanel;

        // Kept as the placeholder unless the mall has a non-null "SAMSARA" entry.
        rebronCost.text = "?????";
        FuncMall value = null;
        if (XmlSysConfig.FuncMall.TryGetValue("SAMSARA",out value)&&value!=null)
        {
            rebronCost.text = value.price.ToString();
        }
	}

	private void GetRebornRetrun(ResetReturn rr)
	{
        AddItem(rr.expReturn, levelGrid);
        AddItem(rr.equipReturn, equipGrid);
		AddItem(rr.rebirthReturn, rebirthGrid);
		AddItem(rr.shapeShiftingReturn, shiftGrid);
		AddItem(rr.skillReturn, skillGrid);
    }

    void AddItem(List<Award> list, UIGrid grid)
    {
        // Old children are removed first, so a repeated reply replaces the grid instead of adding
        // to it.
        GameTool.DeleteGridChild(grid.gameObject);
        foreach (Award award in list)
        {
            GameObject go=NGUITools.AddChild(grid.gameObject,propGo);
            PropItem pi = go.GetComponent<PropItem>();
            pi.Init(award);
            go.SetActive(true);
        }
        grid.Reposition();
    }

    public void OnClickReborn()
    {
        ReqRole req = new ReqRole();
        // ReBorn receives the reply; playConfig must have been set by Init before this runs.
        req.Samsara(ReBorn,playConfig.id);
    }

	private void ReBorn(ResetReturn rr)
	{
        // A null reply leaves the preview grids as they were.
        if (rr!=null)
        {
            GameTool.DeleteGridChild(levelGrid.gameObject);
            GameTool.DeleteGridChild(equipGrid.gameObject);
            GameTool.DeleteGridChild(rebirthGrid.gameObject);
            GameTool.DeleteGridChild(shiftGrid.gameObject);
            GameTool.DeleteGridChild(skillGrid.gameObject);
        }
    }

    public void ShowHelpPanel(GameObject go,bool flag)
    {
        // As the onPress handler, flag is true on press and false on release, so the help panel
        // shows only while the button is held.
        helpPanel.SetActive(flag);
    }

	public void SetRoleModelShow(RoleModelShow model)
	{

	}
}
