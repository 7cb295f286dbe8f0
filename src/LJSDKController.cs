/*
 * Connects the game to the quicksdk channel SDK and to payment and login results. Awake publishes
 * this component through the static ins. The public single-string methods receive those results
 * and pass them on to game systems. Update handles the Android back key, choosing between the
 * channel's exit flow and the game's own confirm dialog. AppleCallBack starts a coroutine that
 * posts the receipt, order info and a sandbox flag to the server, then closes the loading screen
 * and toasts on success.
 */
using UnityEngine;
using System.Collections;
using quicksdk;
using System;

public class LJSDKController : MonoBehaviour
{
    /// <summary>
    /// RecentOrderId, sandBox, price, imei, telephone, payType and FightID are public state; of
    /// these, only imei is written in this class, by InitData.
    /// </summary>
    public long RecentOrderId;

    public static LJSDKController ins;
    /// <summary>
    /// Sent unchanged as extras_params with every receipt verification, so it must be set before
    /// AppleCallBack arrives.
    /// </summary>
    public string orderInfo;
    public int sandBox;

    public bool isInitSuccess;

    public bool isPaying;

    public string price;

    public string imei;

    public string telephone;

    public int payType;

    public long FightID;

    public bool isFirst = true;
    public static bool isDefaultFps = true;    //默认标记fps为30，若为假，则手动设定为45

    void Awake()
    {
        // -1 is SleepTimeout.NeverSleep, which keeps the screen from dimming while the game runs.
        Screen.sleepTimeout = -1;
        // ins points to the component on this object; if several instances exist, the last one to
        // wake wins.
        ins = gameObject.GetComponent<LJSDKController>();
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)   //IPhonePlayer  Android
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Once the SDK is initialised, a channel that has its own exit dialog handles
                // exit; otherwise the game shows a confirm prompt whose confirm action calls the
                // SDK exit.
                if (isInitSuccess)
                {
                    if (quicksdk.QuickSDK.getInstance().isChannelHasExitDialog())
                    {
                        quicksdk.QuickSDK.getInstance().exit();
                    }
                    else
                    {
                        GlobalManager.instance.messageController.ShowPro(LocalizationManager.GetInstance.Get("prompt"), LocalizationManager.GetInstance.Get("confirmExit"),
                            QuickSDK.getInstance().exit, null, LocalizationManager.GetInstance.Get("confirm"), LocalizationManager.GetInstance.Get("cancel"), 10);
                    }
                }
                else
                {
                    // Without SDK init, only the STD terminal gets a quit prompt; on any other
                    // terminal the back key does nothing.
                    if (Global.terminal == "STD")
                    {
                        GlobalManager.instance.messageController.ShowPro(LocalizationManager.GetInstance.Get("prompt"), LocalizationManager.GetInstance.Get("confirmExit"),
                            Application.Quit, null, LocalizationManager.GetInstance.Get("confirm"), LocalizationManager.GetInstance.Get("cancel"), 10);
                    }

                }
            }
        }
    }

    public void AppleCallBack(string base64)
    {
        Debug.Log("AppleCallBack");
        StartCoroutine(RequestVerifty(base64));
    }

    /// <summary>
    /// Clears isPaying before the request is sent, so the pay flag is released even if verification
    /// later fails.
    /// </summary>
    IEnumerator RequestVerifty(string base64)
    {
        Debug.Log("RequestVerifty");
        AdPayInfo();
        isPaying = false;
        int id = 0;
        // Any receipt text containing "Sandbox" sends sandBox=1; anything else sends 0.
        if (base64.Contains("Sandbox"))
        {
            Debug.Log("Contains Sandbox");
            id = 1;
        }
        // The incoming string is encoded again: its UTF-8 bytes become Base64, so the server
        // receives the Base64 of exactly the text that arrived.
        byte[] bt = System.Text.Encoding.UTF8.GetBytes(base64);
        base64 = System.Convert.ToBase64String(bt);

        Log.b("RequestVerifty: isSandbox" + id);

        WWWForm form = new WWWForm();
        form.AddField("encodedReceipt", base64);
        form.AddField("extras_params", orderInfo);
        form.AddField("sandBox", id);
        Debug.Log("encodedReceipt:" + base64);
        Debug.Log("extras_params:" + orderInfo);
        Debug.Log("sandBox:" + id);

        var url = Global.hostUrl + "applePay/quick.do";
        WWW www = new WWW(url, form);
        // The coroutine resumes only when the request finishes, and the loading screen is closed
        // on both the error and the success path.
        yield return www;
        CloseLoading();
        // On a network error there is no retry and no toast; the player only sees the loading
        // screen close.
        if (www.error != null)
        {
            Debug.Log("applePay/quick.do: error");
            Log.b("验证有问题");
            Debug.LogError("验证有问题");
            yield break;
        }
        // After the yield the request is finished, so this branch runs whenever there was no
        // error. The server's reply body is not inspected.
        if (www.isDone)
        {
            Debug.Log("applePay/quick.do: success");
            GlobalManager.instance.msgToastController.Show("充值成功");
            Debug.LogError("验证结束");
            Log.b("验证结束");
        }

    }

    void CloseLoading()
    {
        UILoading.Close(0);
    }
    public void AdRegistInfo()
    {
    }
    public void AdLoginInfo()
    {
    }
    public void AdOverGuider()
    {
    }
    public void AdPayInfo()
    {
    }

    /// <summary>
    /// Takes a device identifier from the caller and keeps it in imei.
    /// </summary>
    public void InitData(string param)
    {
        imei = param;
    }

    /// <summary>
    /// Static and idempotent: 30 fps while isDefaultFps is true, 45 otherwise. Call it again after
    /// changing the flag.
    /// </summary>
    public static void SetFPS()
    {
        int SetFPS = isDefaultFps ? 30 : 45;
        Application.targetFrameRate = SetFPS;
        Debug.LogError("Application.targetFrameRate is:" + Application.targetFrameRate);
    }

    public void AliPayResult(string resultStatus)
    {
        // The call is queued on ServerListenerView.nextFrameDo instead of running immediately, so
        // the charge view is touched only when that queue is drained.
        ServerListenerView.nextFrameDo.Enqueue(() => { GlobalManager.instance.messageChargeController.view.GetComponent<MessagerChargeView>().AliPayResult(resultStatus); });
    }
    //登陆
    public void YoLogin(string userpass)
    {
        // Expects "name:password". Input without ':' makes data[1] throw IndexOutOfRangeException,
        // and a password that contains ':' is cut off at it.
        string[] data = userpass.Split(':');
        // Set before the login coroutine starts, so LoginHelper sees it during this login.
        LoginHelper.autoCreate = true;
        AccountBaseModel data1 = new AccountBaseModel();
        data1.name = data[0];
        data1.password = data[1];
        data1.method = AccountLoginType.fullLogin.ToString();
        data1.imei = "ios";
        Debug.Log("---YoLogin---" + data1.name);

        WWWForm form = GlobalManager.reInstance.GetWWWFormData(data1.method, data1.name, data1.password);
        Log.b("sending to " + Global.loginUrl);
        // The coroutine runs on this component and stops if this object is destroyed.
        StartCoroutine(LoginHelper.WaitForLogin(form, data1));
    }
    //注销
    public void YoLogout(string code)
    {
        // The code argument is ignored; every logout returns to the main menu.
        UIManager.instance.BackMainMenu();
    }
}
