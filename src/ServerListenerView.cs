/*
 * Moves network and session events from static calls into UI on the Unity main loop. Each static
 * ByStatic method stores its data and raises a flag, and Update checks the flags in a fixed order,
 * runs the matching handler and clears the flag. Payloads sit in single static fields, so a second
 * event of a kind before the next Update replaces the first; only timeout messages are queued.
 * Connection failures escalate through a shared counter, and a confirmed retry hands back to
 * Update through isReconnectLogin to start the reconnect coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// 消息通知中心
/// </summary>
public class ServerListenerView : MonoBehaviour
{
	/// <summary>
	/// Static gate for all dispatch; inside this class the name refers to this field, not to the
	/// component's own enabled state.
	/// </summary>
	public static bool enabled = false;
	private static bool isRequestStart = false;
	private static bool isResponseReturn = false;
	private static bool isShowWaiting = false;
	private static bool isTimeOut = false;
	private static bool isErrInfoStatic = false;
	private static bool isLoginTimeOut = false;
	private static bool isConnectionFailed = false;
	private static bool isReconnectLogin = false;

	/// <summary>
	/// Drained one action per Update, so several queued actions run over several frames.
	/// </summary>
	public static Queue<Action> nextFrameDo = new Queue<Action>();

	private static Boolable isReConnetion;
	private static BizException errInfo;
	private static string LoginTimeOutInfo;
    private static Queue<OutMessage> timeoutMsgList = new Queue<OutMessage>();
    
    public static object reconnectFlag = new object();
    //重连次数限制
    public static int ConnectionServerErrorCount = 0;
    /// <summary>
    /// Clears the connection, error, login-timeout and timeout flags and gives isReConnetion a
    /// fresh Boolable. The request, response, waiting, termination, money and loading flags and
    /// timeoutMsgList are left as they are.
    /// </summary>
    public static void ResetFlags() {
		isConnectionFailed = false;
		isErrInfoStatic = false;
		isLoginTimeOut = false;
		isReConnetion = new Boolable ();
		isTimeOut = false;
	}

	public static void showResponseReturnByStatic()
	{
		isResponseReturn = true;
	}

	public static void showRequestStartByStatic()
	{	
		isRequestStart = true;
	}

	public static void showWaitingByStatic()
	{
		isShowWaiting = true;
	}

	public static void showTimeOutByStatic(OutMessage outMsg)
	{
		isTimeOut = true;
		// Every timeout adds its message, but one Update shows a single dialog for all pending
		// ones, and each retry resends only the oldest.
		timeoutMsgList.Enqueue(outMsg);
	}
    public static void showErrInfoByStatic(BizException info)
    {
        isErrInfoStatic = true;
        // Only the last error stored before the next Update is shown.
        errInfo = info;
    }

    void Start()
	{

	}

    void Update()
	{
		if (!enabled)
			return;
		// Each flag is cleared after its handler returns; if a handler throws, its flag stays set,
		// the rest of this Update is skipped and the handler runs again next frame.
		if (isResponseReturn)
		{
            Log.i("isResponseReturn");
            ShowResponseReturnBack ();
			isResponseReturn = false;
		} 

		if (isRequestStart) 
		{
			ShowRequestStartBack ();
			isRequestStart = false;
		}

		if (isShowWaiting) 
		{
			Debug.Log ("showWaitingByStatic");
			ShowWaitingBack ();
			isShowWaiting = false;
		}
			
		if (isTimeOut) 
		{
			showTimeOut ();
			isTimeOut = false;
		}

		if (isErrInfoStatic) 
		{
			showErrInfo ();
            isErrInfoStatic = false;
		}

		if (isConnectionFailed)
		{
			showConnectionFailed ();
			isConnectionFailed = false;
		}

		if (isLoginTimeOut)
		{
			showTokenTimeOut ();
			isLoginTimeOut = false;
		}

		if (isTermination) 
		{
			showTermination ();
			isTermination = false;
		}

		if (isMoneyNotEnought) 
		{
			ShowMoneyNotEnought ();
			isMoneyNotEnought = false;
		}

		if (isLoadingClose)
		{
			Log.i ("loadingclose");
			ShowLoadingClose ();
			isLoadingClose = false;
		}

		if (isReconnectLogin) {
			StartCoroutine (ServerObjectView.instance.AfterReconnectedRetry ());
			isReconnectLogin = false;
		}
		if (nextFrameDo.Count > 0)
		{
			Action action = nextFrameDo.Dequeue();
			StartCoroutine(FrameAction(action));
		}
    }
	/// <summary>
	/// StartCoroutine runs this up to its first yield at once, so the action executes inside the
	/// current Update call.
	/// </summary>
	IEnumerator FrameAction(Action action)
	{
		action();
		yield return null;
	}
    private void ShowResponseReturnBack()
    {
        UILoading.Close(0);
    }

    private void ShowRequestStartBack()
    {
        UILoading.Mask(0);
    }

	private void ShowWaitingBack()
	{
		if (RemoteHandler.NeedShowWaiting()) {
			UILoading.Show(0);
		}
	}

    private void showTimeOut()
    {
		// When a battle view exists, its continue button is shown too. Confirm resends the oldest
		// timed-out message and Exit returns to the main menu.
		if (BattleView.ins != null) {
			BattleView.ins.clickContinue.SetActive (true);
		}
        GlobalManager.instance.messageController.Show("Tips", "Network interruption, retry?", "Confirm", "Exit", 
			new Action (TimeOutRetry), new Action (TimeOutBack));
    }

    private void TimeOutRetry()
    {
        try
        {

            // A message leaves the queue only after Resend returns; if Resend throws, the
            // exception is logged and the message stays at the front for the next retry.
            if (timeoutMsgList != null && timeoutMsgList.Count > 0)
            {
                Log.b(timeoutMsgList);
                var message = timeoutMsgList.Peek();

                if (message != null)
                {
                    UILoading.Show(0);
                    message.Resend();
                    timeoutMsgList.Dequeue();
                }
            }
        }
        catch (Exception e)
        {
            Log.e(e);
        }
    }

    private void TimeOutBack()
    {
        UIManager.instance.BackMainMenu();
    }

	private void showErrInfo()
	{
		Debug.Log ("showErrInfo");
		bool b = false;
		try {
			// A true result means the error was handled there and no toast is shown; an exception
			// from the handler counts as false and falls through to the toast.
			b = ExceptionHandler.HandleMoreException (errInfo);
		} catch (Exception e) {
			Debug.LogError (e.Message);
		}
		if (b) {
			return;
		}
        string msg = "";

        msg = ConsoleApplication1.ManagedException.get(errInfo.code);
        Debug.Log("msg: " + errInfo.code);

		GlobalManager.instance.msgToastController.Show(msg);
	}

    private void ErrInfoOK()
    {
    }

	public static void ReconnectLogin() {
		isReconnectLogin = true;
	}


	public static void showConnectionFailedByStatic(Boolable reconnet)
	{
		isConnectionFailed = true;
		isReConnetion = reconnet;
	}

	private void showConnectionFailed()
	{
		Debug.Log("showConnectionFailed");
        // Count 1 shows the retry dialog at once and counts 2 to 4 show it after about two
        // seconds. From count 5 on, the player is told to log in again after the same delay.
        ConnectionServerErrorCount++;
        if (ConnectionServerErrorCount <= 1)
        {
            GlobalManager.instance.messageController.ShowPro("", "Connection server error, retry", new Action(ConnectionFailedBackOK), new Action(ConnectionFailedBackNot), 8);
        }
        else if (ConnectionServerErrorCount <= 4)
        {
            Action action = () =>
            {
                GlobalManager.instance.messageController.ShowPro("", "Connection server error, retry", new Action(ConnectionFailedBackOK), new Action(ConnectionFailedBackNot), 8);
            };
            StartCoroutine(ShowDelay2s(action));
        }
        else
        {
            Action action = () =>
            {
                GlobalManager.instance.messageServerController.TokenTimeOut("The network is not in good condition. Please login again.");
            };
            StartCoroutine(ShowDelay2s(action));
        }
	}

    IEnumerator ShowDelay2s(Action action)
    {
        // Waits two seconds and then to the end of that frame before running the action.
        yield return new WaitForSeconds(2);
        yield return new WaitForEndOfFrame();
        action();
    }

	private void ConnectionFailedBackOK()
	{
		// Reads isReConnetion, which showConnectionFailedByStatic or ResetFlags must have set. A
		// BeforeOnOkAction returning false counts as another failure and raises the counter
		// without resetting it. One that throws is logged and the reconnect still goes ahead.
		UILoading.Show(0);
		Debug.Log("ConnectionFailedBackOK");
		isReConnetion.retry = true;
		if (isReConnetion.OnOkAction != null) {
			ServerObjectView.instance.afterReloginCallback = isReConnetion.OnOkAction;
		}

		if (isReConnetion.BeforeOnOkAction != null) {
			try{
				bool b = isReConnetion.BeforeOnOkAction.Invoke();
				if(!b)
				{
					showConnectionFailed();
					return;
				}
			}
			catch(Exception e){
				Debug.LogError(e);
			}
		}
        Log.b("ResetConnection");
        // The next Update starts AfterReconnectedRetry and clears this flag.
        isReconnectLogin = true;
        //重置Connection错误数
        ConnectionServerErrorCount = 0;
	}

	private void ConnectionFailedBackNot()
	{
		UIManager.instance.BackMainMenu();
	}

	public static void showTokenTimeOutByStatic(string str)
	{
		LoginTimeOutInfo = str;
		isLoginTimeOut = true;
	}

	public void showTokenTimeOut()
	{
		GlobalManager.instance.messageController.ShowPro(LoginTimeOutInfo, new Action(TokenTimeOutBack));
	}

	private void TokenTimeOutBack()
	{
		UIManager.instance.BackMainMenu();
	}

	#region 异地登陆
	private static string TerminationInfo;
	private static bool isTermination;

	public static void ShowTerminationByStatic(string str)
	{
		TerminationInfo = str;
		isTermination = true;
	}

	private void showTermination()
	{
		GlobalManager.instance.messageController.Show(TerminationInfo, new Action(TokenTimeOutBack));
	}

	private void showTerminationBack()
	{
		GlobalManager.instance.messageController.Show(TerminationInfo, new Action(TokenTimeOutBack));
	}
	#endregion

	#region 金钱不够

	private static bool isMoneyNotEnought;	
	private static string MoneyNotEnoughtCode;

	public static void ShowMoneyNotEnoughtByStatic(string code)
	{
		MoneyNotEnoughtCode = code;
		isMoneyNotEnought = true;
	}

	public void ShowMoneyNotEnought()
	{
		string info = string.Empty;
		// Each of the four codes gets a dialog whose confirm button calls ShowMoneyNotEnoughtBack;
		// any other code is sent to a toast instead.
		if (MoneyNotEnoughtCode == "10007")
		{
			info = "Your silver coins are not enough. Go and buy some?";
			GlobalManager.instance.messageController.Show(string.Empty, info, "buy", "cancel", new Action(ShowMoneyNotEnoughtBack), null);
		}
		else if (MoneyNotEnoughtCode == "10009")
		{
			info = "Your gold coins are not enough. Go and charge？";
			GlobalManager.instance.messageController.Show(string.Empty, info, "charge", "cancel", new Action(ShowMoneyNotEnoughtBack), null);
		}
		else if (MoneyNotEnoughtCode == "30002")
		{
			info = "Your SP is not enough, Buy some.";
			GlobalManager.instance.messageController.Show(string.Empty, info, "Buy", "Cancel", new Action(ShowMoneyNotEnoughtBack), null);
		}
		else if (MoneyNotEnoughtCode == "10035")
		{
			info = "VIP insufficient, recharge to enjoy super cool privileges";
			GlobalManager.instance.messageController.Show(string.Empty, info, "GOTO VIP", "Cancel", new Action(ShowMoneyNotEnoughtBack), null);
		}
		else
		{
			GlobalManager.instance.msgToastController.Show(info);
		}
	}

	private void ShowMoneyNotEnoughtBack()
	{
		// Reads the stored code when the button is pressed. 10009 first destroys any open
		// GoodsAttribute view and then opens the charge panel, and 10035 opens the VIP panel.
		if (MoneyNotEnoughtCode == "10007")
		{
			GlobalManager.instance.buyGoldEnergyController.BuyGold(null);
		}
        else if (MoneyNotEnoughtCode == "10009")
        {
            if (GoodsAttribute.Instance != null)
            {
                UnityEngine.GameObject.Destroy(GoodsAttribute.Instance.gameObject);
                GoodsAttribute.Instance = null;
            }
            ChargeAndVIPController chargeAndVipController = new ChargeAndVIPController();
            chargeAndVipController.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
            UIManager.instance.NextMoudleForNewWin(chargeAndVipController);
        }
        else if (MoneyNotEnoughtCode == "10035")
        {
            ChargeAndVIPController chargeAndVipController = new ChargeAndVIPController();
            chargeAndVipController.gotoPanel = ChargeAndVIPView.PanelType.VIP;
            UIManager.instance.NextMoudleForNewWin(chargeAndVipController);
        }
        else if (MoneyNotEnoughtCode == "30002")
		{
			GlobalManager.instance.buyGoldEnergyController.BuyEnergy (null);
		}
	}
	#endregion

	#region 结束加载界面
	private static bool isLoadingClose;

	public static void ShowLoadingCloseByStatic()
	{
		isLoadingClose = true;
	}

	private static void ShowLoadingClose()
	{
		UILoading.Close(2);
	}
	#endregion
}

/// <summary>
/// Travels with a connection failure. retry turns true when the player confirms, OnOkAction becomes
/// the relogin callback, and BeforeOnOkAction can stop the retry by returning false.
/// </summary>
public class Boolable
{
	#region 构造
	public Boolable()
	{
	}

	public Boolable(bool b)
	{
		retry = b;
	}
	#endregion

	public bool retry;
	public Func<bool> BeforeOnOkAction;
	public Action OnOkAction;

	public bool Value()
	{
		return retry;
	}
}
