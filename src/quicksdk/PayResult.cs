/*
 * Holds a payment result: the SDK order number plus the CPInfo fields echoed back.
 */
namespace quicksdk
{
    public class PayResult
    {
        // 订单号
        public string orderId;
        // 发起支付时传入 CPInfo 中的 orderid
        public string cpOrderId;
        // 发起支付时传入 CPInfo 中的 extraParam
        public string extraParam;
    }
}
