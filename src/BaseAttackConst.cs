/*
 * Holds the effect prefabs for one attacker's attack. Init stores the attacker and its
 * AttackConst, then looks up the before, ballistic and hit effects, plus per-bone before effects,
 * in Global.BATTLE_FXS. Before plays a role sound and attaches copies of the before and bone
 * effects to the attacker. GetHrutPos picks where a hit lands on a target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseAttackConst:MonoBehaviour
{
    public GameObject beforeGo;
    public List<BaseSkillCost.SkillBone> sbListGo;
    public GameObject billisticGo;
    public GameObject hitGo;
    public GameObject afterGo;

    public Charactor attacker;
    public AttackConst attackConst;

    public void Init(Charactor attacker, AttackConst ac)
    {
        this.attacker = attacker;
        this.attackConst = ac;
        LoadAllFx();
    }

    #region FX

    public void Before()
    {
        AudioPlay.GetInstance().LoadEffectOnceWithAudioName("RoleTag/S" + attacker.roleInfo.modelId + "_2_1" , false, 0);
        AddFx(attacker.gameObject, beforeGo);
        foreach (var item in sbListGo)
        {
            Transform t = attacker.FindBone(item.boneName);
            if (t != null)
            {
                AddFx(t.gameObject, item.skillFxGo);
            }
        }
    }

    public void LoadAllFx()
    {
        // The list is reset before the null check, so Before can iterate it even when attackConst
        // is null.
        sbListGo = new List<BaseSkillCost.SkillBone>();
        if (attackConst == null)
        {
            Debug.Log("ac is null");
            return;
        }

        TryLoadSkill(attackConst.artEffectA, out beforeGo);
        TryLoadSkill(attackConst.artEffectB, out billisticGo);
        TryLoadSkill(attackConst.artEffectC, out hitGo);

        LoadBoneFx();
    }

    void LoadBoneFx()
    {
        // artEffectABone holds ';'-separated "suffix,boneName" pairs. For example,
        // "1,boneA;2,boneB" loads artEffectA + "_1" for boneA and artEffectA + "_2" for boneB.
        // Entries without a comma, and keys missing from BATTLE_FXS, are skipped.
        if (!string.IsNullOrEmpty(attackConst.artEffectABone) && attackConst.artEffectABone.IndexOf(',') >= 0)
        {
            string[] bones = attackConst.artEffectABone.Split(';');
            if (bones.Length > 0)
            {
                foreach (string str in bones)
                {
                    string[] bs = str.Split(',');
                    if (bs.Length > 1)
                    {
                        GameObject go = null;

                        if (TryLoadSkill(attackConst.artEffectA + "_" + bs[0], out go))
                        {
                            BaseSkillCost.SkillBone sb = new BaseSkillCost.SkillBone();
                            sb.skillFxGo = go;
                            sb.boneName = bs[1];
                            sbListGo.Add(sb);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns false with go null for a null name or a missing key.
    /// </summary>
    public bool TryLoadSkill(string name, out GameObject go)
    {
        go = null;
        if (name == null)
        {
            return false;
        }
        if (Global.BATTLE_FXS.TryGetValue(name, out go))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Logs and returns when either argument is null, so a missing effect is skipped without an
    /// error.
    /// </summary>
    public void AddFx(GameObject parent, GameObject fx)
    {
        if (parent == null || fx == null)
        {
            Debug.Log("parent is null " + (parent == null) + " fs is null " + (fx == null));
            return;
        }
        GameObject go = (GameObject)GameObject.Instantiate(fx, parent.transform.position, Quaternion.identity);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        // Zeroing the local position and rotation after parenting pins the copy to the parent, so
        // it follows that bone.
        go.transform.localRotation = Quaternion.identity;
    }

    #endregion

    /// <summary>
    /// artEffectCPos values 0, 1 and 2 map to skillPos1, skillPos2 and skillPos3. Any other value,
    /// or no attackConst, falls back to the character's root position.
    /// </summary>
    public Vector3 GetHrutPos(Charactor chara)
    {
        if (this.attackConst != null)
        {
            switch (this.attackConst.artEffectCPos)
            {
                case 2: return chara.skillPos3.position;
                case 1: return chara.skillPos2.position;
                case 0: return chara.skillPos1.position;
            }
        }
        return chara.transform.position;
    }
}
