/*
 * Fills four skill slot objects for one role. Init finds the player's copy of the role in
 * Global.playerExtra.fighters by config id, or uses a new PlayerRole carrying only that id.
 * InitSkill then pairs each configured skill id with the stored level of the same number and
 * passes it to the SkillItem on the matching slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillShow : RoleTab, IRoleTab
{
    private bool _mHave;
    private PlayerRole _pr;
    
    public List<UnityEngine.GameObject> SkillList = new List<GameObject>();

    /// <summary>
    /// The flag parameter is never read, and isHave is passed unchanged to every slot.
    /// </summary>
    public void Init(RoleConfig rc, bool isHave,bool flag=true)
    {
        playConfig = rc;
        _mHave = isHave;

        List<PlayerRole> fighters = Global.playerExtra.fighters;
        _pr = fighters.Find(
            (a) =>
            {
                return a.roleId == playConfig.id;
            }
            );

        // A role the player doesn't own has no entry, so a blank PlayerRole with just the id gives
        // the level reads below an object to read from.
        if (_pr == null)
        {
            _pr = new PlayerRole();
            _pr.roleId = playConfig.id;
        }
        InitSkill();
    }

    /// <summary>
    /// SkillList needs at least four entries: slot i gets skill i+1 and index i.
    /// </summary>
    void InitSkill()
    {
        SkillInfo skill1 = new SkillInfo();
        skill1.skillId = playConfig.skill1;
        skill1.level = _pr.skill1Level;
        InitSkill(SkillList[0], _pr, skill1, this._mHave, 0);

        SkillInfo skill2 = new SkillInfo();
        skill2.skillId=playConfig.skill2;
        skill2.level = _pr.skill2Level;
        InitSkill(SkillList[1], _pr, skill2, this._mHave, 1);

        SkillInfo skill3 = new SkillInfo();
        skill3.skillId = playConfig.skill3;
        skill3.level = _pr.skill3Level;
        InitSkill(SkillList[2], _pr, skill3, this._mHave, 2);

        SkillInfo skill4 = new SkillInfo();
        skill4.skillId = playConfig.skill4;
        skill4.level = _pr.skill4Level;
        InitSkill(SkillList[3], _pr, skill4, this._mHave, 3);
    }

    /// <summary>
    /// A slot object without a SkillItem component is skipped.
    /// </summary>
    void InitSkill(GameObject go, PlayerRole pr, SkillInfo si, bool isHave, int index)
    {
        SkillItem skill = go.GetComponent<SkillItem>();
        if (skill != null)
            skill.Init(pr,si, isHave, index);
    }
    public void SetRoleModelShow(RoleModelShow model)
    {
        roleModel = model;
    }
}
