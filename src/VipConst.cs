/// <summary>
/// Round-trips one VIP level's settings: ints for levels, costs and per-feature counts; strings for
/// the description and the two bonus info texts; and four bools (resetArena, multiWipe,
/// doubleDreamPagoda, speedUp) read with ReceiveBool. None of the twenty-two fields is narrowed to
/// a short or byte. The positions of the bools among the ints are part of the layout, so moving one
/// in Write without doing the same in Read misreads everything after it.
/// </summary>
public class VipConst : ConsoleApplication1.Complex
{
	public int vipLevel;

	public int totalRecharge;

	public string description;

	public int costType;

	public int cost;

	public int originCost;

	public string vipBonusInfo;

	public string vipDailyBonusInfo;

	public int buyGold;

	public int buyEnergy;

	public int arenaChallenge;

	public int arenaBattleCount;

	public bool resetArena;

	public bool multiWipe;

	public int resetElitePve;

	public int starPve;

	public int resetDreamPagoda;

	public bool doubleDreamPagoda;

	public int pvpRevenge;

	public bool speedUp;

	public int freeRefreshPet;

	public int dollhouseEventCount;

	public VipConst()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		vipLevel = rm.ReceiveInt();
		totalRecharge = rm.ReceiveInt();
		description = rm.ReceiveString();
		costType = rm.ReceiveInt();
		cost = rm.ReceiveInt();
		originCost = rm.ReceiveInt();
		// vipBonusInfo and vipDailyBonusInfo are passed through as plain strings; nothing here
		// parses them.
		vipBonusInfo = rm.ReceiveString();
		vipDailyBonusInfo = rm.ReceiveString();
		buyGold = rm.ReceiveInt();
		buyEnergy = rm.ReceiveInt();
		arenaChallenge = rm.ReceiveInt();
		arenaBattleCount = rm.ReceiveInt();
		// Two bools sit between arenaBattleCount and resetElitePve; moving either one changes how
		// every following field is read.
		resetArena = rm.ReceiveBool();
		multiWipe = rm.ReceiveBool();
		resetElitePve = rm.ReceiveInt();
		starPve = rm.ReceiveInt();
		resetDreamPagoda = rm.ReceiveInt();
		doubleDreamPagoda = rm.ReceiveBool();
		pvpRevenge = rm.ReceiveInt();
		speedUp = rm.ReceiveBool();
		freeRefreshPet = rm.ReceiveInt();
		dollhouseEventCount = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(vipLevel);
		msg.Send(totalRecharge);
		msg.Send(description);
		msg.Send(costType);
		msg.Send(cost);
		msg.Send(originCost);
		msg.Send(vipBonusInfo);
		msg.Send(vipDailyBonusInfo);
		msg.Send(buyGold);
		msg.Send(buyEnergy);
		msg.Send(arenaChallenge);
		msg.Send(arenaBattleCount);
		msg.Send(resetArena);
		msg.Send(multiWipe);
		msg.Send(resetElitePve);
		msg.Send(starPve);
		msg.Send(resetDreamPagoda);
		msg.Send(doubleDreamPagoda);
		msg.Send(pvpRevenge);
		msg.Send(speedUp);
		msg.Send(freeRefreshPet);
		msg.Send(dollhouseEventCount);
	}
}
