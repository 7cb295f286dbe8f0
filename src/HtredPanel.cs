/*
 * Shows each side's fighters sorted by enmity, each with a bar. Init builds one HtredItem per
 * attacker for the left and right sides, replacing any older items. SortHtredHead orders each side
 * from high to low, moves the items onto the slot transforms in that order and sizes the bars by
 * the square root of the value relative to the top one. UpdateHtred sorts both sides again after a
 * battle line, and a click on the mask hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HtredItem:MonoBehaviour
{
    public UIProgressBar htredBar;
    public UILabel label_htredValue;
    public UISprite die;
    public UISprite barColor;

    private int htredValue;   //仇恨值

    public int HtredValue
    {
        get
        {
            return htredValue;
        }

        // Updates the label together with the stored value.
        set
        {
            label_htredValue.text = value.ToString();
            htredValue = value;
        }
    }


    public void SetbarValue(float v)
    {
        // Bar values are clamped to the range 0 to 1.
        v = Mathf.Max(v, 0.0f);
        v = Mathf.Min(v, 1);
        htredBar.value = v;
    }

    public void SetBarColor(int i)
    {
    }
}
public class HtredPanel : MonoBehaviour {

    public GameObject htredItem;
    public List<Transform> leftList;
    public List<Transform> rightList;

    public List<HtredItem> leftHtredList;
    public List<HtredItem> rightHtredList;

    public GameObject headItems;

    public GameObject mask;

    void Start()
    {
        UIEventListener.Get(mask).onClick = go =>
        {
            gameObject.SetActive(false);
        };
    }

    /// <summary>
    /// 一次性初始化
    /// </summary>
    public void Init()
    {
        AddHtredItem(BattleInstance.Field.left.attackerSnap,ref leftHtredList);
        AddHtredItem(BattleInstance.Field.right.attackerSnap, ref rightHtredList);
        SortHtredHead(leftHtredList, leftList);
        SortHtredHead(rightHtredList, rightList);
    }


    /// <summary>
    /// ref is needed because the caller's list is replaced by a new one after the old items are
    /// destroyed.
    /// </summary>
    void AddHtredItem(List<Attacker> list,ref List<HtredItem> htredList)
    {
        foreach (var item in htredList)
        {
            Destroy(item.gameObject);
        }
        htredList = new List<HtredItem>();
        foreach (var attacker in list)
        {
           GameObject go = NGUITools.AddChild(headItems, htredItem);
            go.SetActive(true);
            var btti = new BattleTempTinyRole();
            btti.tinyRole = attacker.roleInfo;
            btti.roleId = attacker.roleId;
            btti.isLeft = attacker.isLeft;
            go.GetComponent<BattleHeadItem>().Role = btti;
            var item = go.GetComponent<HtredItem>();

            go.transform.localScale = Vector3.one*0.64f;
            item.HtredValue = attacker.enmity;
            if (!attacker.isLeft)
            {
                Vector3 lScale = go.transform.localScale;
                // Right-side items are mirrored on x, and the label is flipped back so its text
                // still reads normally.
                lScale.x *= -1;
                go.transform.localScale = lScale;
                item.label_htredValue.transform.localScale = new Vector3(-1, 1, 1);
            }
            if (!attacker.isAlive)
            {
                item.die.gameObject.SetActive(true);
            }
            else
            {
                item.die.gameObject.SetActive(false);
            }
            htredList.Add(item);
        }
    }

    void SortHtredHead(List<HtredItem> htredList,List<Transform> posList)
    {
        htredList.Sort(Comparison);
        // The list is sorted from high to low, so item 0 holds the top value. The list must not be
        // empty.
        int hv = htredList[0].HtredValue;
        for (int i = 0; i < htredList.Count; i++)
        {
            // Items beyond the number of slots keep their place and their bar value.
            if(i>=posList.Count)
            {
                break;
            }
            htredList[i].transform.position = posList[i].position;
            htredList[i].SetBarColor(i + 1);
            // Square-root scaling: with a top value of 400 and a value of 100, the bar shows 10/20
            // = 0.5.
            float value = Mathf.Sqrt(htredList[i].HtredValue * 1f) / Mathf.Sqrt(hv * 1f);
            htredList[i].SetbarValue(value);
        }
    }


    public void UpdateHtred(BattleLine bl)
    {
        UpdateHtredOne(bl.attacker);
        foreach (var aks in bl.defencers)
        {
            UpdateHtredOne(aks);
        }
        foreach (var aks in bl.subAttacker)
        {
            UpdateHtredOne(aks);
        }
        SortHtredHead(leftHtredList, leftList);
        SortHtredHead(rightHtredList, rightList);
    }

    void UpdateHtredOne(AttackerSnap aks)
    {
    }

    /// <summary>
    /// Sorts from high to low. List.Sort is not stable, so items with equal enmity may change order
    /// between sorts.
    /// </summary>
    int Comparison(HtredItem a, HtredItem b)
    {
        if (a.HtredValue > b.HtredValue)
        {
            return -1;
        }
        else if (a.HtredValue == b.HtredValue)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }
}
