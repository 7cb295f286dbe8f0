/*
 * Adds no fields, so its wire form is exactly that of PvpBattleField.
 */
using UnityEngine;
using ConsoleApplication1;

public class ArenaBattleField : PvpBattleField 
{
	
	public ArenaBattleField()
	{
		
	}
	
	public override void Read( ReceiveMsg rm)
	{
		base.Read(rm);
	}
	
	public override void Write( Message msg)
	{
		base.Write(msg);
	}
}
