/*
 * Holds a role's attribute points: strength, endurance, physical and agility, a point pool, then a
 * second set of the four values. All are full ints in one fixed order.
 */
using ConsoleApplication1;

/// <summary>
/// 属性点
/// </summary>
public class RolePoint : Complex
{
	public int roleId;
	public int strength;
	public int endurance;
	public int physical;
	public int agility;
	public int pointPool;
    /// <summary>
    /// The second set of four travels after pointPool, so inserting a field before it shifts all
    /// four.
    /// </summary>
    public int strength2;
    public int endurance2;
    public int physical2;
    public int agility2;
	public RolePoint()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		// roleId comes first here as an int, unlike the short used in RoleEquip.
		roleId = rm.ReceiveInt();
		strength = rm.ReceiveInt();
		endurance = rm.ReceiveInt();
		physical = rm.ReceiveInt();
		agility = rm.ReceiveInt();
		pointPool = rm.ReceiveInt();
        strength2 = rm.ReceiveInt();
        endurance2 = rm.ReceiveInt();
        physical2 = rm.ReceiveInt();
        agility2 = rm.ReceiveInt();
	}
	
	public override void Write(Message msg)
	{
		msg.Send(roleId);
		msg.Send(strength);
		msg.Send(endurance);
		msg.Send(physical);
		msg.Send(agility);
		msg.Send(pointPool);
        msg.Send(strength2);
        msg.Send(endurance2);
        msg.Send(physical2);
        msg.Send(agility2);
    }
}
