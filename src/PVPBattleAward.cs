/// <summary>
/// Carries a PvP result: the rewards, both sides' new ranks and two flags.
/// </summary>
public class PVPBattleAward : ConsoleApplication1.Complex {
    public int exp;                    //奖励经验
    public int gold;                    //奖励金币
    public int newRank;                    //新排名
    public int oppNewRank;                    //对方新排名
    public bool rankChanged;                    //排名是否改变
    public bool win;                    //挑战是否成功

    public PVPBattleAward():base(){

    }

    public override void Read(ReceiveMsg rm) {
        exp = rm.ReceiveInt();
        gold = rm.ReceiveInt();
        newRank = rm.ReceiveInt();
        oppNewRank = rm.ReceiveInt();
        // rankChanged and win come last, so Write must send them after the four ints to match.
        rankChanged = rm.ReceiveBool();
        win = rm.ReceiveBool();
    }
					
	/// <summary>
	/// All four ints go out at full width, so none is narrowed.
	/// </summary>
	public override void Write (Message msg) {
		msg.Send(exp);
		msg.Send(gold);
		msg.Send(newRank);
		msg.Send(oppNewRank);
		msg.Send(rankChanged);
		msg.Send(win);
    }
}
