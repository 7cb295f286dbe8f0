using System;
using System.Collections.Generic;

/// <summary>
/// Activity centre routes (ActivityCenterView, ActivityItem): growth fund, cumulative charge and
/// spend rewards, heat reward, daily VIP gift, exchange, charge feedback, charge sign-in and the
/// lucky draw. The
/// handler's name is not written in the client; it is taken from the class name, as for the other
/// request classes (ReqSevenDays and G:SevenDaysHandler).
/// </summary>
public class ReqActivity : AbsRequest
{
	public ReqActivity()
	{
	}
	/// <summary>
	/// G:ActivityHandler.queryFullActivity
	/// </summary>
	public void QueryFullActivity(Action<FullActivityInfo> action) {
		Send(action, 
			"G:ActivityHandler.queryFullActivity", 
			new object[0]);
	}
	/// <summary>
	/// G:ActivityHandler.buyFund
	/// </summary>
	public void BuyFund(Action<FullActivityInfo> action) {
		Send(action, 
			"G:ActivityHandler.buyFund", 
			new object[0]);
	}
	/// <summary>
	/// G:ActivityHandler.receiveSelfFund
	/// </summary>
	public void ReceiveSelfFund(Action<PlayerFund, List<Award>> action, System.Int32 order) {
		Send(action, 
			"G:ActivityHandler.receiveSelfFund", 
			new object[]{order});
	}
	/// <summary>
	/// G:ActivityHandler.receiveServerFund
	/// </summary>
	public void ReceiveServerFund(Action<PlayerFund, List<Award>> action, System.Int32 id) {
		Send(action, 
			"G:ActivityHandler.receiveServerFund", 
			new object[]{id});
	}
	/// <summary>
	/// G:ActivityHandler.receiveTotalChargeBounus
	/// </summary>
	public void ReceiveTotalChargeBounus(Action<PlayerActivity, List<Award>> action, System.Int32 id) {
		Send(action, 
			"G:ActivityHandler.receiveTotalChargeBounus", 
			new object[]{id});
	}
	/// <summary>
	/// G:ActivityHandler.receiveTotalCostBounus
	/// </summary>
	public void ReceiveTotalCostBounus(Action<PlayerActivity, List<Award>> action, System.Int32 step) {
		Send(action, 
			"G:ActivityHandler.receiveTotalCostBounus", 
			new object[]{step});
	}
	/// <summary>
	/// G:ActivityHandler.updateSubType
	/// </summary>
	public void UpdateSubType(Action<PlayerActivity> action) {
		Send(action, 
			"G:ActivityHandler.updateSubType", 
			new object[0]);
	}
	/// <summary>
	/// G:ActivityHandler.receiveHeat
	/// </summary>
	public void ReceiveHeat(Action<FullActivityInfo, List<Award>> action) {
		Send(action, 
			"G:ActivityHandler.receiveHeat", 
			new object[0]);
	}
	/// <summary>
	/// G:ActivityHandler.receiveDailyVip
	/// </summary>
	public void ReceiveDailyVip(Action<Vip, List<Award>> action) {
		Send(action, 
			"G:ActivityHandler.receiveDailyVip", 
			new object[0]);
	}
	/// <summary>
	/// G:ActivityHandler.receiveExchange
	/// </summary>
	public void ReceiveExchange(Action<PlayerActivity, List<Award>> action, System.Int32 step) {
		Send(action, 
			"G:ActivityHandler.receiveExchange", 
			new object[]{step});
	}
	/// <summary>
	/// G:ActivityHandler.getChargeFeedback
	/// </summary>
	public void GetChargeFeedback(Action<List<AwardPack>> action) {
		Send(action, 
			"G:ActivityHandler.getChargeFeedback", 
			new object[0]);
	}
	/// <summary>
	/// G:ActivityHandler.receiveChargeFeedback: the reward of one charge feedback pack (ActivityItem).
	/// </summary>
	public void ReceiveChargeFeedback(Action<List<Award>, List<AwardPack>> action, System.Int32 id) {
		Send(action, 
			"G:ActivityHandler.receiveChargeFeedback", 
			new object[]{id});
	}
	/// <summary>
	/// G:ActivityHandler.getChargeLogin
	/// </summary>
	public void GetChargeLogin(Action<List<AwardPack>> action) {
		Send(action, 
			"G:ActivityHandler.getChargeLogin", 
			new object[0]);
	}
	/// <summary>
	/// G:ActivityHandler.receiveChargeLogin: the reward of one charge sign-in pack (ActivityItem).
	/// </summary>
	public void ReceiveChargeLogin(Action<List<Award>> action, System.Int32 id) {
		Send(action, 
			"G:ActivityHandler.receiveChargeLogin", 
			new object[]{id});
	}
	/// <summary>
	/// G:ActivityHandler.getActivityDraw: the prize pool of draw 1 or 2.
	/// </summary>
	public void GetActivityDraw(Action<ActivityInfo> action, System.Int32 type) {
		Send(action, 
			"G:ActivityHandler.getActivityDraw", 
			new object[]{type});
	}
	/// <summary>
	/// G:ActivityHandler.draw: one draw from pool 1 or 2.
	/// </summary>
	public void Draw(Action<ActivityInfo> action, System.Int32 type) {
		Send(action, 
			"G:ActivityHandler.draw", 
			new object[]{type});
	}
}
