/*
 * Represents one battle side. CreatChara builds a Charactor for each Attacker, places it on its
 * stage slot and copies its stats. It also creates its HP bar, loads its model and, when the
 * attacker has anger, a shifted "M<modelId>R" model. UpdateState syncs anger and HP from a
 * snapshot by roleId. ClearBuff and ClearShift reset buffs and shifted models across the whole
 * team.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Team : MonoBehaviour
{
    public Live live;
    public Team rivalTeam;
    public List<Charactor> charactors = new List<Charactor>();
    public Charactor currAttackCharactor;// 当前技能攻击武将
    public int index;
    public bool isLeft;
    public IEnumerator CreatChara(TeamPosInfo tpi, List<Transform> posList)
    {
        Attacker[] attacks = new Attacker[6];
        foreach (Attacker temp in tpi.attackers)
        {
            GameObject goChara = ResInstance.instance.baseCharator;
            Charactor chara = null;
            // Model ids above 1000 try a dedicated prefab. If it fails to load, the shared
            // baseCharator is kept.
            if (temp.roleInfo.modelId > 1000)
            {
                GameObject gc = GameTool.LoadPrefabByPath("GamePrefab/Charactor/" + temp.roleInfo.modelId);
                if (gc != null)
                {
                    goChara = gc;
                }
            }

            GameObject go = (GameObject)GameObject.Instantiate(goChara);
            chara = go.GetComponent<Charactor>();
            chara.team = this;
            chara.name = temp.roleId.ToString();
            chara.roleId = temp.roleId;
            chara.index = temp.pos;
            // temp.pos must be a valid index into posList.
            chara.stagePosition = posList[temp.pos].gameObject;
            chara.hp = temp.hp;
            chara.hpMax = temp.hpMax;
            chara.roleInfo = temp.roleInfo;
            chara.isLeft = temp.isLeft;

            Log.i("----------------a.isLeft" + temp.isLeft);
            chara.MakeHpBar(temp.hpMax, temp.hp, true,temp.roleInfo.level);
            Log.i("Load model:" + temp.roleInfo.modelId + " suit: " + temp.roleInfo.modelExtra);
            string modelName = Fashion.GetGarmentModleName(temp.roleInfo);
            GameObject charaModle = LoadRoleModel(modelName);
            GameObject charaModleShift = null;
            // The shifted model is loaded only when the attacker starts with anger above 0.
            if (temp.anger > 0)
            {
                charaModleShift = LoadRoleModel("M" + temp.roleInfo.modelId + "R");
            }
            Log.i("CMS:" + charaModleShift);
            Log.i("setModel:" + temp.roleInfo.modelId);
            chara.SetModel(charaModle, charaModleShift);
            Log.i("        id:" + temp.roleInfo.modelId + "       怒气：" + temp.anger);
            // Anger is stored as a percentage and scaled to a fraction; for example, 50 becomes
            // 0.5.
            chara.SetAnger(temp.anger / 100f);
            charactors.Add(chara);
        }
        // Yields once, after every character has been created in the same frame.
        yield return null;
    }

    /// <summary>
    /// Uses the preloaded BATTLE_MODEL entry first. On a miss it loads from resources, falling back
    /// to the M2 model, and returns an instantiated copy.
    /// </summary>
    GameObject LoadRoleModel(string modelName)
    {
        GameObject go = null;
        if (!Global.BATTLE_MODEL.TryGetValue(modelName,out go))
        {
            //如果正在指导，并且是展示
            if (BattleInstance.instance.IsGuideLoading && modelName.Contains("R"))
            {
                return null;
            }
            UnityEngine.Debug.LogError("预加载模型" + modelName + "失败");
            go = GameTool.LoadResCaching("GamePrefab/CharactorModel/" + modelName);
            if (go == null)
            {
                go = GameTool.LoadResCaching("GamePrefab/CharactorModel/M2");
            }
        }
        if (go != null)
        {
            return GameObject.Instantiate(go);
        }
        // Reached only when the first path produced no object; it repeats the resource load with
        // the M2 fallback.
        UnityEngine.Debug.LogError("预加载模型" + modelName + "失败");
        
        go = GameTool.LoadResCaching("GamePrefab/CharactorModel/" + modelName);
        if (go == null)
        {
            go = GameTool.LoadResCaching("GamePrefab/CharactorModel/M2");
        }
        return GameObject.Instantiate(go);
    }

    public void UpdateState(BattleTeam bt)
    {
        foreach (Attacker a in bt.attackerSnap)
        {
            Attacker temp = a;
            // Characters are matched by roleId. Snapshot entries with no matching character are
            // skipped.
            Charactor c = charactors.Where(cha => cha.roleId == temp.roleId).FirstOrDefault();
            if (c != null)
            {
                c.SetAnger(temp.anger / 100f);
                c.ChangeHp(temp.hp, true);
                c.ReMoveAllBuffGo();
            }
        }
    }

    public void ClearBuff()
    {
        foreach (Charactor c in charactors)
        {
            c.ClearAllBuff();
        }
    }

    /// <summary>
    /// Returns each character to its normal model and destroys any prepared shift object.
    /// </summary>
    public void ClearShift()
    {
        foreach (Charactor c in charactors)
        {
            c.ChangeModel(false);
            if (c.readyShiftGo != null)
            {
                UnityEngine.Object.Destroy(c.readyShiftGo);
                c.readyShiftGo = null;
            }
        }
    }

}
