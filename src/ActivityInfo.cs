/*
 * Holds a draw offer: a prize pool, a featured award, two prices, a count and a draw flag, read
 * and written in one fixed order.
 */
using UnityEngine;
using System.Collections.Generic;
using ConsoleApplication1;

public class ActivityInfo : Complex
{
	public List<Award> pool;
	
	public Award award;
	
	public int price;
	
	public int vipPrice;
	
	public int count;
	
	public bool canDraw;
	
	public ActivityInfo()
	{
		
	}
	
	public override void Read( ReceiveMsg rm)
	{
	
		{
			pool = (List<Award>)rm.ReceiveList(typeof(Award));
		}
	
	
		// A single Award is prefixed by a presence flag; a false flag leaves award null.
		award = (Award)rm.ReceiveObj(typeof(Award));
		price = (int)rm.ReceiveInt();
		vipPrice = (int)rm.ReceiveInt();
		count = (int)rm.ReceiveInt();
		canDraw = (bool)rm.ReceiveBool();
	}
	
	public override void Write( Message msg)
	{
	
		msg.Send(pool);
		msg.Send(award);
		msg.Send(price);
		msg.Send(vipPrice);
		msg.Send(count);
		msg.Send(canDraw);
	}
}
