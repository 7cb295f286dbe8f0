/*
 * Gathers a player's activity status into one record. It holds a fund flag and a nested
 * PlayerFund, charge and cost totals, a nested Vip object, an AwardConfig list, several claim
 * flags and strings, and two int lists of charge and cost levels. Nested objects are read through
 * ReceiveObj and lists through ReceiveList, and Write sends every field in the same order. The two
 * methods must therefore change together.
 */
using System.Collections.Generic;
using ConsoleApplication1;

//7天活动信息
public class FullActivityInfo : Complex
{
	public bool baughtFund;
	public PlayerFund pf;
	public int serverBaughtFundCount;
	public int totalCharge;
	public int totalCost;
	public int roleId;
	public Vip vipInfo;
	public bool canReceiveVipDaily;
	public List<AwardConfig> list;
	public string receiveExchange;
	public int heatValue;
	public string receiveHeat;
	public string canReceiveInviteAward;
	public bool canReceiveChargeFeedback;
	public bool canReceiveChargeLogin;
	public List<int> receiveChargeLevels;
	public List<int> receiveCostLevels;

	public FullActivityInfo()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		baughtFund = rm.ReceiveBool();
		pf = (PlayerFund)rm.ReceiveObj(typeof(PlayerFund));
		serverBaughtFundCount = rm.ReceiveInt();
		totalCharge = rm.ReceiveInt();
		totalCost = rm.ReceiveInt();
		roleId = rm.ReceiveInt();
		vipInfo = (Vip)rm.ReceiveObj(typeof(Vip));
		canReceiveVipDaily = rm.ReceiveBool();
		list = (List<AwardConfig>)rm.ReceiveList(typeof(AwardConfig));
		// The fields receiveExchange, receiveHeat and canReceiveInviteAward are strings, not
		// bools, and are passed through as text with no parsing here.
		receiveExchange = rm.ReceiveString();
		heatValue = rm.ReceiveInt();
		receiveHeat = rm.ReceiveString();
		canReceiveInviteAward = rm.ReceiveString();
		canReceiveChargeFeedback = rm.ReceiveBool();
		canReceiveChargeLogin = rm.ReceiveBool();
		receiveChargeLevels = (List<int>)rm.ReceiveList(typeof(int));
		receiveCostLevels = (List<int>)rm.ReceiveList(typeof(int));
	}
	public override void Write(Message msg)
	{
		msg.Send(baughtFund);
		msg.Send(pf);
		msg.Send(serverBaughtFundCount);
		msg.Send(totalCharge);
		msg.Send(totalCost);
		msg.Send(roleId);
		msg.Send(vipInfo);
		msg.Send(canReceiveVipDaily);
		msg.Send(list);
		msg.Send(receiveExchange);
		msg.Send(heatValue);
		msg.Send(receiveHeat);
		msg.Send(canReceiveInviteAward);
		msg.Send(canReceiveChargeFeedback);
		msg.Send(canReceiveChargeLogin);
		msg.Send(receiveChargeLevels);
		msg.Send(receiveCostLevels);
	}
}
