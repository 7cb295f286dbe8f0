/*
 * Drives the login screen. Init reads the resource version, fills the account drop-down from
 * PlayerPrefs and restores the saved account. InitView or InitData then plays the panel's opening
 * tween and starts a loop that lifts the inputs above the on-screen keyboard. Choosing a drop-down
 * entry or typing updates name and password, and the kind of name picks which button container is
 * shown. The login, guest, register and bind buttons each build an account model and hand it to
 * LoginHelper, GlobalManager or a RegisterController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AppearEffect(AppearType.NONE)]
public class LoadingButtonView : BeginGame
{
	/// <summary>
	/// Overwritten on every Init, so it points at the most recently initialised view.
	/// </summary>
	public static LoadingButtonView Instance;

	public UIButton loadingBtButton;
	public UIInput oneInput;
	public UILabel userName;
	public UILabel userPw;
	public UIPopupList populist;
	public GameObject button_dropList;
	public GameObject Item;
	public GameObject obj_NameParent;
	public GameObject panelLogin;
	public GameObject panelInner;
    public GameObject panelYoLogin;

    /// <summary>
    /// Credentials that OnClickLoginButton sends, kept in step by the input handlers, the drop-down
    /// handler and SetUserAccountInfo.
    /// </summary>
    public string name = string.Empty;
	public string password = string.Empty;
    /// <summary>
    /// PlayerPrefs key prefixes: entry k stores its name under k + "username" and its password
    /// under k + "password".
    /// </summary>
    public List<string> loginList;
    public UITexture loginBg;

    public GameObject top;
	public GameObject bottom;
	public UIInput input_name;
	public UIInput input_password;

	/// <summary>
	/// Positions for obj_NameParent while the keyboard is up with the name or the password field
	/// selected; basePos applies when no keyboard is visible.
	/// </summary>
	static Vector3 NameInputPos = new Vector3(0, 80, 0);
	static Vector3 PwInputPos = new Vector3(0, 120, 0);
	static Vector3 basePos = new Vector3(0, -1, 0);
	private static bool ljIsInit = false;
    private bool isPlay;

    public UILabel label_version;
    public UILabel label_sysversion;

    public GameObject dropButton;
	/// <summary>
	/// Indexed by userType, so its order must be Newbie, TryPer, User; SetButtonsDiffState
	/// activates only the entry whose index equals the type.
	/// </summary>
	public List<GameObject> containerList;

	Vector3 upedPos = NameInputPos;
	public override void InitView()
	{
		Init();
		// For this custom type the opening tween and the login strategy are skipped: panelInner is
		// hidden and panelYoLogin shown instead.
		if (Global.customType == "wds")
		{
            panelInner.GetComponent<UIWidget>().alpha = 0f;
            panelYoLogin.SetActive(true);
            Debug.Log("Unity android");
            return;
		}

		// The tween starts after 0.2 s, while the login strategy runs a frame later through
		// LoginPanelShow.
		StartPlay(0.2f);
        StartCoroutine(LoginPanelShow());
    }

    IEnumerator LoginPanelShow()
    {
        yield return new WaitForEndOfFrame();
        // Skipped when a channel account has already logged in.
        if (!LoginHelper.isChannelAccountLogin)
            Global.loginStrategy.Login(this.panelLogin);
    }


    void Init()
	{
		Instance = this;

		loginList = new List<string>();
        // Takes the version of the first ResEntryInfo entry; a missing or empty config falls back
        // to r0 and clears LoginHelper.ResEntryInfo.
        ConfigFile<ResEntryInfo> cfi = DbUtil.LoadConfigInData<ResEntryInfo>();
        if (cfi != null && cfi.list != null && cfi.list.Count > 0)
        {
            Global.resVersion = cfi.list[0].version;
            LoginHelper.ResEntryInfo = cfi;
        }
        else
        {
            Global.resVersion = "r0";
            LoginHelper.ResEntryInfo = null;
        }

        label_version.text = Global.resVersion;

        // Shows the last element of Global.terminal in brackets after the fixed version text.
        label_sysversion.text = "2.0.2(" + Global.terminal[Global.terminal.Length - 1] + ")";

        GameTool.GravityLeftRight(bottom);
		// StartCoroutine runs LoadMusic up to its yield at once, so the saved account reaches the
		// inputs before InitLoginList, whose OnChangeDropNameChange then reapplies the drop-down
		// label.
		StartCoroutine(LoadMusic());

        InitLoginList();

        LoadingManager.instance.LoadCache();

		// Closing the popup puts the arrow sprite back to its closed look.
		populist.OnCloseChild = () => {
            SetDropButtonState(true);
		};
	}

	/// <summary>
	/// Same Init with a shorter 0.05 s delay, and no login strategy call.
	/// </summary>
	public override void InitData()
	{
		Init();
        StartPlay(0.05f);
    }

    IEnumerator DoPlay(float f)
    {
        // Sets the collapsed, dimmed state that ShowLoginPanel animates from.
        panelLogin.transform.localScale = new Vector3(1, 0.1f);
        panelInner.GetComponent<UIWidget>().alpha = 0.1f;
        yield return new WaitForSeconds(f);
        ShowLoginPanel();
    }

    public void StartPlay(float f = 0.05f)
    {
        if (Global.UserLJ_SDK)
            return;

        StartCoroutine(DoPlay(f));
        // ResetKeyboardPos never finishes on its own and keeps polling while this component runs.
        StartCoroutine(ResetKeyboardPos());
    }

    /// <summary>
    /// Reuses an existing component so that repeated ShowLoginPanel calls don't add more tweens.
    /// </summary>
    private T FindOrCreateComponent<T>(GameObject go) where T : Component
    {
        T tween = go.GetComponent<T>();
        if(tween == null)
        {
            tween = go.AddComponent<T>();
        }

        return tween;
    }

    public void ShowLoginPanel()
    {
        TweenScale tween = FindOrCreateComponent<TweenScale>(panelLogin);
        tween.from = new Vector3(1, 0.1f);
        tween.to = Vector3.one;
        tween.duration = 0.5f;
        tween.ResetToBeginning();
        tween.PlayForward();

        TweenAlpha tween1 = FindOrCreateComponent<TweenAlpha>(panelInner);
        tween1.from = 0.1f;
        tween1.to = 1f;
        tween1.duration = 0.6f;
        // The fade starts 0.3 s into the 0.5 s scale and ends at 0.9 s.
        tween1.delay = 0.3f;
        tween1.ResetToBeginning();
        tween1.PlayForward();
    }

    /// <summary>
    /// Restores the account saved by AccountModel, only logging any failure, then starts the
    /// looping login sound and records the current thread as the main thread.
    /// </summary>
    public IEnumerator LoadMusic()
    {
        try
        {
            AccountModel am = AccountModel.getModelForThread();
			if (am != null)
            {
                Log.i("load " + am.username);
                SetUserAccountInfo(am.username, am.password);
            }
        }
        catch (Exception e)
        {
            Log.b(e);
        }

        UIManager.instance.LoadAudioSoundEffect("Login_background", true);
        Global.MainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        yield return null;
    }

    void InitLoginList()
    { 
        populist.Clear();
        UIEventListener.Get(button_dropList).onClick = OnClickDropListButton;

        // With more than one entry, the last-login key is swapped to the front; index 0 needs no
        // swap and -1 means it was not found. For example, [a, b, c] with last login c becomes [c,
        // b, a].
        if(PlayerPrefs.HasKey(AccountModel.LAST_LOGIN) && loginList.Count > 1)
        {
            string account = AccountModel.LastLoginKey();
            int index = loginList.FindIndex(a => a == account);
            if(index > 0)
            {
                string tempStrText = loginList[0];
                loginList[0] = loginList[index];
                loginList[index] = tempStrText;
            }
        }

        for(int i = 0; i < loginList.Count; i++)
        {
            string userName = PlayerPrefs.GetString(loginList[i] + "username");
            // Guest names are listed with the G: prefix; FindPasswordByUserName maps it back.
            userName = userName.Replace("游客","G:");
            populist.AddItem(userName);
        }

        OnChangeDropNameChange();

        // The drop-down controls appear only when more than one account is stored.
        bool state = loginList.Count > 1 ? true : false;
        button_dropList.SetActive(state);
        dropButton.SetActive(state);

        SetDropButtonState(true);
	}


    void SetDropButtonState(bool state)
    {
        string name = state ? "drop-down1" : "drop-down2";
        dropButton.GetComponent<UISprite>().spriteName = name;
    }

    //根据用户名,找到相应的密码
	string FindPasswordByUserName(string userName)
	{
        // Linear search in which the first matching stored name wins; with no match it returns an
        // empty string, which SetUserAccountInfo ignores.
        userName = userName.Replace("G:", "游客");
        for (int i = 0; i < loginList.Count; i++)
        {
            string tempUserName = loginList[i] + "username";
            if (PlayerPrefs.GetString(tempUserName).Equals(userName))
            {
                return PlayerPrefs.GetString(loginList[i] + "password");
            }
        }

		return string.Empty;
	}

	#region button
	void SetButtonsDiffState(int type)
	{
		Log.i("type = " + type);
		for(int i = 0; i < containerList.Count;i++)
		{
			if(i == type)
			{
				containerList[i].SetActive(true);
			}
			else
			{
				containerList[i].SetActive(false);
			}
		}
	}
    

	/// <summary>
	/// Static so that any MonoBehaviour can host it; it builds the form from the model's method,
	/// name and password, then waits for LoginHelper.WaitForLogin.
	/// </summary>
	public static IEnumerator WaitForRequestUserNameLogin(MonoBehaviour mb, AccountBaseModel model)
	{
        Debug.Log("---WaitForRequestUserNameLogin---" + model.name);
		WWWForm form = GlobalManager.reInstance.GetWWWFormData(model.method, model.name, model.password);
        Log.b("sending to " + Global.loginUrl);
		yield return mb.StartCoroutine(LoginHelper.WaitForLogin(form, model));
	}


	private static GameObject serverInstance = null;

	public void LoadServerObject()
	{
		ServerObjectView.isExit = false;

		// An existing server object is logged out if active and destroyed at once before the new
		// prefab is made, so only one exists.
		if(serverInstance != null)
		{
			ServerObjectView view = serverInstance.GetComponent<ServerObjectView>();
			if(view != null && view.isActiveAndEnabled)
			{
				view.LogOut();
			}
			
			GameObject.DestroyImmediate(serverInstance);
		}
		GameObject go = GameObject.Instantiate(GameTool.LoadPrefabByPath("UIPrefab/ServerSelect/Prefab_ServerObject"));
		serverInstance = go;
        go.GetComponent<ServerObjectView>().initView();
        ServerListenerView.enabled = true;
	}
	#region 进入游戏

	public void BeginGame()
	{
		// Blocks repeat taps; LoginRet re-enables the button only when a player comes back.
		loadingBtButton.isEnabled = false;

		ReqLogin req = new ReqLogin();
		AccountModel am = AccountModel.load();
		req.FastEnterGame((a, b, c) => { LoginRet(a, b, c); }, am.serverId, am.accountId, am.token, am.username, "ios", "imei", Global.terminal, "terminalDetail");
    }

    private void LoginRet(int i, long id, Player player)
	{
		if(player != null)
		{
			loadingBtButton.isEnabled = true;
		}
		// Runs for both a returned player and a null one.
		AfterLoginAccount(i, id, player);
    }

	void RemoveInputCaretAndHighLight(UILabel label)
	{
		for (int i = 0; i < label.transform.childCount; i++)
		{
            // Object.Destroy is deferred to the end of the frame, so childCount stays steady while
            // the loop runs.
            UnityEngine.Object.Destroy(label.transform.GetChild(i).gameObject);
		}
	}

    public void OnClickMelderiaLoginButton()
    {
        Debug.Log("OnClickMelderiaLoginButton");
        // Calls requestLogin on the current Android activity through the Unity player class.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("requestLogin");
    }

    #endregion

    public void OnClickLoginButton()
	{
		// Names with the 游客 or G: prefix get the guest check, all others the regular check; a
		// failed check stops the login.
		if (name.StartsWith("游客") || name.StartsWith("G:"))
		{
			if(!RegisterManger.JudgeIsTryPer(name,password)) return;
        }
		else
		{
			if(!RegisterManger.JudegLoginCondition(name, password)) return;
        }

        AccountBaseModel view = new AccountBaseModel();
		view.name = name.Replace("G:","游客");
		view.password = password;
		view.method = AccountLoginType.fullLogin.ToString();
		view.imei = "ios";
		StartCoroutine(WaitForRequestUserNameLogin(this, view));
	}

	#endregion

	//录入时实时调用
	public void OnChangeName()
	{
		name = input_name.value;
		Log.i("name = " + name + "  " + userName.text);
	}

	public void OnChangePassword()
	{
		password = input_password.value;
		Log.i("password changed");
	}

	//下拉列表值改变时实时调用
	public void OnChangeDropNameChange()
	{
        // Type defaults to User, then guest prefixes give TryPer; a blank name or 请输入用户名 gives
        // Newbie, and because that check runs last it wins.
        name = userName.text;

        int type = (int)userType.User;
		if (name.StartsWith("游客") || name.StartsWith("G:"))
			type = (int)userType.TryPer;
		if (string.IsNullOrEmpty(name.Trim()) || name.Equals("请输入用户名"))
			type = (int)userType.Newbie;

		SetButtonsDiffState(type);

		string tempPassword = FindPasswordByUserName(name);
		SetUserAccountInfo(userName.text, tempPassword);
	}


	void SetUserAccountInfo(string uName,string uPwd)
    {
        Debug.Log(uName);
        // Empty names and names starting with 请输入 leave the name fields untouched, and an empty
        // password leaves the password unchanged.
        if (!string.IsNullOrEmpty(uName) && !uName.StartsWith("请输入"))
        {
            input_name.value = uName;
            name = uName;
            userName.text = uName;
        }

		if(!string.IsNullOrEmpty(uPwd))
		{
            password = uPwd; 
            input_password.value = uPwd;
			GlobalManager.reInstance.SetPassword(userPw, uPwd);
		}
	}

	#region 下拉菜单
	public void OnClickDropListButton(GameObject go)
	{
        // Does nothing while a child named Drop-down List exists under obj_NameParent; otherwise
        // it shows the open arrow sprite.
        Transform tran = obj_NameParent.transform.FindChild("Drop-down List");
        if (tran != null)
        {
            return;
        }

		SetDropButtonState(false);
	}
	#endregion

    public void OnClickRegisterButton()
    {
		var lastController = new RegisterController();
		lastController.method = AccountLoginType.register.ToString();

        UIManager.instance.NextMoudleForNewWin(lastController);
    }

    public void OnClickTryPlayButton()
    {
		AccountBaseModel model = new AccountBaseModel();
		model.name = "游客";
		model.password = "wdsgame";
		model.method = AccountLoginType.guestRegister.ToString();
		model.imei = "ios";

		// Guests register with a fixed model through GlobalManager's register socket rather than
		// the login form.
		StartCoroutine(GlobalManager.reInstance.StartRegisterSocket(model.method, model.password, model.name));
    }

	public void OnClickBindAccountButton()
    {
        var lastController = new RegisterController();
		lastController.method = AccountLoginType.bindAccount.ToString();
		lastController.isBinder = true;
		// Passes the current credentials, with G: mapped back, as the account to bind.
		lastController.tryerName = name.Replace("G:", "游客");
        lastController.tryerPassword = password;
        UIManager.instance.NextMoudleForNewWin(lastController);
    }

    IEnumerator ResetKeyboardPos()
    {
        while (true)
        {
            // Polls every 0.3 s. If both fields report selected, the password position wins
            // because it is set last.
            if (TouchScreenKeyboard.isSupported && TouchScreenKeyboard.visible)
            {
                if (input_name.isSelected)
                {
                    obj_NameParent.transform.localPosition = NameInputPos;
                }
                if (input_password.isSelected)
                {
                    obj_NameParent.transform.localPosition = PwInputPos;
                }
            }
            else
            {
                obj_NameParent.transform.localPosition = basePos;
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

	/// <summary>
	/// Values double as indices into containerList.
	/// </summary>
	private enum userType
	{
		Newbie,
		TryPer,
		User
	}
}
