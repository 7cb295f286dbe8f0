/*
 * Drives one row of a friends list: it fills the row's name, level, head icon and face title from
 * a PlayerFriendInfo and shows the buttons that fit the list type chosen by the parent
 * FriendsView. InitView must run first, because it stores the friend record and the parent view
 * that every click handler and server callback reads. Each click sends a request, and the matching
 * callback writes the new state back into the shared friend record and swaps buttons for status
 * markers. Some callbacks also change counters on the parent view or make it reload the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendsItem : MonoBehaviour
{
	public UILabel lbName;			//玩家名
	public UILabel lbLevel;			//玩家等级
	public UITexture spIcon;		//玩家头像
	public UISprite spFaceTitle;	//颜值称号
	public GameObject goBtnDollHouse;		//前往娃娃屋
	public GameObject goBtnPVP;		//PVP
	public GameObject goBtnGetEnergy;	//获取体力
	public GameObject goBtnGiveEnergy;	//赠送体力
	public GameObject goBtnAddFriend;	//添加好友
	public GameObject goBtnReject;	//拒绝
	public GameObject goBtnPass;	//同意
	public GameObject goEnergyGeted;	//已领取
	public GameObject goEnergyGived;	//已赠送
	public GameObject goApplied;	//已申请
	public GameObject goRejected;	//已拒绝
	public GameObject goBtnSendItem;//可赠送物品
	public FriendSend sendItemPanel;
	public GameObject goSos;//sos标志

	/// <summary>
	/// Set by InitView; callbacks write receiveState, giveState and state into this same object, so
	/// later reads see the updated state.
	/// </summary>
	private PlayerFriendInfo _mFriendInfo;
	/// <summary>
	/// Parent list view, read for friend and energy counters and its grid, and written by the
	/// energy paths.
	/// </summary>
	private FriendsView _mFriendView;//父节点
    #region Init
    /// <summary>
    /// 初始化view
    /// </summary>
    public void InitView(PlayerFriendInfo friendInfo, FriendsView friendView, FriendsView.OnClickType clickType)
	{
		// On a null argument nothing is bound and both fields stay unset, so the row shows no
		// data.
		if (friendInfo == null || friendView == null) {
			Debug.LogError("paramer is wrong");
			return;
		}
		_mFriendInfo = friendInfo;
		_mFriendView = friendView;
		goBtnDollHouse.GetComponent<UITexture> ().mainTextureLater = "UI/Common/icon_dollhouse_01";
		lbName.text = friendInfo.name;
		// A level of 15 displays as "Lv.15".
		lbLevel.text = "Lv." + friendInfo.level;
		spIcon.mainTextureLater = "Icos/BigHeadIco/"+friendInfo.head;
		spFaceTitle.spriteName = GameTool.GetFaceTitle(friendInfo.sex,friendInfo.faceLevel);
		
		// The whole row is the click target for opening the player's details.
		UIEventListener.Get (this.gameObject).onClick = OnClickIcon;
		UIEventListener.Get (goBtnDollHouse).onClick = OnClickDollHouse;
		UIEventListener.Get (goBtnPVP).onClick = OnClickPvp;
		UIEventListener.Get (goBtnSendItem).onClick = OnClickSendItem;
		// The list type picks the extra buttons; any other value leaves only the common buttons
		// wired here.
		switch (clickType) {
		case FriendsView.OnClickType.Friends:
			{
				UpdateFriendButton(friendInfo);
			}
			break;
		case FriendsView.OnClickType.AddFriend:
			{
				UpdateAddFriendButton(friendInfo);
			}
			break;
		case FriendsView.OnClickType.AccostFriend:
			{
				UpdateAccostFriendButton(friendInfo);
			}
			break;
		}
		// Any nonzero sosStatus shows the marker; status 2 also plays its scale tween forward.
		bool isSos = friendInfo.sosStatus == 0?false:true;
		goSos.SetActive (isSos);
		if (friendInfo.sosStatus == 2) {
			var twsSos = goSos.GetComponent<TweenScale>();
			twsSos.PlayForward();
		}
	}

	/// <summary>
	/// 刷新已添加model.
	/// </summary>
	/// <param name="friendInfo">Friend info.</param>
	private void UpdateFriendButton(PlayerFriendInfo friendInfo)
	{
		// Only accepted friends get energy and send-item controls; other states change nothing
		// here.
		if (friendInfo.state == (int)Common.Relation.Accepted) {
			//查看体力状态
			if (friendInfo.receiveState == 1 && _mFriendView.curGetEnergyCount <= 20 )
			{
				//可领取
				UIEventListener.Get (goBtnGetEnergy).onClick = OnClickGetEnergy;
				// Needs receiveState 1 and a view count of at most 20. With receiveState 1 and a
				// count of 21, no branch runs, so the button keeps its prefab state.
				goBtnGetEnergy.SetActive(true);
			}
			else if (friendInfo.receiveState == 0 )
			{
				goBtnGetEnergy.SetActive(false);
			}
			else if (friendInfo.receiveState == 2 )
			{
				//已领取
				goEnergyGeted.SetActive(true);
			}
			//查看赠送状态
			if (friendInfo.giveState == 10)
			{
				//可赠送
				UIEventListener.Get (goBtnGiveEnergy).onClick = OnClickGiveEnergy;
				goBtnGiveEnergy.SetActive(true);
			}
			// Each row built with giveState 11 adds one to the view's sent counter, so that total
			// follows how many such rows the view builds.
			if (friendInfo.giveState == 11 )
			{
				//已赠送
				_mFriendView.curSendEnergyCount += 1;
				goEnergyGived.SetActive(true);
			}
			// Shown for every accepted friend, whatever the energy states are.
			goBtnSendItem.SetActive(true);
		} 
	}
	/// <summary>
	/// 刷新添加好友model.
	/// </summary>
	/// <param name="friendInfo">Friend info.</param>
	private void UpdateAddFriendButton(PlayerFriendInfo friendInfo)
	{
		// After the add button is set up, the code still falls through to UpdateFriendButton, so
		// accepted players in this list also get friend controls.
		if (friendInfo.state == (int)Common.Relation.CannotAccost) {
			UIEventListener.Get (goBtnAddFriend).onClick = OnClickAddFriend;
			goBtnAddFriend.SetActive(true);
		}
		UpdateFriendButton (friendInfo);
	}

	/// <summary>
	/// 刷新待添加model.
	/// </summary>
	/// <param name="friendInfo">Friend info.</param>
	private void UpdateAccostFriendButton(PlayerFriendInfo friendInfo)
	{
		// Applied is also the state that CallBackReject writes, so a rebuilt row keeps showing the
		// rejected marker.
		if (friendInfo.state == (int)Common.Relation.Applied) {
			//已拒绝
			goRejected.SetActive(true);
		} else if (friendInfo.state == (int)Common.Relation.Accepting) {
			UIEventListener.Get (goBtnReject).onClick = OnClickReject;
			goBtnReject.SetActive(true);
		}
		// The pass button is wired and shown for every state, including Applied.
		UIEventListener.Get (goBtnPass).onClick = OnClickPass;
		goBtnPass.SetActive(true);
	}
#endregion
    #region Click
    #region 总按钮
    /// <summary>
    /// 点击头像弹出朋友详情
    /// </summary>
    private void OnClickIcon(GameObject go)
	{
		GlobalManager.instance.otherPlyerInfoController.ShowOtherPlayerInfo (_mFriendInfo.playerId,this);
	}

	/// <summary>
	/// 点击转到娃娃屋
	/// </summary>
	private void OnClickDollHouse(GameObject go)
	{
		ReqDollHouse reDH = new ReqDollHouse();
		// Looks up houses by playerId; the result goes to GetFriendHouseDataCall.
		reDH.QueryOthersHouses(GetFriendHouseDataCall,_mFriendInfo.playerId);
	}
    /// <summary>
    /// 点击进行pvp
    /// </summary>
    private void OnClickPvp(GameObject go)
	{
		if (_mFriendInfo != null) {
			ReqPlayerFriend reqPlayerFriend = new ReqPlayerFriend ();
			reqPlayerFriend.StartFight (CallBackGetBattleField, _mFriendInfo.playerId);
		} else
			GlobalManager.instance.msgToastController.Show ("此人不存在");
	}

	/// <summary>
	/// 进入赠送物品界面
	/// </summary>
	private void OnClickSendItem(GameObject go)
	{
		sendItemPanel.gameObject.SetActive (true);
		// The panel is activated before it is initialised with the target playerId.
		sendItemPanel.InitPanel (_mFriendInfo.playerId);
	}
    #endregion

    #region 已添加
    /// <summary>
    /// 点击获取体力.
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickGetEnergy(GameObject go)
	{
		ReqPlayerFriend reqPlayerFriend = new ReqPlayerFriend ();
		// The energy, reject and agree requests use the record's id field, while navigation, fight
		// and accost use playerId.
		reqPlayerFriend.GetEnergy (CallBackGetEnergy, _mFriendInfo.id);
	}
	
	/// <summary>
	/// 点击赠送体力.
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickGiveEnergy(GameObject go)
	{
		ReqPlayerFriend reqPlayerFriend = new ReqPlayerFriend ();
		reqPlayerFriend.GiveEnergy (CallBackGiveEnergy, _mFriendInfo.id);		
	}
    #endregion

    #region 型格添加好友
    private void OnClickAddFriend(GameObject go)
	{
		// The check uses <=, so with a maximum of 50 a count of 50 still sends the request and 51
		// shows the ceiling prompt.
		if (_mFriendView.curFriendCount <= UserInstance.UserData.maxFriendCount) {
			ReqPlayerFriend reqPlayerFriend = new ReqPlayerFriend ();
			reqPlayerFriend.Accost (CallBackAddFriend, _mFriendInfo.playerId);		
		} else {
			_mFriendView.OnAddFriendCeiling ();
		}
	}
    #endregion

    #region 待添加
    /// <summary>
    /// 拒绝申请
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickReject(GameObject go)
	{
		ReqPlayerFriend reqPlayerFriend = new ReqPlayerFriend ();
		reqPlayerFriend.Reject (CallBackReject, _mFriendInfo.id);		
	}

	/// <summary>
	/// 通过验证
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickPass(GameObject go)
	{
		if (_mFriendView.curFriendCount <= UserInstance.UserData.maxFriendCount) {
			ReqPlayerFriend reqPlayerFriend = new ReqPlayerFriend ();
			reqPlayerFriend.Agree (CallBackPass, _mFriendInfo.id);
		} else {
			_mFriendView.OnAddFriendCeiling ();
		}
	}
#endregion
    #endregion
    /// <summary>
    /// 从父节点中移除自己
    /// </summary>
    public void RemoveSelf()
	{
		// Unity's Destroy completes at the end of the frame, so the grid gets repositionNow set as
		// well as an immediate Reposition call.
		Destroy (this.gameObject);
		_mFriendView.grid.repositionNow = true;
		_mFriendView.grid.Reposition ();
	}

#region 服务器请求返回（已添加）
	/// <summary>
	/// 获取体力的回调
	/// </summary>
	/// <param name="getSuccessed">If set to <c>true</c> get successed.</param>
	private void CallBackGetEnergy(bool getSuccessed)
	{
		if (!getSuccessed)
			return;
		// The view's count of energy taken rises by one, and its count of energy still to take
		// drops by one.
		_mFriendView.SetGetEnergyCount (1);
		_mFriendInfo.receiveState = 2;
		goEnergyGeted.SetActive (true);
		goBtnGetEnergy.SetActive (false);
		_mFriendView.CanGetEnergyCount--;
		// For example, when CanGetEnergyCount goes from 1 to 0, the friends list is reloaded.
		if(_mFriendView.CanGetEnergyCount <= 0)
			_mFriendView.UpdateData(FriendsView.OnClickType.Friends);

	}
	
	/// <summary>
	/// 赠送体力的回调
	/// </summary>
	/// <param name="sendSuccessed">If set to <c>true</c> send successed.</param>
	public void CallBackGiveEnergy(bool sendSuccessed)
	{
		if (!sendSuccessed)
			return;
		// 11 is the value UpdateFriendButton reads as already given when the row is rebuilt.
		_mFriendInfo.giveState = 11;
		goEnergyGived.SetActive (true);
		goBtnGiveEnergy.SetActive (false);
	}
#endregion
#region 服务器请求返回（未添加）
	/// <summary>
	/// 添加好友的回调
	/// </summary>
	/// <param name="addSuccessed">If set to <c>true</c> add successed.</param>
	private void CallBackAddFriend(bool addSuccessed)
	{
		if (!addSuccessed)
			return;

		// On a rebuild, UpdateAddFriendButton shows the add button only for CannotAccost, so an
		// Applying row no longer offers it.
		_mFriendInfo.state = (int)Common.Relation.Applying;
		goApplied.SetActive(true);
		goBtnAddFriend.SetActive(false);
	}

	/// <summary>
	/// 拒绝的回调
	/// </summary>
	/// <param name="rejectSuccessed">If set to <c>true</c> reject successed.</param>
	private void CallBackReject(bool rejectSuccessed)
	{
		if (!rejectSuccessed)
			return;

		_mFriendInfo.state = (int)Common.Relation.Applied;
		goRejected.SetActive(true);
		goBtnReject.SetActive(false);
	}

	/// <summary>
	/// 通过的回调
	/// </summary>
	/// <param name="agreeSuccessed">If set to <c>true</c> agree successed.</param>
	private void CallBackPass(bool agreeSuccessed)
	{
		if (!agreeSuccessed)
			return;	
		// The view reloads the pending list first, then this row destroys itself.
		_mFriendView.UpdateData (FriendsView.OnClickType.AccostFriend);
		Destroy (this.gameObject);
	}
#endregion

	//请求战场数据回调
	private void CallBackGetBattleField(BattlePosInfo bpi)
	{
		// The battle data is stored in the static BattleInstance, and its progressId is then
		// replaced by the friend's playerId before the PVP battle type is launched.
		BattleInstance.PosInfo = bpi;
		BattleInstance.PosInfo.progressId = _mFriendInfo.playerId;
		BattleBeforeLoadingController bblc = new BattleBeforeLoadingController ();
		bblc.battleType = RoleExecuteType.PVP_FREND_PK;
		bblc.TurnBattle();
	}

	//进入好友屋
	
	private void GetFriendHouseDataCall(List<DollHouse> dollHouseList, List<PlayerRoleGarment> playerRoleGarment)
	{
		// With an empty house list the player gets a message and no navigation happens.
		if (dollHouseList.Count > 0)
		{
			GlobalManager._instance.GoToDollHouse (dollHouseList,playerRoleGarment,_mFriendInfo,false);
		}
		else 
			GlobalManager.instance.messageController.Show("对方没有娃娃屋！");
	}

    /// <summary>
    /// Returns the playerId held by the record that InitView stored.
    /// </summary>
    public long GetPlayerID()
    {
        return _mFriendInfo.playerId;
    }
}
