/*
 * Shows one relation row. Init collects the relation's positive role ids, splits its description
 * into a text part and a bonus part, and shows one head icon per role. When any role is missing
 * from the team, the row is coloured as inactive. The overloads store either another player's role
 * list or a team id list before calling the base Init, and isInTeam uses that choice to decide
 * membership.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RelationShipItem : MonoBehaviour
{
    public UISprite itembg;
    public UILabel relationName;
    public UILabel relationPoint;

    /// <summary>
    /// Needs at least as many entries as the positive role ids in a relation, up to four, since
    /// icons are indexed by role position.
    /// </summary>
    public List<HeadIconItem> headIconList;

    private RelationConf roleConf;
    
    private RoleConfig config;

    /// <summary>
    /// Positive ids are appended on each Init call.
    /// </summary>
    private List<int> _roleID = new List<int>();

    private bool isOherPlayer;

    private List<PlayerRole> PlayerRoleList = new List<PlayerRole>();

    private List<int> rids;

    public void Init(RoleConfig config, RelationConf Conf)
    {
        roleConf = Conf;
        
        this.config = config;
        foreach (HeadIconItem item in headIconList)
        {
            item.gameObject.SetActive(false);
        }
        List<int> tmp = new List<int>();
        tmp.Add(Conf.role1);
        tmp.Add(Conf.role2);
        tmp.Add(Conf.role3);
        tmp.Add(Conf.role4);
        foreach (int item in tmp)
        {
            if (item > 0)
            {
                this._roleID.Add(item);
            }
        }
        tmp.Clear();
        relationName.text = roleConf.name;
        string de = roleConf.description;
        // Splits at the last full-width comma; if there is none, the index is -1 and str1 is
        // empty, so the whole description goes to str2.
        int indexOfC = de.LastIndexOf('，');
        string str1 = de.Substring(0, indexOfC + 1);

        string str2 = de.Substring(indexOfC + 1, de.Length - indexOfC - 1);
        // The part after the comma must contain '+'; for example "X，Y+5" gives str1 "X，", fst "Y"
        // and scd "+5".
        string fst = str2.Substring(0, str2.LastIndexOf('+'));
        string scd = str2.Substring(str2.LastIndexOf('+'), str2.Length - str2.LastIndexOf('+'));

        // The two NGUI colour tags give the bonus from the last '+' onward its own colour.
        relationPoint.text = "[2f2117]" + str1 + fst + "[a36e1e]" + scd;
        bool act = PlayerRoleInfo.isActive(new PlayerRole() { roleId = this.config.id }, Global.UserInstance.playerExtra.playerDefaultRole, roleConf);
        act = isRelationIsFull();

        for (int i = 0; i < _roleID.Count; i++)
        {

            // Other players' rows use their role list for the icons; otherwise the icon reports
            // only whether the role is in the team.
            if (isOherPlayer)
            {
                headIconList[i].SetHeadIconForRelationShip(_roleID[i], PlayerRoleList, isInTeam(_roleID[i]));
                headIconList[i].gameObject.SetActive(true);
            }
            else
            {
                headIconList[i].SetRelationShipHeadIcon(_roleID[i], isInTeam(_roleID[i]));
                headIconList[i].gameObject.SetActive(true);
            }
            if (!isInTeam(_roleID[i]))
            {
                // One missing role is enough to recolour the whole text with the single [999999]
                // tag.
                relationPoint.text = "[999999]" + str1 + fst + scd;
            }
        }
        
    }

    public void Init(RoleConfig config, RelationConf Conf, bool isOther, List<PlayerRole> RoleList)
    {
        isOherPlayer = isOther;
        
        PlayerRoleList = RoleList;
        
	    // The fields are set before delegating, because the base Init calls isInTeam, which reads
	    // them.
	    Init(config, Conf);

    }

    public void Init(RoleConfig config, RelationConf Conf, List<int> tmpRids)
    {
        // A copy is taken, so later changes to the caller's list do not affect this row.
        rids = new List<int>(tmpRids);
        Init(config, Conf);
    }

    //羁绊是否已满
    bool isRelationIsFull()
    {
        // Returns true when _roleID is empty.
        bool ret = true;
        for (int i = 0; i < _roleID.Count; i++)
        {
            if (!isInTeam(_roleID[i]))
            {
                ret = false;
            }
        }
        return ret;
    }

    //是否在队伍中
    bool isInTeam(int id)
    {
        if (isOherPlayer)
        {
            for (int i = 0; i < PlayerRoleList.Count; i++)
            {
                if (id == PlayerRoleList[i].roleId)
                {
                    return true;
                }
            }
        }
        else
        {
            // When no list was passed in, the player's default team is used.
            List<int> rids = this.rids == null ? Global.UserInstance.playerExtra.playerDefaultRole.rIds : this.rids;
            for (int i = 0; i < rids.Count; i++)
            {
                if (id == rids[i])
                {
                    return true;
                }
            }
        }

        return false;
    }

}
