/*
 * Drives a role's ring panel. Init loads prices from XmlSysConfig.FuncMall, wires the
 * confirm-panel buttons and asks ReqRoleRing for the role's current slots and its pending random
 * offers. A slot with effect id 0 is locked, and clicking it offers a paid unlock; clicking an
 * open slot makes it the target. Refresh fetches new offers, and OnClickOK sends a random
 * selection, which a coroutine animates before a panel lets the player keep the result or retry.
 * selectHaveAttr is the shared target slot that unlock, selection and confirmation all act on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sophistication : RoleTab, IRoleTab
{
	public int roleId;
	/// <summary>
	/// Static guard so the shared attributeInfo table is filled once across all instances; a second
	/// Add of the same key would throw.
	/// </summary>
	private static bool flag= false;
	private ReqRoleRing req = new ReqRoleRing();          
	private RingPassiveSkill rps;       
	private List<RingPassiveSkill> newList;
	private Dictionary<string, FuncMall> funcMallList;
	private RingPassiveSkill tempSkill;
	private int tempIndex;
	public UILabel refreshCoin;
	public UILabel refreshGoden;
	public UILabel label_youngManComeRefresh;
	public UISprite helpBtn;
	public GameObject helpPanel;
	public GameObject helpPanelMask;
	public GameObject bottomPanel;
	public GameObject ok;
	public GameObject confirmFramePanel;                                             //开光完成弹板
	public GameObject okBtn;                                        //ok界面ok按钮
	public GameObject reTryBtn;                                     //重新燃灯按钮
	public UILabel confirmDes;                                      //开光完成界面文字框
	public List<RefreshAttrubute> haveAttr;
	public List<RefreshAttrubute> newAttr;
	public RefreshAttrubute selectHaveAttr;                 //已有属性选择
	public static Dictionary<int, string> attributeInfo = new Dictionary<int, string>();
	public UIButton btnConfirm;
	public GameObject MaskPanel;
	private MonoBehaviour helpActiveScript;
	private AppearEffect ae = new AppearEffect(AppearType.SHRINK);

	/// <summary>
	/// With flag true, a repeat call with the same RoleConfig reference returns before anything
	/// reloads; passing false forces a reload. isHave is not read.
	/// </summary>
	public void Init(RoleConfig pr,bool isHave,bool flag=true)
    {
		if(flag && pr== playConfig)
		{
			return;
		}
        playConfig = pr;
        // Must be set before SetRefreshPrice, which reads it.
        funcMallList = XmlSysConfig.FuncMall;
        SetRefreshPrice();
        roleId = pr.id;
        UIEventListener.Get(okBtn).onClick = OnClickOkBtn;
        UIEventListener.Get(reTryBtn).onClick = OnClickReTryBtn;
        UIEventListener.Get(helpBtn.gameObject).onClick = OnTouchHelp;                          //帮助
        InitDic(attributeInfo);
        ReqRoleRing r = new ReqRoleRing();
        // The reply arrives in GetArribute with the current slots and the pending offers.
        r.View(GetArribute, pr.id);
	}

    private void OnTouchHelp(GameObject obj)
    {
        ae.EasyTurnIn(helpPanel, ref helpActiveScript);
    }

    private void OnTouchHelpMask(GameObject go)
    {
        ae.EasyTurnOut(helpPanel, ref helpActiveScript);
    }

    /// <summary>
    /// The key suffix is level / 10 with integer division, so level 27 reads RING_FRESH-2. With no
    /// matching entry the label is left as is and 0 is returned.
    /// </summary>
    private int SetRefreshPrice()
    {
        FuncMall funcMall = null;

        //元宝
        if (funcMallList.TryGetValue("RING_FRESH-" + UserInstance.UserData.level / 10, out funcMall))
        {
            refreshCoin.text = funcMall.price.ToString();
        }

        if (funcMall != null)
            return funcMall.price;
        return 0;
    }
    static public void InitDic(Dictionary<int, string> Info)
    {
        if (flag == false)
        {
            Info.Add(0, "Unopend");
            Info.Add(32000, "NUll");
            Info.Add(32001, "ATK");
            Info.Add(32002, "DEF");
            Info.Add(32003, "HP");
            Info.Add(32004, "SPD");
			Info.Add(32005, "HIT");
            Info.Add(32006, "AGI");
            Info.Add(32007, "CRT");
            Info.Add(32008, "DCRT");
            Info.Add(32010, "Frozen");
            Info.Add(32011, "Poison");
            Info.Add(32012, "Dizz");
            Info.Add(32013, "Confus");
            Info.Add(32014, "Burn");
            flag = true;
        }

    }

    /// <summary>
    /// Only slots present in both haveAttr and have are filled. An effect id of 0 gets the unlock
    /// handler; any other id gets the select handler.
    /// </summary>
    private void GetArribute(List<RingPassiveSkill> have, List<RingPassiveSkill> random)            //获取到属性
    {
        for (int i = 0; i < haveAttr.Count; i++)
        {
            if (i >= have.Count)
                continue;
           
            haveAttr[i].Init(have [i]);
            if (have [i].effectId == 0)
            {
                UIEventListener.Get(haveAttr[i].gameObject).onClick = OnClickLockAttr;
            }
            else
            {
                UIEventListener.Get(haveAttr[i].gameObject).onClick = OnClickNotLockAttr;
            }
        }

        RefreshSkill(random);
    }

    #region 点击已解锁的属性按钮
    /// <summary>
    /// Clears the highlight on every opened slot, then marks the clicked one as the target. It also
    /// remembers that slot so Unlock can restore it.
    /// </summary>
    void OnClickNotLockAttr(GameObject go)
    {
        foreach (RefreshAttrubute attribute in haveAttr)
        {
            if (attribute.RefreshRingPS.effectId != 0)
            {
                attribute.ResetBg();
            }
        }
        selectHaveAttr = go.GetComponent<RefreshAttrubute>();
        lastSelectedGo = go;
        go.GetComponent<UISprite>().spriteName = "attribute_bg_04";
    }
    #endregion
    GameObject lastSelectedGo;  
    #region 点击没有解锁的属性按钮
    void OnClickLockAttr(GameObject go)
    {
        // Slot objects are named "AttrItem N". GetSelectIndex turns N into a zero-based index,
        // which also picks the RING_DOCK price entry.
        int index = GetSelectIndex(go.name);
        int jewelNum = XmlSysConfig.FuncMall["RING_DOCK-" + index].price;
        // Kept so Unlock can report this spend once the asynchronous reply comes back.
        holePrice = jewelNum;
        GlobalManager.instance.messageController.Show("Confirm", "This time we need to consume " + jewelNum + " gold.", () => 
        {
            // The target changes only after the player confirms.
            selectHaveAttr = go.GetComponent<RefreshAttrubute>();
            req.Unlock(Unlock, roleId, index);
        });
    }
    #endregion
    int holePrice;
    /// <summary>
    /// On success the slot shows as opened with effect id 32000 and switches to the select handler.
    /// If a slot was picked earlier through OnClickNotLockAttr, the target then reverts to it.
    /// </summary>
    void Unlock(bool b)
    {
        if (b)
        {
			if (selectHaveAttr != null)
			{
				RingPassiveSkill rps = new RingPassiveSkill();
				rps.effectId = 32000;
				selectHaveAttr.Init(rps);
				UIEventListener.Get(selectHaveAttr.gameObject).onClick = OnClickNotLockAttr;
			}

			GlobalManager.instance.dataEyeController.DiamondLost(DataEyeController.ProduceSource.BuySophisticationHole, holePrice);
		}

		if (lastSelectedGo != null)
		{
			selectHaveAttr = lastSelectedGo.GetComponent<RefreshAttrubute>();
		}
    }

    public void Refresh()
    {
        req.RandomFresh(CallBackRefresh, roleId);
    }

    void CallBackRefresh(List<RingPassiveSkill> list)
    {
        GlobalManager.instance.dataEyeController.GoldLost(DataEyeController.ProduceSource.SophisticationRefresh, SetRefreshPrice());
        RefreshSkill(list);
    }

    /// <summary>
    /// A null or empty list means no offers are pending. Every offer slot is cleared, the price
    /// uses the four-offer entry and the prompt label is shown, which OnClickOK checks.
    /// </summary>
    void RefreshSkill(List<RingPassiveSkill> list)
    {
        if(list == null || list.Count <= 0)
        {
            this.SetRefreshGoden(4);
            for(int i = 0; i < newAttr.Count; i++)
            {
                newAttr[i].Init(null);
                newAttr[i].GetComponent<UISprite>().spriteName = "null";
            }
            label_youngManComeRefresh.gameObject.SetActive(true);
        }
        else
        {
            this.SetRefreshGoden(list.Count);
            label_youngManComeRefresh.gameObject.SetActive(false);
            for (int i = 0; i < newAttr.Count; i++)
            {
                if (list == null || i >= list.Count)
                {
                    newAttr[i].Init(null);
                }
                else
                {
                    newAttr[i].Init(list[i]);
                }
            }
        }
    }
    
    /// <summary>
    /// The key depends on the offers left: 4 offers read RING-SELECT-0 and 1 offer reads
    /// RING-SELECT-3. A missing key returns -1.
    /// </summary>
    int SetRefreshGoden(int i)
    {
        string str = "RING-SELECT-" + (4 - i);
        FuncMall funcMall = null;

        if (funcMallList.TryGetValue(str, out funcMall))
        {
            refreshGoden.text = funcMall.price.ToString();
            Debug.Log("FuncMall.RING_SELECT:" + funcMall.price);
            return funcMall.price;
        }
        return -1;
    }

    public void OnClickOK(GameObject go)
    {
        if (selectHaveAttr == null)
        {
            GlobalManager.instance.msgToastController.Show("Please select attr!");
            return;
        }
        // The prompt label is only visible while no offers are pending.
        if(label_youngManComeRefresh.gameObject.activeSelf)
        {
            GlobalManager.instance.msgToastController.Show("You haven't refreshed it yet.");
            return;
        }
        string attrName = selectHaveAttr.name;
        int selectIndex = GetSelectIndex(attrName);
        req.RandomSelect(RandomSelect, roleId, selectIndex);
    }

    /// <summary>
    /// 获取已有属性中，选中的序号
    /// </summary>
    int GetSelectIndex(string str)
    {
        // For "AttrItem 2" this yields 1; a name with no number after the prefix makes int.Parse
        // throw.
        str = str.Replace("AttrItem ", string.Empty);
        int result = int.Parse(str);
        result--;       //result 0~2
        return result;
    }
    int index;
    /// <summary>
    /// A negative index is only logged. Otherwise the highlight runs 12 + index steps, and the
    /// spend is priced with the key for newList.Count + 1 offers.
    /// </summary>
    void RandomSelect(int index, RingPassiveSkill rps, List<RingPassiveSkill> newList)
    {
        MaskPanel.SetActive(true);
        if (index >= 0)
        {
            int time = 0;
            time = 12 + index;

            StartCoroutine(StarRandrom(time, rps, newList));
            if (roleShow != null)
            {
                roleShow.isRefresh = false;
            }

            GlobalManager.instance.dataEyeController.DiamondLost(DataEyeController.ProduceSource.SophisticationBuy, this.SetRefreshGoden(newList.Count + 1));
        }
        else
        {
            Debug.Log("返回异常");
        }
    }
    /// <summary>
    /// Every 0.1 s the slot at index is highlighted and index advances, going back to 0 once it
    /// passes newList.Count. With num = 12 the loop runs 13 steps. After a one-second pause the
    /// mask is lifted and the price for the remaining offers is read.
    /// </summary>
    IEnumerator StarRandrom(int num, RingPassiveSkill rps, List<RingPassiveSkill> newList)
    {
        SetButtonEnable(false);
        index = 0;
        while (num >= 0)
        {
            yield return new WaitForSeconds(0.1f);
            ChangeColorItem(index);
            index++;
            if (index > newList.Count)
            {
                index = 0;
            }
            num--;
        }
        yield return new WaitForSeconds(1f);
        MaskPanel.SetActive(false);
        int diamond = this.SetRefreshGoden(newList.Count);
        // If offers remain, the player chooses between retry and keep. If none remain, the result
        // is applied at once and the panel is shown and hidden in the same frame.
        if (newList.Count >= 1)
        {
            bottomPanel.SetActive(false);
            confirmFramePanel.SetActive(true);
            confirmDes.text = "Are you satisfied with the selected results? If you are not satisfied, you can spend " + diamond + " dragon to remove the present one more time. ";
            ShowDelegate(
                 () =>
                 {
                     string attrName = selectHaveAttr.name;
                     int selectIndex = GetSelectIndex(attrName);
                     // Steps the highlight index back by one, with 0 becoming 3.
                     index = index == 0 ? 3 : index -1;
                     RefreshSkill(newList);
                     // A retry resends the selection for the same slot, which re-enters
                     // RandomSelect and starts a new animation.
                     req.RandomSelect(RandomSelect, roleId, selectIndex);
                     bottomPanel.SetActive(true);
                     confirmFramePanel.SetActive(false);
                 }

                , () =>
                {
                    // Keeping the result writes it into the target slot, confirms it with the
                    // server and clears the offers.
                    SelectAttr(rps);
                    RefreshSkill(new List<RingPassiveSkill>());
                    SetButtonEnable(true);
                    bottomPanel.SetActive(true);
                    confirmFramePanel.SetActive(false);
                }
            );
        }
        else
        {
            bottomPanel.SetActive(false);
            confirmFramePanel.SetActive(true);
            this.RefreshSkill(new List<RingPassiveSkill>());
            this.SelectAttr(rps);
            this.SetButtonEnable(true);
            bottomPanel.SetActive(true);
            confirmFramePanel.SetActive(false);
        }
    }

    System.Action actionOk;
    System.Action actionReTry;

    /// <summary>
    /// Only stores the callbacks, and each call replaces the previous pair. They run when the
    /// panel's buttons fire OnClickOkBtn or OnClickReTryBtn.
    /// </summary>
    public void ShowDelegate(System.Action reTry, System.Action ok)
    {
        actionOk = ok;
        actionReTry = reTry;
    }

    #region 开光完成界面按钮
    public void OnClickOkBtn(GameObject go)
    {
        if (actionOk != null)
            actionOk();
    }
    public void OnClickReTryBtn(GameObject go)
    {
        if (actionReTry != null)
            actionReTry();
    }
    #endregion

    void SelectAttr(RingPassiveSkill rps)
    {
        // The target is cleared afterwards, so a slot must be chosen again before the next
        // OnClickOK.
        selectHaveAttr.Init(rps);
        req.Confirm(CallBackConfirm, roleId);
        selectHaveAttr = null;
        RefreshSkill(null);
    }

    void CallBackConfirm(List<RingPassiveSkill> list)
    {

    }
    /// <summary>
    /// An index outside newAttr leaves every offer slot unhighlighted.
    /// </summary>
    void ChangeColorItem(int index)
    {
        foreach (RefreshAttrubute attr in newAttr)
        {
            attr.ResetBg();
        }
        if (index >= 0 && index < newAttr.Count)
        {
            newAttr[index].GetComponent<UISprite>().spriteName = "attribute_bg_03";
        }
    }
    public void SetRoleModelShow(RoleModelShow model)
    {
    }

    /// <summary>
    /// Switches the confirm button's component off while the animation runs, so no new selection
    /// starts.
    /// </summary>
    void SetButtonEnable(bool isEnable)
    {
        btnConfirm.enabled = isEnable;
    }
}
