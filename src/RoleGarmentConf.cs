/*
 * Configures a garment: its id, name, brief and info texts, owning role id, a display value, and
 * face, collect, suit and diamond ints. All values are sent at full width in declaration order.
 */
using ConsoleApplication1;

/// <summary>
/// 时装
/// </summary>
public class RoleGarmentConf : Complex
{
    /// <summary>
    /// 隐藏
    /// </summary>
    public const int HIDDEN = 0;
    /// <summary>
    /// 可见
    /// </summary>
    public const int VISIBLE = 1;

	/// <summary>
	/// HIDDEN (0) and VISIBLE (1) are declared above; no code in this class compares a field with
	/// them.
	/// </summary>
	public int garmentId;
	public string name;
	public string brief;
	public string info;
	public int roleId;
	public int display;
    public int face;
    public int collect;
    public int suit;
    public int diamond;
    public RoleGarmentConf()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		// Unlike RoleGarment, garmentId and roleId are read as full ints here, not shorts.
		garmentId = rm.ReceiveInt();
		name = rm.ReceiveString();
		brief = rm.ReceiveString();
		info = rm.ReceiveString();
		roleId = rm.ReceiveInt();
		display = rm.ReceiveInt();
        face = rm.ReceiveInt();
        collect = rm.ReceiveInt();
        suit = rm.ReceiveInt();
        diamond = rm.ReceiveInt();
	}
	
	public override void Write(Message msg)
	{
		msg.Send(garmentId);
		msg.Send(name);
		msg.Send(brief);
		msg.Send(info);
		msg.Send(roleId);
		msg.Send(display);
		msg.Send(face);
        msg.Send(collect);
        msg.Send(suit);
        msg.Send(diamond);
    }
}
