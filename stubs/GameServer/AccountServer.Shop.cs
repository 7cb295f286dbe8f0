// Stand-in for the payment services' HTTP calls, on the account server's port: the fee order that
// ChargeSelectView posts (sdkfee/api2/create_order, at Global.hostUrl), the fee page it would open,
// and the Apple receipt check that LJSDKController posts (applePay/quick.do). They answer unpaid:
// nothing here pays an order; only a test's own call does (Store.PayOrder).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;

namespace GameServer
{
    public sealed partial class AccountServer
    {
        private ShopOrder FindOrder(string id)
        {
            long orderId;
            long.TryParse(id, out orderId);
            return store.AllPlayers().SelectMany(p => p.orders).FirstOrDefault(o => o.id == orderId);
        }

        private byte[] Payment(string path, Dictionary<string, string> form)
        {
            ShopOrder order = FindOrder(Field(form, path == "/applePay/quick.do" ? "extras_params" : "app_orderid"));
            switch (path)
            {
                case "/sdkfee/api2/create_order":
                    // A fee order for one of the game server's orders, with the page where it is paid.
                    var reply = new JsonData();
                    reply["status"] = order == null ? "1" : "0";
                    if (order != null)
                    {
                        reply["res"] = new JsonData();
                        reply["res"]["fee_url"] = store.HostUrl + "sdkfee/pay?app_orderid=" + order.id;
                    }
                    return Encoding.UTF8.GetBytes(reply.ToJson());
                case "/sdkfee/pay":
                    return order == null ? null : Encoding.UTF8.GetBytes("订单 " + order.id + (order.paid ? " 已支付" : " 未支付"));
                case "/applePay/quick.do":
                    // A receipt is good only for an order that was paid; otherwise there is nothing here (an error for the client).
                    return order != null && order.paid ? Encoding.UTF8.GetBytes("{\"status\":1}") : null;
                default:
                    return null;
            }
        }
    }
}
