/*
 * Posts the login form to Global.loginUrl, parses the JSON reply and stores its fields in static
 * state that the rest of the client reads. WaitForLogin is a coroutine: transport errors end it
 * with a message, a status of "0" either starts auto-registration or shows the error, and other
 * replies go on to GotoServerSelect. GotoServerSelect copies the token, account id, update URLs,
 * pay URL and notice into the static fields, saves the account, and opens the server selection
 * view. CanLogin reads two of those fields, so it gives a meaningful answer only after
 * GotoServerSelect has run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using ConsoleApplication1;
using quicksdk;

using ICSharpCode.SharpZipLib.Zip;



public class LoginHelper
{
	public static string username = string.Empty;
    public static bool autoCreate;
    public static string updateUrl = string.Empty;
    public static string resUpdateUrl = string.Empty;
    public static string preResUpdateUrl = string.Empty;
    /// <summary>
    /// Session token from the last login reply; empty until GotoServerSelect runs.
    /// </summary>
    public static string token = string.Empty;
    public static string resFileBytes = string.Empty;
    public static string preResFileBytes = string.Empty;
    public static string notice = string.Empty;
    /// <summary>
    /// Copied from the reply's canLogin key; CanLogin treats any non-empty value as a block on
    /// login.
    /// </summary>
    public static string canLogin = string.Empty;
    /// <summary>
    /// Base URL for payments: LoginStrategy appends alipay.do to it, and LJ_LoginStrategy passes it
    /// as the callback URL.
    /// </summary>
    public static string payUrlInfo = string.Empty;
    public static string accountType = string.Empty;
    public static string currentServerId = string.Empty;
    public static string protocol = string.Empty;
    /// <summary>
    /// Forwards to Global, so both names read and write the same value.
    /// </summary>
    public static string publishChannel
    {
        get { return Global.publishChannel; }
        set { Global.publishChannel = value; }
    }

    public static string imei
    {
        get { return Global.DeviceId; }
        set { Global.DeviceId = value; }
    }
    /// <summary>
    /// Zero means no account id has been received yet; CanLogin relies on that.
    /// </summary>
    public static long accountId = 0;
    
    public static bool isChannelAccountLogin = false;
    public static ConfigFile<ResEntryInfo> ResEntryInfo;

    /// <summary>
    /// Must be started with StartCoroutine so that the yield on the WWW request waits for the
    /// reply.
    /// </summary>
    public static IEnumerator WaitForLogin(WWWForm form, AccountBaseModel model)
    {
        WWW www = new WWW(Global.loginUrl, form);
        yield return www;
        // The error text is matched by substring in this order, so the first phrase found decides
        // the message; every branch ends the coroutine without touching the static state.
        if (www.error != null)
        {
            if (www.error.Contains("Network is unreachable"))
            {
                GlobalManager.instance.messageController.Show("The network is abnormal, unable to connect to the server. Please confirm that the Wifi or data signal has been turned on.");
                yield break;
            }
            if (www.error.Contains("connect to host"))
            {
                GlobalManager.instance.messageController.Show("Unable to connect to server.");
                yield break;
            }
            if (www.error.Contains("EACCES"))
            {
                GlobalManager.instance.messageController.Show("Unable to connect to server. Please check network connection, firewall or system permissions settings.");
                yield break;
            }
            if (www.error.Contains("Connect"))
            {
                GlobalManager.instance.messageController.Show("Unable to connect to server. Please check network connection, firewall or system permissions settings.");
                yield break;
            }
            GlobalManager.instance.messageController.Show("Unable to connect to server. Please check network connection, firewall or system permissions settings.");
            yield break;
        }
        if (www.isDone)
        {
            Debug.Log("www.text:" + www.text);
            JsonData result = JsonMapper.ToObject(www.text);
            string status = result["status"].ToString();
            // Status 0 carries a numeric errorInfo code. Code 414 with autoCreate set registers
            // the account with the same name and password instead. Other codes show the error, and
            // the reply still goes on to GotoServerSelect when it has no loginNotice or the code
            // is 405, 406 or 407.
            if (status == "0")
            {
                int code = System.Convert.ToInt32(result["errorInfo"].ToString());
                if (code == 414 && autoCreate)
                {
                    Debug.Log("auto create user " + model.name);
                    UIManager.instance.StartCoroutine(GlobalManager.reInstance.StartRegisterSocket("register", model.password, model.name));
                    yield break;
                }
                else
                {
                    GlobalManager.instance.messageController.Show("Landing failed! " + ManagedException.get(code));
                    if (!string.IsNullOrEmpty(GetJson(result, "loginNotice")) && code != 405 && code != 406 && code != 407)
                    {
                        yield break;
                    }
                }
            }
            LoginHelper.GotoServerSelect(result, status, model);
        }
    }

    public static bool CanLogin()
    {
        // Example: an empty canLogin and accountId 1234 give true; any text in canLogin, or an id
        // of 0, gives false.
        return canLogin == string.Empty && accountId != 0;
    }

    public static void GotoServerSelect(JsonData result,string status, AccountBaseModel model)
    {
        // Every field is read through GetJson, so absent or null keys become empty strings.
        string _id = GetJson(result, "id");
        string username = GetJson(result, "username");
        string _email = string.Empty;
        string errorInfo = GetJson(result, "errorInfo");
        int coin = 0;
        resFileBytes = GetJson(result, "resSize");
        preResFileBytes = GetJson(result, "preResSize");
        
        


        // GetJson only confirms that loginNotice exists; its body is then read directly as a
        // nested object. When the key is absent, notice keeps its previous value.
        if (!string.IsNullOrEmpty(GetJson(result, "loginNotice")))
        {
            notice = result["loginNotice"]["body"].ToString();
        }
        
        Debug.LogError("notice is :"+notice);

        // accountId keeps its previous value when the reply has no id; Convert.ToInt64 throws on
        // non-numeric text.
        if (_id != string.Empty)
        {
            accountId = System.Convert.ToInt64(_id);
        }
        token = GetJson(result, "token");
        // The account is saved before the URLs below are stored; coin is always 0 and the email is
        // empty here.
        AccountModel.save("100", accountId, token, model.name, model.password, false, coin, _email);

		// Only a full login stores the model in AccountManager.
		if(model.method == AccountLoginType.fullLogin.ToString())
		{
			AccountManager.instance.save(model);
		}

		updateUrl = GetJson(result, "url");
		resUpdateUrl = GetJson(result, "resUrl");
        preResUpdateUrl = GetJson(result, "preResUrl");
        canLogin = GetJson(result, "canLogin");
        payUrlInfo = GetJson(result, "payUrlInfo");
        accountType = GetJson(result, "accountType");
        
        // Runs last, after all the static fields are filled, so the server selection view can read
        // them.
        GlobalManager.reInstance.GoToSelectServerView(notice,_id);
       
    }



    /// <summary>
    /// Requires result to be a JSON object. Returns an empty string when the key is missing or its
    /// value is null, and otherwise the value's text.
    /// </summary>
    private static string GetJson(JsonData result, string key)
    {
        IDictionary rowData = result as IDictionary;
        if (!rowData.Contains(key))
            return string.Empty;
        object tag = result[key];
        if (tag == null)
            return string.Empty;
        return tag.ToString();
    }


}
