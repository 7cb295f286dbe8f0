/*
 * Describes one function-shop entry by name, buy type, price and an extra string, and defines
 * string keys as constants. Most keys end with a hyphen; SAMSARA, REFRESH_PET, PVP_MATCH_TIME and
 * the two notice keys do not. Read and Write handle the four fields in the same order.
 */
using ConsoleApplication1;

//功能商店
public class FuncMall : Complex
{
	/// <summary>
	/// BUY_TYPE_SCORE is the only buyType value defined here.
	/// </summary>
	public const int BUY_TYPE_SCORE = 5;

	/// <summary>
	/// Some string values differ from their constant names: RING_SELECT holds RING-SELECT- and
	/// SHAPE_SHIFTING holds SHAPE-SHIFTING-. Compare against the constant, not a name typed by
	/// hand.
	/// </summary>
	public const string SKILL_UP = "SKILL_UP-";
	public const string RING_FRESH = "RING_FRESH-";
	public const string RING_DOCK = "RING_DOCK-";
	public const string RING_SELECT = "RING-SELECT-";
	public const string JINJIE = "JINJIE-";
	public const string BOOK = "BOOK-";
	public const string GEM_ATTR = "GEM_ATTR-";
	public const string SHAPE_SHIFTING = "SHAPE-SHIFTING-";
	public const string REVENGE = "REVENGE-";
	public const string SAMSARA = "SAMSARA";
	public const string ARENA_RANK_AWARD = "ARENA_RANK_AWARD-";
	public const string RESET_PVE = "RESET_PVE-";
	public const string FURNITURE_EXP = "FURNITURE_EXP-";
	public const string RARE_START_FACE = "RARE_START_FACE-";
	public const string RARE_INCREASE_FACE = "RARE_INCREASE_FACE-";
	public const string RARE_EXP = "RARE_EXP-";
	public const string RARE_COST = "RARE_COST-";
	public const string REFRESH_PET = "REFRESH_PET";
	public const string PVP_MATCH_TIME = "PVP_MATCH_TIME";
	public const string PVP_MATCH_AWARD = "PVP_MATCH_AWARD-";
	public const string PVP_MATCH_APPLY_NOTIC = "PVP_MATCH_APPLY_NOTIC";
	public const string PVP_MATCH_START_NOTIC = "PVP_MATCH_START_NOTIC";

	public string name;
	public int buyType;
	public int price;
	public string extra;

	public FuncMall()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		name = rm.ReceiveString();
		buyType = rm.ReceiveInt();
		price = rm.ReceiveInt();
		extra = rm.ReceiveString();
	}
	public override void Write(Message msg)
	{
		msg.Send(name);
		msg.Send(buyType);
		msg.Send(price);
		msg.Send(extra);
	}
}
