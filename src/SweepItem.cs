/*
 * Fills one sweep-result row from a BattleField's result. Awards are sorted by type into diamond,
 * gold, team experience, role experience and item drops, and the totals go into labels. Only
 * labels with a positive total are shown, and they are packed onto the poss positions in order.
 * Item drops fill propItemList slots and get press handlers from GlobalManager, and the gold total
 * is reported to the data controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SweepItem : MonoBehaviour {

    public UILabel lbDiamond;
    public UILabel lbGold;
    public UILabel lbTeamExp;
    public UILabel lbRoleExp;
    public UILabel lbNoDrop;
    public UILabel itemTimes;

    //⭐️⭐️/*临时位置列表，依次是：钻石,金币，军团经验，角色经验*/⭐️⭐️
    public List<Transform> poss;
    public List<PropItem> propItemList;

    public void InitItem(int round, BattleField bf) {
        int gold = bf.result.gold;
        int roleExp = 0;
        int teamExp = bf.result.exp;
        int diamond = 0;
        List<Award> props = new List<Award>();
        // Types 3 and 7 add onto the result's own gold and exp, and type 2 sums diamonds. Type 6
        // replaces role exp, so only the last such award counts. Type 0 collects item drops, and
        // other types are ignored.
        foreach (Award a in bf.result.list) {
            if (a.type == 3) {
                gold += a.num;
            } else if (a.type == 6) {
                roleExp = a.num;
            } else if (a.type == 7) {
                teamExp += a.num;
            } else if (a.type == 0) {
                props.Add(a);
            } else if (a.type == 2) {
                diamond += a.num;
            }
        }

        itemTimes.text = "Round " + round + "";        
        lbDiamond.text = diamond.ToString();
        lbGold.text = gold.ToString();
        lbTeamExp.text = teamExp.ToString();
        lbRoleExp.text = roleExp.ToString();

        List<Vector3> localPosList = new List<Vector3>();
        foreach (Transform trans in poss) {
            localPosList.Add(trans.transform.localPosition);
        }

        // AddTempLabel keeps the order diamond, gold, team exp, role exp. Example: diamond 0, gold
        // 120, team exp 30 and role exp 0 put gold at poss[0] and team exp at poss[1].
        List<Transform> templist = new List<Transform>();
        AddTempLabel(diamond, lbDiamond.gameObject, ref templist);
        AddTempLabel(gold, lbGold.gameObject, ref templist);
        AddTempLabel(teamExp, lbTeamExp.gameObject, ref templist);
        AddTempLabel(roleExp, lbRoleExp.gameObject, ref templist);

        for (int i = 0; i < localPosList.Count; i++) {
            if (i < templist.Count) {
                templist[i].transform.localPosition = localPosList[i];
            }
        }

        // Drops beyond the number of propItemList slots are not shown; each used slot is renamed
        // to its item id.
        for (int i = 0; i < props.Count && i < propItemList.Count; i++) {
            propItemList[i].InitTexture(props[i]);
            propItemList[i].gameObject.SetActive(true);
            propItemList[i].name = props[i].itemId.ToString();
            GlobalManager.instance.AddOnPressEvent(props[i], propItemList[i].gameObject);
        }

        if (props.Count == 0) {
            lbNoDrop.gameObject.SetActive(true);
        }
        //add dataeye
        GlobalManager.instance.dataEyeController.GoldGain(DataEyeController.ProduceSource.LevelsSweep, gold);
    }

    /// <summary>
    /// 有资源才显示
    /// </summary>
    /// <param name="num"></param>
    /// <param name="go"></param>
    /// <param name="templist"></param>
    private void AddTempLabel(int num, GameObject go, ref List<Transform> templist) {
        // Zero or negative totals hide the label and keep it out of templist, so it takes no
        // position.
        if (num > 0) {
            go.SetActive(true);
            templist.Add(go.transform);
        } else {
            go.SetActive(false);
        }
    }
}
