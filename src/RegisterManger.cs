/*
 * Builds and sends the account requests of the login and register screens as Unity WWW form posts
 * to Global.loginUrl, and checks typed credentials before they are sent. GetWWWFormData assembles
 * the shared login fields plus an MD5 clientSign, while GetLJWWWFormData builds the same fields
 * from an SDK JSON payload and rewrites the passed model, Global.DeviceId and
 * Global.publishChannel. StartRegisterSocket posts a register request and, on status "1", starts
 * RegisterSuccess, which posts a fullLogin request with the returned credentials, saves the
 * account and moves on to server selection. While RegisterView's controller has isBinder set, the
 * stored tryer credentials fill username and password and the typed ones travel as bind fields.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography;

public class RegisterManger
{
    /// <summary>
    /// Chooses which credentials identify the account: in bind mode the controller's tryerName and
    /// tryerPassword replace the arguments, otherwise name and pwd are used as given. imei here is
    /// the literal "ios", while the forms send Global.DeviceId. Being static, it reaches IsBinder
    /// through GlobalManager.reInstance.
    /// </summary>
    public static AccountBaseModel InitModeData(string method,string name,string pwd)
    {
        return new AccountBaseModel()
        {
            name = GlobalManager.reInstance.IsBinder()? RegisterView.instance.GetController().tryerName : name,
            password = GlobalManager.reInstance.IsBinder()? RegisterView.instance.GetController().tryerPassword : pwd,
            method = method,
            imei = "ios"
        };
    }

    /// <summary>
    /// The signature is the MD5 of model.name, "p", model.password, the sign key, DeviceId,
    /// terminal and channel joined in that order, so a change to any of these fields or to their
    /// order changes clientSign; e.g. name "abc123" and password "pw1234" make the hashed text
    /// start with "abc123ppw1234".
    /// </summary>
    public WWWForm GetWWWFormData(string method, string name, string pwd)
    {
        WWWForm form = new WWWForm();
        
        string publishChannel = Global.publishChannel;
        string clientSignKey = "uuu...";

        // The model, not the raw arguments, feeds username, password and the signature, so in bind
        // mode it is the tryer account that gets signed.
        AccountBaseModel model = InitModeData(method, name, pwd);
      
        form.AddField("method", model.method);
        form.AddField("username", model.name);
        form.AddField("password", model.password);
        form.AddField("publishChannel", publishChannel);
        form.AddField("imei", Global.DeviceId);
        form.AddField("terminal", Global.terminal);
        form.AddField("bigVersion", "2.0.2");
        form.AddField("resVersion", Global.resVersion);
        form.AddField("terminalDetail", "terminalDetail");
        // In bind mode the typed name and pwd go out as bindUsername and bindPassword, next to the
        // tryer credentials in username and password.
        if(IsBinder())
        {
            form.AddField("bindUsername",name);
            form.AddField("bindPassword",pwd);
        }
        // Only a method equal to the fullLogin enum name adds loginType; register methods send no
        // such field.
        if (method.Equals(AccountLoginType.fullLogin.ToString()))
        {
            form.AddField("loginType", "fullLogin");
        }
        string clientSign = GameTool.Md5(model.name + "p" + model.password + clientSignKey + Global.DeviceId + Global.terminal + publishChannel);
        form.AddField("clientSign", clientSign);
        return form;
    }

    /// <summary>
    /// 落金SDK登录 传入表单
    /// </summary>
    /// <param name="jsonData"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    public WWWForm GetLJWWWFormData(JsonData jsonData,AccountBaseModel model)
    {
        WWWForm form = new WWWForm();

        string userName = (string)jsonData["userName"];
        string uid = (string)jsonData["uid"];
        string channelCode = (string)jsonData["channelCode"];
        string productCode = (string)jsonData["productCode"];
        string token = (string)jsonData["token"];
        string channelUid = (string)jsonData["channelUid"];
        string customParams = (string)jsonData["customParams"];
        string channelLabel = (string)jsonData["channelLabel"];

        form.AddField("userName", userName);
        form.AddField("uid", uid);
        form.AddField("channelCode", channelCode);
        form.AddField("productCode", productCode);
        form.AddField("token", token);
        form.AddField("channelUid", channelUid);
        form.AddField("customParams", customParams);
        form.AddField("channelLabel", channelLabel);

        // These globals are shared with every later form: DeviceId becomes the SDK userName and
        // publishChannel the channelCode, so later GetWWWFormData calls send and sign with these
        // values.
        Global.DeviceId = userName;
        Global.publishChannel = channelCode;
        // The caller's model is changed in place to hold ljLogin, the SDK uid as name and a fixed
        // password; imei is read after DeviceId was replaced, so it equals userName.
        model.method = AccountLoginType.ljLogin.ToString();
        model.name = uid;
        model.password = "unused";
        model.imei = Global.DeviceId;

        // Unlike GetWWWFormData, this form carries no clientSign and no loginType field.
        form.AddField("method", model.method);
        form.AddField("username", model.name);
        form.AddField("password", model.password);
        form.AddField("publishChannel", channelCode);
        form.AddField("imei", Global.DeviceId);
        form.AddField("terminal", Global.terminal);
        form.AddField("bigVersion", "2.0.2");
        form.AddField("resVersion", Global.resVersion);
        form.AddField("terminalDetail", "terminalDetail");
        Debug.LogError("success  json");

        return form;
    }

    /// <summary>
    /// 设置密码的形式
    /// </summary>
    /// <param name="label"></param>
    /// <param name="str"></param>
    public void SetPassword(UILabel label,string str)
    {
        // Appends one "*" per character of str, so the label shows only the length; an empty str
        // leaves the label empty.
        string passwordStr = "*";
        string passwordToShow = string.Empty;
        for (int i = 0, length = str.Length; i < length; i++)
        {
            passwordToShow += passwordStr;
        }
        label.text = passwordToShow;
    }

    /// <summary>
    /// Runs the login checks on name and password first, which show their own toast on failure, and
    /// only then checks confirmPwd's format and that it equals password. The format test trims
    /// confirmPwd but the equality test does not, so "abc123 " passes the pattern yet differs from
    /// "abc123".
    /// </summary>
    public bool JudegeRegisterCondition(string name, string password, string confirmPwd)
    {
        // The same pattern as the login one: letters, digits and underscore, 6 to 10 characters.
        string matchStr = @"^[0-9a-zA-Z_]{6,10}$";
        if (JudegLoginCondition(name, password))
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(confirmPwd.Trim(), matchStr))
            {
                GlobalManager.instance.msgToastController.Show(LocalizationManager.GetInstance.Get("passformat"));
                return false;
            }
            if (!password.Equals(confirmPwd))
            {
                GlobalManager.instance.msgToastController.Show(LocalizationManager.GetInstance.Get("diffpass"));
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// After trimming, name and password must each be 6 to 10 ASCII letters, digits or underscores;
    /// e.g. "player_1" passes, while "ab12" (too short) and "user-01" (hyphen) fail. The first
    /// failure shows one toast and returns false, so the password is not checked when the name
    /// already failed.
    /// </summary>
    public static bool JudegLoginCondition(string name, string password)
    {
        string matchStr = @"^[0-9a-zA-Z_]{6,10}$";
        if (!System.Text.RegularExpressions.Regex.IsMatch(name.Trim(), matchStr))
        {
            GlobalManager.instance.msgToastController.Show(LocalizationManager.GetInstance.Get("idformat"));
            return false;
        }
        if (!System.Text.RegularExpressions.Regex.IsMatch(password.Trim(), matchStr))
        {
            GlobalManager.instance.msgToastController.Show(LocalizationManager.GetInstance.Get("passformat"));
            return false;
        }
        return true;
    }

    //判断用户注册的账密是否符合格式
    public static bool JudgeIsTryPer(string name, string password)
    {
        // A guest name is one of two fixed prefixes followed by exactly ten letters, digits or
        // underscores; e.g. "G:abcde12345" is 2 prefix characters plus 10.
        string namePreStr = @"^游客[0-9a-zA-Z_]{10}$";
        string namePreStr_En = @"^G:[0-9a-zA-Z_]{10}$";
        // Both patterns are tried on the trimmed name, and the toast appears only when neither
        // matches.
        if (!System.Text.RegularExpressions.Regex.IsMatch(name.Trim(), namePreStr) && !System.Text.RegularExpressions.Regex.IsMatch(name.Trim(), namePreStr_En))
        {
            GlobalManager.instance.msgToastController.Show(LocalizationManager.GetInstance.Get("idformaterr"));
            return false;
        }
        // The password must meet the same 6 to 10 character rule as the login check.
        string matchStr = @"^[0-9a-zA-Z_]{6,10}$";
        if (!System.Text.RegularExpressions.Regex.IsMatch(password.Trim(), matchStr))
        {
            GlobalManager.instance.msgToastController.Show(LocalizationManager.GetInstance.Get("passformaterr"));
            return false;
        }
        return true; 
    }

    //开始注册，发送请求
    public IEnumerator StartRegisterSocket(string method,string password,string name)
    {
        // The form is built by GlobalManager.reInstance; note the parameters here are ordered
        // password before name, while GetWWWFormData takes name before pwd.
        WWWForm from = GlobalManager.reInstance.GetWWWFormData(method, name, password);
        WWW www = new WWW(Global.loginUrl, from);
        // Yielding the WWW suspends the coroutine until the post completes or fails.
        yield return www;
        // The error text is matched by substring to pick a localized message, unmatched errors
        // show their raw text, and every error case ends the coroutine.
        if (www.error != null)
        {
            //The entry point URL could not be reached.
            if (www.error.Contains("Network is unreachable"))
            {
                GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("NetworkIsUnreachable"));
            }
            else if (www.error.Contains("connect to host"))
            {
                GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("CanntConnectHost"));
            }
            else if (www.error.Contains("Connection refused"))
            {
                GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("ConnectionRefused"));
            }
            else
                GlobalManager.instance.messageController.Show(www.error);
            yield break;
        }
        if (www.isDone)
        {
            string tips = IsBinder() ? LocalizationManager.GetInstance.Get("bind") : LocalizationManager.GetInstance.Get("signup");
            // status is compared as the strings "0" and "1"; any other value shows nothing and
            // goes no further.
            JsonData result = JsonMapper.ToObject(www.text);
            string status = result["status"].ToString();


            // The server's username replaces the typed name, while the password is replaced by the
            // response's only for guestRegister; both then feed the follow-up login.
            string username = result["username"].ToString();
            name = username;
            password = method.Equals(AccountLoginType.guestRegister.ToString()) ? result["password"].ToString():password;

            Debug.LogError(tips + "status is:" + status);
            if (status == "0")
            {
                // errorInfo is parsed with Convert.ToInt32, which throws on non-numeric text, and
                // the number is turned into text by ManagedException.get.
                int code = Convert.ToInt32(result["errorInfo"].ToString());
                GlobalManager.instance.msgToastController.Show(tips + LocalizationManager.GetInstance.Get("fall") + ConsoleApplication1.ManagedException.get(code));
                yield break;
            }
            else if (status == "1")
            {
                // Bind mode is cleared on success, so the follow-up login form uses the passed
                // name and password instead of the tryer fields.
                if (IsBinder())
                {
                    RegisterView.instance.GetController().isBinder = false;
                    RegisterView.instance.GetController().tryerPassword = string.Empty;
                    RegisterView.instance.GetController().tryerName = string.Empty;
                }
                GlobalManager.instance.msgToastController.Show(LocalizationManager.GetInstance.Get("id") + tips + LocalizationManager.GetInstance.Get("success"));
                // The follow-up login runs as a separate coroutine on UIManager.instance, and this
                // coroutine ends without waiting for it.
                UIManager.instance.StartCoroutine(RegisterSuccess(name, password));
            }

        }
        else
        {
            Debug.Log(www.text);
        }
        yield break;
    }

    //注册成功
    IEnumerator RegisterSuccess(string name,string password)
    {
        Debug.LogError("name "+name);
        // Bind mode is off by now, so GetWWWFormData signs with exactly these arguments and adds
        // loginType fullLogin.
        WWWForm form = GetWWWFormData(AccountLoginType.fullLogin.ToString(), name, password);
        WWW www = new WWW(Global.loginUrl, form);
        yield return www;

        // Only two error substrings get localized messages here; any other error, including a
        // refused connection, shows its raw text.
        if (www.error != null)
        {
            //The entry point URL could not be reached.
            if (www.error.Contains("Network is unreachable"))
            {
                GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("NetworkIsUnreachable"));
            }
            else if (www.error.Contains("connect to host"))
            {
                GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("CanntConnectHost"));
            }
                
            else
                GlobalManager.instance.messageController.Show(www.error);
            yield break;
        }
        if (www.isDone)
        {
            Log.b("www.text:" + www.text);
            JsonData result = JsonMapper.ToObject(www.text);
            string status = result["status"].ToString();

            // Status "0" only logs errorInfo; every other status is treated as a successful login.
            if (status == "0")
            {
                Log.b(result["errorInfo"].ToString());
                yield break;
            }
            // The model is rebuilt and saved before GotoServerSelect, so the stored account holds
            // the fullLogin method, these credentials and imei "ios".
            AccountBaseModel model = InitModeData(AccountLoginType.fullLogin.ToString(), name, password);
            AccountManager.instance.save(model);
            LoginHelper.GotoServerSelect(result, status, model);

            // The SDK controller's register report is sent only when that instance exists.
            if (LJSDKController.ins != null)
                LJSDKController.ins.AdRegistInfo();
        }

    }
    /// <summary>
    /// 存储游戏数据
    /// </summary>
    /// <param name="bigVersion"></param>
    /// <param name="smallVersion"></param>
    /// <param name="token"></param>
    public void SetVersionData(string bigVersion,string smallVersion,string token)
    {
        // These PlayerPrefs keys must be spelled exactly the same wherever the values are read
        // back.
        PlayerPrefs.SetString("BigVesion", bigVersion);
        PlayerPrefs.SetString("SmallVesion", smallVersion);
        PlayerPrefs.SetString("TokenVersion", token);
    }

	/// <summary>
	/// 是否是换绑
	/// </summary>
	/// <returns><c>true</c>, if binder was ised, <c>false</c> otherwise.</returns>
	public bool IsBinder()
    {
        // Without a RegisterView instance this returns false, so forms built while no register
        // view exists never use bind mode.
        if (RegisterView.instance != null)
        {
            if (RegisterView.instance.GetController().isBinder)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 跳转到选服页面
    /// </summary>
    public void GoToSelectServerView(string content, string accountId)
    {
        // Opens server selection as the next module through UIManager.
        UIManager.instance.NextMoudle(new SelectServiceController());
    }

   
}
