/*
 * Adds no fields to PveBattleField: Read and Write only call the base, so both classes share one
 * wire layout.
 */
using UnityEngine;
using DG.Tweening;
using ConsoleApplication1;

public class CareerBattleField : PveBattleField {

	public CareerBattleField(){
	}

	public override void Read (ReceiveMsg rm)
	{
		base.Read (rm);
		
	}
	
	public override void Write (Message msg)
	{
		base.Write (msg);

	}
}
