/*
 * Payment-order requests routed to "G:OrderHandler". Four order-creation calls differ in route,
 * arguments and result type, and the rest cover first-charge, VIP bonus, order mall and order
 * status.
 */
using System;
using System.Collections.Generic;

public class ReqOrder : AbsRequest
{
	public ReqOrder()
		: base()
	{
	}

    /// <summary>
    /// The only creator that takes payType, placed between payMode and mallId. It shares
    /// SmsOrderInfo as its result type with CreateSmsOrder.
    /// </summary>
    public void CreateCsOrder(Action<SmsOrderInfo> action, Int32 payMode, Int32 payType, Int32 mallId, System.String imei)
    {
        Send(action, "G:OrderHandler.createCsOrder", payMode, payType, mallId, imei);
    }

    /// <summary>
    /// CreateOrder, CreateSZFOrder and CreateSmsOrder send the same payMode, mallId, imei triple
    /// and differ only in route and result type.
    /// </summary>
    public void CreateOrder(Action<OrderInfo> action, Int32 payMode, Int32 mallId, System.String imei)
    {
        Send(action, "G:OrderHandler.createOrder", payMode, mallId, imei);
    }
    public void CreateSZFOrder(Action<SZFOrderInfo> action, Int32 payMode, Int32 mallId, System.String imei)
    {
        Send(action, "G:OrderHandler.createSZFOrder", payMode, mallId, imei);
    }

    public void CreateSmsOrder(Action<SmsOrderInfo> action, Int32 payMode, Int32 mallId, System.String imei)
    {
        Send(action, "G:OrderHandler.createSmsOrder", payMode, mallId, imei);
    }
    public void QueryFirstCharge(Action<System.Collections.Generic.List<Award>> action)
    {
        Send(action, "G:OrderHandler.queryFirstCharge");
    }

    /// <summary>
    /// The callback receives a list of Mall together with a Vip.
    /// </summary>
    public void QueryOrderMall(Action<System.Collections.Generic.List<Mall>, Vip> action)
    {
        Send(action, "G:OrderHandler.queryOrderMall");
    }

    /// <summary>
    /// Looks up one order by its Int64 id; the callback gets a Boolean and an Int32.
    /// </summary>
    public void QueryOrderStatus(Action<Boolean,Int32> action, System.Int64 orderId)
    {
        Send(action, "G:OrderHandler.queryOrderStatus", orderId);
    }
    /// <summary>
    /// Returns a Vip beside the award list, as ReceiveVipBonus does.
    /// </summary>
    public void ReceiveFirstCharge(Action<System.Collections.Generic.List<Award>, Vip> action)
    {
        Send(action, "G:OrderHandler.receiveFirstCharge");
    }

    public void ReceiveVipBonus(Action<System.Collections.Generic.List<Award>, Vip> action, Int32 level)
    {
        Send(action, "G:OrderHandler.receiveVipBonus", level);
    }

}
