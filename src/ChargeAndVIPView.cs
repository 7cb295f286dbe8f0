/*
 * Runs the charge-and-VIP screen. InitView stores a static Instance, loads the VIP table and asks
 * the server for mall items and VIP state. The callback fills the header (level sprites, progress
 * toward the next level and the first-charge button) and then shows a panel. A single button
 * toggles between a charge panel, rebuilt from mall items sorted by goodRank, and a VIP panel
 * showing one level's card, where prev and next slide a new card in over 0.5 s. DoRefresh
 * re-queries and always lands on the charge panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChargeAndVIPView : EasyBaseView<ChargeAndVIPController> {

	public static ChargeAndVIPView Instance;
	/// <summary>
	/// Below the cap the code reads the next level's row through _myVipLevel + 1, so row i of
	/// _allVipInfo is treated as VIP level i.
	/// </summary>
	private const int MaxVipLevel = 15;

	public GameObject btnFirstCharge;
	public GameObject btnCharge;
	public UISprite btnChargeText;
    public UILabel btnChargeTextLable;
	public UIProgressBar vipExpBar;
	public UILabel vipExpLabel;
	public UISprite curVIPLevel;
	public UISprite nextVIPLevel;
	public UILabel desLabel;
	public GameObject VIPPanel;
	public GameObject ChargePanel;
	public GameObject ChargeItemPrefab;
	public GameObject VipItemPrefab;
	public GameObject ChargeGrid;
    public UIScrollView ChargeScrollView;
	public GameObject scrollView;
	public GameObject btnNext;
	public GameObject btnPrev;

	/// <summary>
	/// Holds the single VIP card on show. After each slide it is replaced by the card that moved
	/// in.
	/// </summary>
	GameObject _oldVipItem;

	PanelType _nextPanel;
	Vip _myVip;
	List<VipConst> _allVipInfo;
	List<Mall> _mMallInfo;
	int _myVipLevel;
	int _curIndex;
	/// <summary>
	/// Set while a slide runs. Prev and next clicks are ignored until AfterMove clears it.
	/// </summary>
	bool _isMoving;

	public enum PanelType{
		CHARGE,
		VIP
	}

	void Awake(){

	}

	public override void InitView ()
    {
		Instance = this;
        _nextPanel = GetController ().gotoPanel;
        _allVipInfo = XmlSysConfig.GetXmlListByName<VipConst> ();
		new ReqOrder().QueryOrderMall(CallBackMallData);

	}

	void CallBackMallData(List<Mall> mall, Vip vip)
	{
		_mMallInfo = mall;
		_myVip = vip;

        InitTopVipInfo ();
        // Passing null flips _nextPanel, so the starting panel is the opposite of gotoPanel.
        OnClickSwitchVipAndCharge(null);
	}
    void OnEnable()
    {
         ShowOrHideFirstChargeBtn();
    }
	void InitTopVipInfo()
    {
		_myVipLevel = UserInstance.UserData.vipLevel;
		UIEventListener.Get (btnCharge).onClick = OnClickSwitchVipAndCharge;
		UIEventListener.Get (btnFirstCharge).onClick = OnClickFirstCharge;
		UIEventListener.Get (btnNext).onClick = OnClickNext;
		UIEventListener.Get (btnPrev).onClick = OnClickPrevious;

        // Levels 0 and 15 get fixed tips, and the current-level sprite is hidden at 15. Other
        // levels show how much charge remains.
        if (_myVipLevel == 0)
        {
            desLabel.text = LocalizationManager.GetInstance.Get("charge:vipTip1");
        }
		else if (_myVipLevel == MaxVipLevel)
        {
            desLabel.text = LocalizationManager.GetInstance.Get("charge:vipTip2");
			curVIPLevel.gameObject.SetActive(false);
        }
        else
        {
            UpdateDesLabel();
        }
        UpdateTopVipInfo();
    }

    public void UpdateDesLabel()
    {
        // Passes the next level's totalRecharge minus sumCharge into the tip. For example, a
        // threshold of 500 with a sumCharge of 320 passes 180.
        desLabel.text = LocalizationManager.GetInstance.Get("charge:vipTip3",_allVipInfo[_myVipLevel + 1].totalRecharge-UserInstance.UserData.player.sumCharge);
    }

    /// <summary>
    /// 更新顶部VIP数据
    /// </summary>
    void UpdateTopVipInfo()
    {
		// The button is hidden when firstCharge is 2, the same rule ShowOrHideFirstChargeBtn
		// applies on enable.
		btnFirstCharge.SetActive (_myVip.firstCharge != 2);
		if (_myVipLevel == MaxVipLevel)//满级的情况
		{
			vipExpLabel.text = UserInstance.UserData.player.sumCharge + "/" + _allVipInfo[_myVipLevel].totalRecharge;
			vipExpBar.value = 1;
		}else{
			vipExpLabel.text = UserInstance.UserData.player.sumCharge + "/" + _allVipInfo[_myVipLevel + 1].totalRecharge;
			// Fills toward the next level's threshold, so a sumCharge of 320 against 500 gives
			// 0.64. At the cap the bar is simply full.
			vipExpBar.value = (float)UserInstance.UserData.player.sumCharge / (float)_allVipInfo[_myVipLevel + 1].totalRecharge;
		}

		curVIPLevel.spriteName = _myVipLevel.ToString();
		nextVIPLevel.spriteName = _myVipLevel == MaxVipLevel? MaxVipLevel.ToString() :(_myVipLevel + 1).ToString();
    }
    
	/// <summary>
	/// Shows the or hide first charge button.
	/// </summary>
	void ShowOrHideFirstChargeBtn()
    {
        //状态1是可领取，状态2是已领取
        if (UserInstance.instance.playerExtra.vip.firstCharge == 2)
        {
            btnFirstCharge.SetActive(false);
            btnFirstCharge.GetComponent<UIButton>().SetRedPoint(false);
        }
        else
        {
            if (UserInstance.instance.playerExtra.vip.firstCharge == 1)
            {
                btnFirstCharge.GetComponent<UIButton>().SetRedPoint(true);
            }
            btnFirstCharge.SetActive(true);
        }
    }

	void InitVipPanel(int index)
	{
		// The index is a table row from 0 to 15. The found value is compared with 0, which Find
		// yields when nothing matches, so a non-zero result means that level is in vipBonus.
		if(index < 0 || index > MaxVipLevel)
			return;

		if(_oldVipItem != null)
		{
			Destroy(_oldVipItem);
		}
		
		_oldVipItem = NGUITools.AddChild(scrollView, VipItemPrefab);
		bool isReceive = _myVip.vipBonus.Find(a => a == _allVipInfo[index].vipLevel) != 0;
		_oldVipItem.GetComponent<VipItem>().Init(_allVipInfo[index],isReceive);
		_oldVipItem.transform.localPosition = Vector3.zero;
		_oldVipItem.SetActive(true);
	}

	void BeforMove(int index,bool isFromLeft)
	{
		if(index < 0 || index > MaxVipLevel)
			return;

		// Coming from the left, the new card starts at x -750 and the old one leaves to +750.
		// Coming from the right, the directions are reversed.
		Vector3 go_newppos = isFromLeft? new Vector3(-750, 0, 0) : new Vector3(750, 0, 0);//左进右出
		Vector3 go_on = new Vector3(0, 0, 0);
		Vector3 go_oldpos = isFromLeft? new Vector3(750, 0, 0) : new Vector3(-750, 0, 0);


		GameObject go = NGUITools.AddChild(scrollView, VipItemPrefab);
		bool isReceive = _myVip.vipBonus.Find(a => a == _allVipInfo[index].vipLevel) != 0;
		go.GetComponent<VipItem>().Init(_allVipInfo[index],isReceive);
		go.transform.localPosition = go_newppos;
		go.SetActive(true);

		TweenPosition tween_new = go.GetComponent<TweenPosition>();
		tween_new.from = go_newppos;
		tween_new.to = go_on;
		tween_new.duration = 0.5f;

		// The old card's tween is rewound and gets an onFinished handler that calls AfterMove.
		// Because that card is then destroyed, handlers do not pile up across slides.
		TweenPosition tween_del = _oldVipItem.GetComponent<TweenPosition>();
		tween_del.from = go_on;
		tween_del.to = go_oldpos;
		tween_del.duration = 0.5f;
		
		tween_del.ResetToBeginning();
		EventDelegate.Add(tween_del.onFinished, () => {
			AfterMove(go);
		});
		_isMoving = true;
		tween_new.PlayForward();
		tween_del.PlayForward();
	}

	void AfterMove(GameObject go)
	{
		if(go == null || _oldVipItem == null)
			return;

		// The incoming card becomes _oldVipItem before the outgoing one is destroyed, so the next
		// slide tweens the card now on show.
		GameObject temp = _oldVipItem;
		_oldVipItem = go;
		DestroyImmediate(temp);
		_isMoving = false;
	}

	void UpdateChargePanel()
	{
		// Clears and rebuilds the items on every switch. An item whose Init returns false is
		// destroyed and skipped.
		GameTool.DeleteGridChild(ChargeGrid);
		SortMallInfo ();
		for(int i = 0; i < _mMallInfo.Count; ++i)
        {
            GameObject go = NGUITools.AddChild(ChargeGrid, ChargeItemPrefab);
            bool isOk = go.GetComponent<ChargeItem>().Init(_mMallInfo[i], _myVip);
            if (!isOk)
            {
                Destroy(go);  
                continue;
            }
			go.SetActive(true);
        }
        // Objects passed to Destroy stay until the frame's update ends, so the grid is
        // repositioned at the end of the frame, after they are gone.
        StartCoroutine(DelayRePosition());
       
		ChargeScrollView.ResetPosition ();
		
    }
    IEnumerator DelayRePosition()
    {
        yield return new WaitForEndOfFrame();
        ChargeGrid.GetComponent<UIGrid>().Reposition();
        
    }

	/// <summary>
	/// Sorts _mMallInfo in place by ascending goodRank with a selection sort. For example, ranks
	/// [3,1,2] become [1,2,3]. Items with equal ranks may swap order.
	/// </summary>
	void SortMallInfo()
	{
		int count = _mMallInfo.Count;
		for(int i = 0; i < count; ++i)
		{
			int minIndex = i;
			for(int j = i + 1; j < count; ++j)
			{
				if(_mMallInfo[j].goodRank < _mMallInfo[minIndex].goodRank)
				{
					minIndex = j;
				}
			}
			if(i == minIndex)
				continue;
			
			Mall temp = _mMallInfo[i];
			_mMallInfo[i] = _mMallInfo[minIndex];
			_mMallInfo[minIndex] = temp;
		}
	}

	public void DoRefresh()
	{
		_nextPanel = PanelType.CHARGE;
		new ReqOrder ().QueryOrderMall (CallBackMallData);
	}

	/// <summary>
	/// _nextPanel names the panel the button switches to next, not the one on show.
	/// </summary>
	void OnClickSwitchVipAndCharge(GameObject go)
	{
		// The charge branch rebuilds the item list each time. The VIP branch opens on the player's
		// level, at least 1, and sets _curIndex to match so prev and next start from there.
		if(_nextPanel == PanelType.CHARGE)
		{
			ChargePanel.SetActive(true);
			VIPPanel.SetActive(false);
			_nextPanel = PanelType.VIP;
			btnChargeText.spriteName = "VIP";
            btnChargeTextLable.text="VIP";
            UpdateChargePanel ();
		}
		else
		{
			ChargePanel.SetActive(false);
			VIPPanel.SetActive(true);
			_nextPanel = PanelType.CHARGE;
            btnChargeText.spriteName = "recharge";
            btnChargeTextLable.text = "recharge";
			InitVipPanel(_myVipLevel < 1? 1 : _myVipLevel);
            _curIndex = _myVipLevel < 1 ? 1 : _myVipLevel;
		}
	}

	static void OnClickFirstCharge(GameObject go)
	{
        UIManager.instance.NextMoudle(new FirstChargeController());
	}

	void OnClickPrevious(GameObject go)
	{
		if(_isMoving)
			return;
		
		int lastIndex = _curIndex - 1;
		// The arrows navigate rows 1 to 15, so row 0 is never shown.
		if(lastIndex < 1 || lastIndex > MaxVipLevel)
			return;

		BeforMove(lastIndex,true);
		_curIndex = lastIndex;
	}

	void OnClickNext(GameObject go)
	{
		if(_isMoving)
			return;
		
		int nextIndex = _curIndex + 1;
		if(nextIndex < 1 || nextIndex > MaxVipLevel)
			return;

		BeforMove(nextIndex,false);
		_curIndex = nextIndex;
	}

    public override void ClickBack()
    {
        // The handlers are detached and the reposition coroutine is stopped before the base view
        // handles back.
        UIEventListener.Get(btnCharge).onClick -= OnClickSwitchVipAndCharge;
        UIEventListener.Get(btnFirstCharge).onClick -= OnClickFirstCharge;
        UIEventListener.Get(btnNext).onClick -= OnClickNext;
        UIEventListener.Get(btnPrev).onClick -= OnClickPrevious;
        StopAllCoroutines();
        base.ClickBack();
    }







}
