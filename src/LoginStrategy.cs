/*
 * Defines per-platform login and payment behaviour behind virtual methods, with a base class and
 * two overrides. The base Init makes sure a persistent GameObject hosting LJSDKController exists.
 * The base Pay methods call into Android Java classes, and the order path also queues the
 * charge-status window for the next frame. LJ_LoginStrategy routes init, login and payment through
 * QuickSDK, building its order from the server's comma-separated content string and the player's
 * role info. Apple_LoginStrategy only sets up its manager object, adding iOS components on iPhone,
 * and leaves login and payment empty.
 */
using System;
using UnityEngine;
using quicksdk;

public class LoginStrategy
{
    private static Action pendingAction;
    public virtual void Init()
    {
        // Creates the host only while LJSDKController.ins is null, so later calls do nothing;
        // DontDestroyOnLoad keeps it across scene loads.
        if (LJSDKController.ins == null)
        {
            GameObject go = new GameObject();
            go.AddComponent<LJSDKController>();
            go.name = "Andorid_Manager";
            GameObject.DontDestroyOnLoad(go);
        }
    }
    public virtual void Login(GameObject go)
    {
        
    }
    public virtual void Pay(Mall mall, SmsOrderInfo soi)
    {
        // The cost is multiplied by 100 and sent as text, so a cost of 6 becomes "600"; the
        // parameters go to SMS_PurchaseById on the current Unity activity in this order.
        string[] param = { soi.appOrderid, soi.cpMallId + string.Empty, (mall.cost * 100) + string.Empty, mall.name,LJSDKController.ins.payType + string.Empty};
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SMS_PurchaseById", param);
    }
    public virtual void Pay(Mall mall, OrderInfo oi)
    {
        // customStr joins the order id, player id, token and address with commas; in this method
        // it is only logged.
        string customStr = oi.orderId + "," + UserInstance.instance.USER_DATA.playerId + "," + oi.token + "," + oi.address;
        GlobalManager.instance.msgToastController.Show("recharge:" + mall.cost + "," + mall.name + ","+1+"," + mall.name);
        // Assigns a newly constructed LJSDKController to ins and stores the order id on it;
        // MessagerChargeView reads RecentOrderId from ins when it queries the order.
        LJSDKController.ins = new LJSDKController();
        LJSDKController.ins.RecentOrderId = oi.orderId;
        Debug.LogError("oi contentt " + oi.content);
        Debug.LogError("customstr " + customStr);
         AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");



        AndroidJavaObject jo1 = new AndroidJavaObject("cn.galrilix.Pay");

        int cost =mall.cost * 100;
        string name =mall.name+"("+mall.mallId.ToString()+")";

        // The Java AliPay call receives the activity, the mall id, the address, the pay URL with
        // alipay.do appended, and a display name built above such as "Gems(1001)".
        jo1.Call("AliPay", jo,mall.mallId, oi.address, LoginHelper.payUrlInfo + "alipay.do", name);

        // The charge window is shown on the next frame through ServerListenerView's queue, and its
        // Show starts polling the order status.
        ServerListenerView.nextFrameDo.Enqueue(() => 
        {
            GlobalManager.instance.messageChargeController.Show();
        });
    }
    //判断充值URL是否已赋值
    public virtual bool CheckPayInit()
    {
        return true;
    }

    /// <summary>
    /// b reports whether the order was found. When it was, the mall id is looked up in the player's
    /// mall list, and a missing entry falls back to a generic success message.
    /// </summary>
    public static void ChargeSuccess(bool b, int mallId)
    {
        if (b)
        {
            Mall mall = UserInstance.instance.playerExtra.mallInfo.Find((a) => { return a.mallId == mallId; });
            if (mall == null)
                GlobalManager.instance.messageController.Show("充值成功");
            else
                GlobalManager.instance.messageController.Show("您已成功购买" + mall.name);
        }
        else
            GlobalManager.instance.messageController.Show("未查询到订单信息");
    }

    /// <summary>
    /// The base returns null; only LJ_LoginStrategy builds role info.
    /// </summary>
    public virtual quicksdk.GameRoleInfo GetGameRoleInfo(Player player)
    {
        return null;
    }

    public virtual void ReLogin()
    {
    }

    public virtual void InitStore() { }

    public virtual void PayCallBack() { }
}


public class LJ_LoginStrategy : LoginStrategy
{
    /// <summary>
    /// Per instance, so a new strategy object calls QuickSDK init again.
    /// </summary>
    private bool isInit;//是否已经init
    public override void Init()
    {
        // Adds QuickSdkEvent next to LJSDKController on a host that is created only while ins is
        // null.
        if (LJSDKController.ins == null)
        {
            GameObject go = new GameObject();
            go.AddComponent<LJSDKController>();
            go.AddComponent<QuickSdkEvent>();
            go.name = "New Game Object";
            GameObject.DontDestroyOnLoad(go);
        }
        if (!isInit)
        {
            QuickSDK.getInstance().init();
            isInit = true;
        }
    }

    public override void Login(GameObject go)
    {
        go.SetActive(false);
        // If the SDK has not reported a successful init, init is retried with isFirst cleared
        // instead of logging in; otherwise the SDK login starts. The passed object is hidden in
        // both cases.
        if (!LJSDKController.ins.isInitSuccess)
        {
            LJSDKController.ins.isFirst = false;
            QuickSDK.getInstance().init();
        }
        else
        {
            QuickSDK.getInstance().login();

        }
    }

    public override void ReLogin()
    {
        QuickSDK.getInstance().login();
    }

    public override void Pay(Mall mall, OrderInfo oi)
    {
        string customStr = oi.orderId + "," + UserInstance.instance.USER_DATA.playerId + "," + oi.token + "," + oi.address;
        //格式是：数量,单位,商品名字，商品Id
        string[] base64 = oi.content.Split(',');
        int count = int.Parse(base64[0]);
        string quantifier = base64[1];
        LJSDKController.ins.RecentOrderId = oi.orderId;
        quicksdk.OrderInfo data = new quicksdk.OrderInfo();
        string[] content = oi.content.Split(',');
        data.goodsID = content[3];
        data.count = int.Parse(content[0]);
        data.quantifier = content[1];
        data.goodsName = content[2];
        data.goodsDesc = oi.content;
        data.cpOrderID = oi.orderId + string.Empty;
        data.callbackUrl = LoginHelper.payUrlInfo;
        data.extrasParams = oi.address;
		// Terminals QUICK and IOSYY send a price of 0.1 and all others send mall.cost, while
		// amount is mall.cost in every case.
		if (Global.terminal == "QUICK" || Global.terminal == "IOSYY") 
		{
			data.price = 0.1;
		} 
		else 
		{
			data.price = mall.cost;
		}
        data.amount = mall.cost;

        quicksdk.GameRoleInfo info = GetGameRoleInfo(UserInstance.UserData.player);
        quicksdk.QuickSDK.getInstance().pay(data, info);
    }

    public override bool CheckPayInit()
    {
        // Returns true while LoginHelper.payUrlInfo is still empty, that is, before a login reply
        // has supplied it.
        return LoginHelper.payUrlInfo == string.Empty;
    }

    public override quicksdk.GameRoleInfo GetGameRoleInfo(Player player)
    {
        // Ids, level, balance and VIP level are converted to strings, server name and id come from
        // SelectServiceView's current selection, and the party name is fixed text.
        quicksdk.GameRoleInfo info = new quicksdk.GameRoleInfo()
        {
            serverName = SelectServiceView.currServerName,
            serverID = SelectServiceView.currServerId + string.Empty,
            gameRoleName = player.name,
            gameRoleID = player.playerId + string.Empty,
            gameRoleLevel = player.level + string.Empty,
            gameRoleBalance = player.diamond + string.Empty,
            vipLevel = player.vipLevel + string.Empty,
            partyName = "无帮派"
        };
        return info;
    }
}

public class Apple_LoginStrategy : LoginStrategy
{
    public override void Init()
    {

        // A new GameObject is created on every call; it is kept across scenes only on iPhone, and
        // only while LJSDKController.ins is null.
        GameObject go = new GameObject();
		go.AddComponent<LJSDKController> ();
        go.name = "AppleManager";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            go.AddComponent<PushNotification>();
            go.AddComponent<SocketIPV6>();

            if (LJSDKController.ins == null)
            {
                GameObject.DontDestroyOnLoad(go);
                Debug.LogError("开始初始化");
            }
        }
    }

    public override void InitStore()
    {
    }

    public override void Login(GameObject go)
    {
    }


    public override void Pay(Mall mall, OrderInfo oi)
    {
    }

    public override void PayCallBack()
    {
    }
}
