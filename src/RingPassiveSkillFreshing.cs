/*
 * Adds no fields; Read and Write delegate to RingPassiveSkill, so its wire form is effectId then
 * val.
 */
using ConsoleApplication1;

/// <summary>
/// 符文中的被动技能
/// </summary>
public class RingPassiveSkillFreshing : RingPassiveSkill
{
	public RingPassiveSkillFreshing()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
	}
	
	public override void Write(Message msg)
	{
		base.Write(msg);
	}
}
