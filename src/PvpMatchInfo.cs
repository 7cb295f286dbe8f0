using System.Collections.Generic;
using ConsoleApplication1;

/// <summary>
/// 战斗中confrontation
/// </summary>
public class PvpMatchInfo : Complex
{
	/// <summary>
	/// 左边是赢还是右边赢了
	/// </summary>
	public bool isLeftWin;
	/// <summary>
	/// 竞技场左边上阵列表
	/// </summary>
	public List<int> leftRolesId;
	/// <summary>
	/// 竞技场左边上阵列表当前Hp列表
	/// </summary>
	public List<int> leftRolesHp;
	/// <summary>
	/// 竞技场左边上阵列表当前Hp列表
	/// </summary>
	public List<int> leftRolesMaxHp;
	/// <summary>
	/// 左边的宠物Id
	/// </summary>
	public int leftPetId;
	/// <summary>
	/// 竞技场右边上战列表
	/// </summary>
	public List<int> rightRolesId;
	/// <summary>
	/// 竞技场右边上战列表当前Hp列表
	/// </summary>
	public List<int> rightRolesHp;
	/// <summary>
	/// 竞技场右边上战列表当前Hp列表
	/// </summary>
	public List<int> rightRolesMaxHp;
	/// <summary>
	/// 右边的宠物Id
	/// </summary>
	public int rightPetId;
	/// <summary>
	/// 一个玩家对战记录Id
	/// </summary>
	public long battleProgressId;
	/// <summary>
	/// 战斗过程
	/// </summary>
	public string fightStat;

	public PvpMatchInfo()
	{
	}

	/// <summary>
	/// Left side lists come before the left pet id, then the same pattern for the right side.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		isLeftWin = rm.ReceiveBool();
		// Id, hp and max hp lists for a side are separate lists; the code does not check their
		// lengths are equal.
		leftRolesId = (List<int>)rm.ReceiveList(typeof(int));
		leftRolesHp = (List<int>)rm.ReceiveList(typeof(int));
		leftRolesMaxHp = (List<int>)rm.ReceiveList(typeof(int));
		leftPetId = rm.ReceiveInt();
		rightRolesId = (List<int>)rm.ReceiveList(typeof(int));
		rightRolesHp = (List<int>)rm.ReceiveList(typeof(int));
		rightRolesMaxHp = (List<int>)rm.ReceiveList(typeof(int));
		rightPetId = rm.ReceiveInt();
		// battleProgressId is a long; fightStat is last and travels as one string.
		battleProgressId = rm.ReceiveLong();
		fightStat = rm.ReceiveString();
	}

	/// <summary>
	/// Order must mirror Read; swapping left and right blocks silently swaps the sides.
	/// </summary>
	public override void Write(Message msg)
	{
		msg.Send(isLeftWin);
		msg.Send(leftRolesId);
		msg.Send(leftRolesHp);
		msg.Send(leftRolesMaxHp);
		msg.Send(leftPetId);
		msg.Send(rightRolesId);
		msg.Send(rightRolesHp);
		msg.Send(rightRolesMaxHp);
		msg.Send(rightPetId);
		msg.Send(battleProgressId);
		msg.Send(fightStat);
	}
}
