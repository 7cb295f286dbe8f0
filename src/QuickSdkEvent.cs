/*
 * Receives QuickSDK callbacks and passes them on to the game. A failed init retries init. A
 * successful login packs the channel user into JSON and starts the game's login coroutine. Logout
 * and exit return to the main menu or quit the app. Payment results are queued to show as toasts
 * on a later frame. Awake registers this instance as the SDK listener, and onInitSuccess registers
 * it again, so the callbacks below reach this object.
 */
using quicksdk;
using LitJson;
using System;
using UnityEngine;

/// <summary>
/// QuickSDK 事件监听类
/// </summary>
public class QuickSdkEvent : QuickSDKListener
{
    public QuickSdkEvent()
    {
    }

    private void Awake()
    {
        QuickSDK.getInstance().setListener(this);
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void onInitFailed(quicksdk.ErrorMsg message)
    {
        Debug.LogError("onInitFailed");
        // Each failure calls init again, so init keeps being retried for as long as it fails.
        QuickSDK.getInstance().init();
    }

    public override void onExitFailed()
    {
    }

    public override void onExitSuccess()
    {
        Application.Quit();
    }

    public override void onInitSuccess()
    {
        QuickSDK.getInstance().setListener(this);
        LJSDKController.ins.isInitSuccess = true;
        // When isFirst is false, a successful init goes straight on to ReLogin through
        // Global.loginStrategy.
        if (!LJSDKController.ins.isFirst)
        {
            Global.loginStrategy.ReLogin();
        }
    }

    public override void onLoginSuccess(UserInfo userInfo)
    {
        JsonData jsonData = new JsonData();
        jsonData["userName"] = userInfo.userName;
        jsonData["uid"] = userInfo.uid;
        jsonData["token"] = userInfo.token;
        // channelType() is joined with an empty string to store it as text, so channelCode and
        // channelLabel carry the same value.
        jsonData["channelCode"] = QuickSDK.getInstance().channelType() + string.Empty;
        jsonData["productCode"] = string.Empty;  // 游戏代码科恩无视
        jsonData["channelUid"] = QuickSDK.getInstance().userId();
        jsonData["customParams"] = string.Empty;
        jsonData["channelLabel"] = QuickSDK.getInstance().channelType() + string.Empty;  //当前渠道
        //登陆时为true
        LoginHelper.isChannelAccountLogin = true;
        // If a game session has already been entered, the UI first goes back to the main menu
        // before this login continues.
        if (!UIManager.NotAlreadyEnterGame())
        {
            UIManager.instance.BackMainMenuAfter();
        }
        //局部Fps设置
        if (quicksdk.QuickSDK.getInstance().channelType().Equals(23) || quicksdk.QuickSDK.getInstance().channelType().Equals(24))
        {
            LJSDKController.isDefaultFps = false;
            LJSDKController.SetFPS();
        }
        Debug.Log("onLoginSuccess:" + JsonMapper.ToJson(jsonData));
        AccountBaseModel model = new AccountBaseModel();         
        // The JSON and the empty model become form data for WaitForLogin, which runs as a
        // coroutine on this component and so depends on this object staying alive.
        StartCoroutine(LoginHelper.WaitForLogin(GlobalManager.reInstance.GetLJWWWFormData(jsonData, model), model));
    }


    public override void onLoginFailed(ErrorMsg errMsg)
    {
        LoginHelper.isChannelAccountLogin = false;
        // A failed login clears the channel-login flag and opens the SDK login again at once.
        QuickSDK.getInstance().login();
    }

    public override void onLogoutFailed()
    {
 
    }

    public override void onLogoutSuccess()
    {
        LoginHelper.isChannelAccountLogin = false;
        OnLogOut();
    }

    public override void onPayCancel(PayResult payResult)
    {
        // Payment callbacks only enqueue work on ServerListenerView.nextFrameDo, so the message
        // appears when that queue is drained rather than inside the SDK callback.
        ServerListenerView.nextFrameDo.Enqueue(() =>
        {
            GlobalManager.instance.msgToastController.Show("支付取消");
        });
    }

    public override void onPayFailed(PayResult payResult)
    {
        ServerListenerView.nextFrameDo.Enqueue(() =>
        {
            GlobalManager.instance.msgToastController.Show("支付失败");
        });
    }

    public override void onPaySuccess(PayResult payResult)
    {
        ServerListenerView.nextFrameDo.Enqueue(() =>
        {
            GlobalManager.instance.messageChargeController.Show();
        });
    }

    public void OnLogOut()
    {
        // The game returns to the main menu only when a UI manager exists and has a current
        // controller; otherwise logging out changes nothing on screen.
        if (UIManager.instance != null && UIManager.instance.getCurrUIController() != null)
        {
            UIManager.instance.QuickBackMainOK();
        }
    }
}
