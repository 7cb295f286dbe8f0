/*
 * Lets the player choose how to pay for the controller's mall and requests an order for that
 * choice. Each pay button records a payType on LJSDKController and calls GetOrderByOfficer, which
 * picks the order request by login strategy. Replies arrive at one of two OrderInfo overloads. The
 * SmsOrderInfo path maps payType to tmpType, signs the order fields with strToMD5 and posts them
 * from the StartOrderInfo coroutine. Signing and posting both read tmpType and lTime, so those are
 * set first.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using UnityEngine;

[AppearEffect(AppearType.SHRINK, 0.25f, 1.1f, true)]
public class ChargeSelectView : EasySmallView
{
    public ChargeSelectController controller;
    public GameObject button_apple;
    public GameObject button_sms;
    /// <summary>
    /// Set in OrderInfo(SmsOrderInfo) from payType: 2 maps to 11, 3 maps to 1, and anything else to
    /// 2. It is sent as recharge_type.
    /// </summary>
    public int tmpType = 0;//充值的方式
    /// <summary>
    /// Order time taken from the SmsOrderInfo and used in both the signature and the posted form.
    /// </summary>
    public long lTime;

    private const string KEY_01 = "YOUR_MERCHANT_KEY";
    private const string APPID = "YOUR_APP_ID";
    /// <summary>
    /// The request target is rebuilt from Global.hostUrl each time it is read.
    /// </summary>
    private static string URL { get { return Global.hostUrl + "sdkfee/api2/create_order?"; } }
    private const string MERC_ID = "YOUR_MERCHANT_ID";

    public void InitSeletType(Mall mall)
    {
        bool strategy = false;
        ActivityControl controller = UserInstance.instance.playerExtra.activityList.Find(a => a.id == 96);
        if (controller != null && controller.isActive)
        {
            strategy = true;
        }
        button_apple.SetActive(Global.loginStrategy is Apple_LoginStrategy);
        // The Apple button shows only under Apple_LoginStrategy. When activity 96 is inactive or
        // the cost is over 30, the SMS button is hidden and the Apple button moves into its place.
        if (!strategy || mall.cost > 30)
        {

            button_apple.transform.localPosition = button_sms.transform.localPosition;
            button_sms.SetActive(false);
        }
    }

    /// <summary>
    /// 点击微信按钮
    /// </summary>
    public void OnClickWeiChatButton()
    {
        LJSDKController.ins.payType = 2;
        GetOrderByOfficer();
    }

    /// <summary>
    /// 点击支付宝按钮
    /// </summary>
    public void OnClickAliPayButton()
    {
        LJSDKController.ins.payType = 3;
        GetOrderByOfficer();
    }

    /// <summary>
    /// 点击短信按钮
    /// </summary>
    public void OnClitSMSButton()
    {
        LJSDKController.ins.payType = 1;
        GetOrderByOfficer();
    }
    /// <summary>
    /// 点击苹果充值
    /// </summary>
    public void OnClickAppleButton()
    {
        UILoading.MaskBoxllider();
        // Uses the general order request with Global.payMode. The reply therefore lands in
        // OrderInfo(OrderInfo), which closes the loading mask raised here.
        new ReqOrder().CreateOrder(OrderInfo, Global.payMode, controller.mall.mallId, LoginHelper.publishChannel);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseView()
    {
        CloseWindow();
    }
    /// <summary>
    /// 获取官方订单信息
    /// </summary>
    private void GetOrderByOfficer()
    {
        // The Apple check must come first. Other LoginStrategy instances use the general order,
        // and anything else requests an SMS order with the device imei.
        if (Global.loginStrategy is Apple_LoginStrategy)
        {
            new ReqOrder().CreateCsOrder(OrderInfo, 2, 2, controller.mall.mallId, LoginHelper.publishChannel);
        }
        else if (Global.loginStrategy is LoginStrategy)
        {
            new ReqOrder().CreateOrder(OrderInfo, Global.payMode, controller.mall.mallId, LoginHelper.publishChannel);
        }
        else
        {
            new ReqOrder().CreateSmsOrder(OrderInfo, 1, controller.mall.mallId, LJSDKController.ins.imei);
        }
    }

    private void OrderInfo(SmsOrderInfo soi)
    {
        // For custom type wds, the SMS order goes straight to the login strategy's Pay and nothing
        // is posted.
        if (Global.customType == "wds")
        {
            CloseView();
            Global.loginStrategy.Pay(controller.mall, soi);
            return;
        }
        tmpType = 2;
        switch (LJSDKController.ins.payType)
        {

            case 2:
                tmpType = 11;
                break;
            case 3:
                tmpType = 1;
                break;
            default:
                break;
        }
        lTime = soi.time;
        Debug.Log("lTime is " + lTime);
        // strToMD5 reads tmpType and lTime, which is why both are set just above.
        StartCoroutine(StartOrderInfo(strToMD5(soi), soi));
    }

    private void OrderInfo(OrderInfo o)
    {
        Global.loginStrategy.Pay(controller.mall, o);
        UILoading.Close();
        CloseView();
    }
    /// <summary>
    /// Strs to md5.
    /// </summary>
    /// <param name="soi">Soi.</param>
    private string strToMD5(SmsOrderInfo soi)
    {


        // Holds the same fields as the posted form, plus merc_key, which is signed but never
        // posted.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("merc_id", MERC_ID);
        data.Add("app_orderid", soi.appOrderid);
        data.Add("app_id", APPID);
        data.Add("app_level", string.Empty);
        data.Add("app_name", string.Empty);
        data.Add("market_id", string.Empty);
        data.Add("user_id", string.Empty);
        data.Add("pay_code", soi.cpMallId);
        data.Add("user_level", string.Empty);
        data.Add("phone", string.Empty);
        // amount is the mall cost multiplied by 100, matching the posted form.
        data.Add("amount", controller.mall.cost * 100);
        data.Add("time", lTime);
        data.Add("apn_type", "6");
        data.Add("phone_model", string.Empty);
        data.Add("os_ver", string.Empty);
        data.Add("corp_type", 1);
        data.Add("smsc", string.Empty);
        data.Add("imei", string.Empty);
        data.Add("imsi", string.Empty);
        data.Add("iccid", string.Empty);
        data.Add("province_code", string.Empty);
        data.Add("ip", "127.0.1.1");
        data.Add("is_monthly", string.Empty);
        data.Add("ret_url", string.Empty);
        data.Add("noti_url", string.Empty);
        data.Add("site_type", 3);
        data.Add("scheme", 0);
        data.Add("recharge_type", tmpType);
        data.Add("ver", "3.0");
        data.Add("sign", string.Empty);
        data.Add("merc_key", KEY_01);
        // Sorting the keys gives the joined string a fixed order regardless of insertion order.
        data = data.OrderBy(a => a.Key).ToDictionary(b => b.Key, c => c.Value);
        StringBuilder value = new StringBuilder(500);
        string str = string.Empty;
        foreach (KeyValuePair<string, object> d in data)
        {

            // The sign entry and every empty-string value are left out, while numeric values such
            // as scheme 0 are kept. The result is key=value pairs joined by &, such as
            // amount=600&app_id=...
            if (!("sign".Equals(d.Key)) && !string.Empty.Equals(d.Value))
            {
                value.Append(d.Key).Append("=").Append(d.Value).Append("&");
            }
        }
        // Drops the trailing & added after the last pair.
        value = value.Remove(value.Length - 1, 1);
        str = value.ToString();
        return GetMD5(str);
    }

    /// <summary>
    /// Starts the order info.
    /// </summary>
    private IEnumerator StartOrderInfo(string singn, SmsOrderInfo soi)
    {
        // Field values must match those signed in strToMD5, except that merc_key is left out and
        // sign carries the hash.
        WWWForm wForm = new WWWForm();
        wForm.AddField("merc_id", MERC_ID);
        wForm.AddField("app_orderid", soi.appOrderid);
        wForm.AddField("app_id", APPID);
        wForm.AddField("app_level", string.Empty);
        wForm.AddField("app_name", string.Empty);
        wForm.AddField("market_id", string.Empty);
        wForm.AddField("user_id", string.Empty);
        wForm.AddField("pay_code", soi.cpMallId);
        wForm.AddField("user_level", string.Empty);
        wForm.AddField("phone", string.Empty);
        wForm.AddField("amount", controller.mall.cost * 100);
        wForm.AddField("time", lTime + string.Empty);
        wForm.AddField("apn_type", "6");
        wForm.AddField("phone_model", string.Empty);
        wForm.AddField("os_ver", string.Empty);
        wForm.AddField("corp_type", 1);
        wForm.AddField("smsc", string.Empty);
        wForm.AddField("imei", string.Empty);
        wForm.AddField("imsi", string.Empty);
        wForm.AddField("iccid", string.Empty);
        wForm.AddField("province_code", string.Empty);
        wForm.AddField("ip", "127.0.1.1");
        wForm.AddField("is_monthly", string.Empty);
        wForm.AddField("ret_url", string.Empty);
        wForm.AddField("noti_url", string.Empty);
        wForm.AddField("site_type", 3);
        wForm.AddField("scheme", 0);
        wForm.AddField("recharge_type", tmpType);
        wForm.AddField("ver", "3.0");
        wForm.AddField("sign", singn);
        WWW www = new WWW(URL, wForm);
        yield return www;

        // A request error ends the coroutine without any message.
        if (www.error != null)
        {
            yield break;
        }
        if (www.isDone)
        {
            JsonData result = JsonMapper.ToObject(www.text);
            string status = result["status"].ToString();
            if (status.Equals("0"))
            {
                // Only a status of 0 together with tmpType 11 opens the returned fee_url in the
                // system browser. Other types just log the status.
                if (tmpType == 11)
                {
                    string res = result["res"]["fee_url"].ToString();
                    Debug.Log("gurl is " + res);
                    if (res != string.Empty && res.Length > 0)
                        Application.OpenURL(res);
                }
            }

            Debug.Log("status  is " + status);
        }
    }

    /// <summary>
    /// MDs5.
    /// </summary>
    public static string GetMD5(string str)
    {
        // Returns the MD5 of the UTF-8 bytes as 32 lowercase hex digits, with the dashes from
        // BitConverter removed.
        MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
        string pwd = string.Empty;
        pwd = BitConverter.ToString(x.ComputeHash(Encoding.UTF8.GetBytes(str)));
        pwd = pwd.Replace("-", string.Empty);
        return pwd.ToLower();
    }

}
