/*
 * Lists a role's relation bonuses. Init loads the role's relations and sets the model config.
 * InitRelation then rebuilds the grid, with relations whose roles are all in the player's default
 * team first and the rest after.
 */
using System.Collections.Generic;
using UnityEngine;

public class RelationShip : RoleTab, IRoleTab
{
    public GameObject grid;
    public GameObject relationItem;
    public UIScrollView scrollView;

    private List<RelationConf> roleRelation;





    public void Init(RoleConfig roleconfig, bool isHave, bool flag = true)
    {
        playConfig = roleconfig;
        roleRelation = PlayerRoleInfo.ShowRoleConf(playConfig.id);
        // roleModel must already be set through SetRoleModelShow, or this call fails.
        roleModel.SetModelConfig(roleconfig);
        InitRelation();
    }

    private void InitRelation()
    {
        // Old items are removed before rebuilding, so a repeated Init does not duplicate entries.
        GameTool.DeleteGridChild(grid);

        List<RelationConf> haveRela = new List<RelationConf>();
        List<RelationConf> notHaveRela = new List<RelationConf>();

        foreach (RelationConf item in roleRelation)
        {
            if (isHaveRelation(item))
            {
                haveRela.Add(item);
            }
            else
            {
                notHaveRela.Add(item);
            }
        }

        // Each half keeps its configured order; complete relations are added first, so they appear
        // at the top.
        CreateItem(haveRela);
        CreateItem(notHaveRela);

        
        grid.GetComponent<UIGrid>().Reposition();
        // Resets the scroll position after Reposition, so the list opens at the top.
        scrollView.ResetPosition();
    }

    public void SetRoleModelShow(RoleModelShow model)
    {
        roleModel = model;
    }

    void CreateItem(List<RelationConf> list)
    {
        foreach (RelationConf item in list)
        {
            GameObject go = NGUITools.AddChild(grid, relationItem);
            RelationShipItem tmp = go.GetComponent<RelationShipItem>();
            tmp.Init(playConfig, item);
            go.SetActive(true);
        }
    }

    bool isHaveRelation(RelationConf rela)
    {
        // A relation with no role ids above zero counts as complete, because the loop never runs.
        foreach (int item in getRoleIdList(rela))
        {
            if (!isInTeam(item))
            {
                return false;
            }
        }
        return true;

    }

    bool isInTeam(int id)
    {
        // Membership is checked only against the default team's role ids.
        List<int> rids = Global.UserInstance.playerExtra.playerDefaultRole.rIds;
        for (int i = 0; i < rids.Count; i++)
        {
            if (id == rids[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ids of zero or below count as empty slots and are left out, so the list holds zero to four
    /// ids in role1 to role4 order.
    /// </summary>
    public static List<int> getRoleIdList(RelationConf conf)
    {
        List<int> list = new List<int>();
        if (conf.role1 > 0)
        {
            list.Add(conf.role1);
        }
        if (conf.role2 > 0)
        {
            list.Add(conf.role2);
        }
        if (conf.role3 > 0)
        {
            list.Add(conf.role3);
        }
        if (conf.role4 > 0)
        {
            list.Add(conf.role4);
        }
        return list;
    }
}
