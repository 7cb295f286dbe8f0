/*
 * Runs the server-select screen that comes before the game. InitView shows the notice, or the
 * protocol until it has been shown once, then posts for the partition list and selects the
 * remembered server or the last one listed, saving that choice in PlayerPrefs. Closing the notice
 * starts the version check, which can open a full-app update URL or offer a resource download or
 * unzip through a loading module. Starting the game parses the selected server's address and
 * reloads the route. It then rebuilds a static server object, waits for that object's route to
 * initialize, and finally sends the fast-enter login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Security.Cryptography;
using DG.Tweening;
using LitJson;
using ICSharpCode.SharpZipLib.Zip;

public class SelectServiceView : BeginGame
{
	public GameObject mask;
	public GameObject panel_notice;

	public UILabel label_tips;
	public UILabel label_title;
	public UILabel label_noticeContent;

	public GameObject obj_selectSev;

	/// <summary>
	/// Parsed partition list; it stays null until GetServerListData succeeds, and
	/// OnClickSelectButton and FindLastService index into it.
	/// </summary>
	private JsonData servList;

	/// <summary>
	/// Selected server entry; it is null until a server is chosen, and OnClickStartGameButton
	/// refuses to connect while it is null.
	/// </summary>
	private JsonData curServ;

	public GameObject grid;

	
	public GameObject item;

	public GameObject service_mask;
	
	public GameObject obj_lastItem;

	public GameObject panel_selService;

	/// <summary>
	/// Guards the read and update of clickTime in OnClickStartGameButton.
	/// </summary>
	object  onceClickLock= new object ();
	
	/// <summary>
	/// Time of the last accepted start click; MinValue means none yet, so the first click is not
	/// throttled.
	/// </summary>
	private DateTime clickTime = DateTime.MinValue;

	public string channel;

    public string loginId;

	public string notice;

	public UILabel label_version;

	public GameObject obj_startGame;

	public UITexture backBg;

	public UITexture announceBg;

	public GameObject top;

	public GameObject bottom;
	
	/// <summary>
	/// Set from the chosen server's id in the login callback; it becomes 1 when the id is not an
	/// integer.
	/// </summary>
	public static int currServerId = 0;

	public static string currServerName;

	private bool isUpdate;
	
    void Start()
    {
    }

	public UIScrollView scorllView;

	/// <summary>
	/// Starting local position of the scroll view, captured in InitView so that SetNoticeContent
	/// can return the panel to the top each time it opens.
	/// </summary>
	public Vector3 sPos;

    /// <summary>
    /// Caches the scroll start, copies channel, account id and notice from LoginHelper, and wires
    /// the two mask clicks. While the aldara_Protol PlayerPrefs key is empty, the protocol is shown
    /// in place of the notice. The server list is fetched only when LoginHelper.CanLogin() is true.
    /// </summary>
    public override void InitView()
	{
		sPos = scorllView.transform.localPosition;

		this.channel = LoginHelper.publishChannel;

        this.loginId = LoginHelper.accountId.ToString();

		this.notice = LoginHelper	.notice;

		UIEventListener.Get(this.mask).onClick = ClickOnCloseNoticePanel;

		UIEventListener.Get(this.service_mask).onClick = ClickOnCloseSelSeriv;

		bool flag = true;

		if(String.IsNullOrEmpty(PlayerPrefs.GetString("aldara_Protol")))
		{
			flag = false;
		}

		this.SetNoticeContent(flag);

		if(LoginHelper.CanLogin())
		{
			StartCoroutine(this.GetServerListData());
		}
		
		this.label_version.text = Global.resVersion;

		GameTool.GravityTop(this.top, 2);

		GameTool.GravityBottom(this.bottom, 2);
	}


	//开始获得服务器列表数据
	IEnumerator GetServerListData()
	{
		// Posts the account, channel and terminal fields with method queryPartitionList. On
		// success the JSON array becomes servList and the remembered or last server is selected.
		// On a network error no server is selected here.
		WWWForm form = new WWWForm();

		form.AddField("accountId", this.loginId);

		form.AddField("publishChannel", this.channel);

		form.AddField("terminal", Global.terminal);

		form.AddField("terminalVersion", "2.0.2");

		form.AddField("method", "queryPartitionList");

		form.AddField("accountType", LoginHelper.accountType);

		Debug.Log("PublishChannel:" + channel);

		WWW www = new WWW(Global.loginUrl, form);

		yield return www;

		if( string.IsNullOrEmpty(www.error) )
		{
			Log.b("www.text:"+ www.text);

			servList = JsonMapper.ToObject(www.text);

			InitSelectData(FindLastService());
		}
	}
	
	/// <summary>
	/// Makes singleServ the current choice. It saves the entry's id under LAST_SERVICE + loginId
	/// for FindLastService, shows the entry in both the selected and last-server items, and stores
	/// its serverGroup in LoginHelper.currentServerId and under the last-login key + "serverId".
	/// </summary>
	private void InitSelectData( JsonData singleServ)
	{
		string key = AccountModel.LAST_SERVICE + this.loginId;

		PlayerPrefs.SetString(key, singleServ["id"].ToString());
		
		ServiceItem item = obj_selectSev.GetComponent<ServiceItem>();

		item.Init(singleServ, this.loginId);
		
		item = obj_lastItem.GetComponent<ServiceItem>();
		
		item.Init(singleServ, this.loginId);
		
		curServ = singleServ;

        LoginHelper.currentServerId = singleServ["serverGroup"].ToString();

        string text =  AccountModel.LastLoginKey();

        PlayerPrefs.SetString(text + "serverId", singleServ["serverGroup"].ToString());

		GameTool.ResetCameraSnapClient(960f, 720f);
		
	}
	
	/// <summary>
	/// Searches servList for the id saved under LAST_SERVICE + loginId. If nothing is saved or no
	/// entry matches, it falls back to the final entry. Example: saved id "3" with ids "1","2","5"
	/// returns the "5" entry.
	/// </summary>
	private JsonData FindLastService()
	{
		string lastLoginServ = AccountModel.LAST_SERVICE + this.loginId;
		
		string lastServString = PlayerPrefs.GetString(lastLoginServ);
		
		if(lastServString.Length > 0)
		{
			for(int i = 0; i < servList.Count; i++)
			{
				if(servList[i]["id"].ToString().Equals(PlayerPrefs.GetString(lastLoginServ)) )
				{
					return servList[i];
				}
			}
		}
		
		return servList[servList.Count - 1];
	}
	


	/// <summary>
	/// Shows the checkVersion message while login is not allowed. Otherwise it rebuilds the grid
	/// with one item per server, each holding its JsonData entry as the click parameter that
	/// OnClickItem reads back.
	/// </summary>
	public void OnClickSelectButton()
	{
		if(!LoginHelper.CanLogin())
		{
			GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("checkVersion"));

			return;
		}

		panel_selService.SetActive(true);
		
		GameTool.DeleteGridChild(grid);

		for(int i = 0; i < servList.Count; i++)
		{
			GameObject newItem = NGUITools.AddChild(grid, item);

			newItem.SetActive(true);
			
			ServiceItem s_item = newItem.GetComponent<ServiceItem>();
			
			s_item.Init(servList[i], this.loginId);

			UIEventListener.Get(newItem).onClick = OnClickItem;

			UIEventListener.Get(newItem).parameter = servList[i];
		}
	}


	public void OnClickItem(GameObject go)
	{
		JsonData temp = (JsonData)UIEventListener.Get(go).parameter;
		
		panel_selService.SetActive(false);
		
		InitSelectData(temp);
	}
	
	public void OnClickChangeAccount()
	{
		UIManager.instance.BackMainMenu();
	}
	
	
	/// <summary>
	/// On the first close the key is empty, so it is set and the panel switches to the notice and
	/// stays open. Later closes run the version check, hide the panel and show the start button.
	/// </summary>
	public void ClickOnCloseNoticePanel(GameObject go)
	{

		if(string.IsNullOrEmpty(PlayerPrefs.GetString("aldara_Protol")))
		{
			PlayerPrefs.SetString("aldara_Protol", "aldara_Protol");


			this.SetNoticeContent(true);

			return;
		}


		this.CheckUpdateVersion();

		panel_notice.SetActive(false);

		obj_startGame.SetActive(true);
	}
	
	public void OnClickNoticeButton()
	{
		this.SetNoticeContent(true);
	}

	/// <summary>
	/// An uncached protocol is fetched first and shown when it arrives; a cached one is shown at
	/// once.
	/// </summary>
	public void OnClicProtocolButton()
	{
		
		if(string.IsNullOrEmpty(LoginHelper.protocol))
		{
			StartCoroutine(this.GetProtocolData());
		}
		else
		{
			this.SetNoticeContent(false);
		}

	}



	/// <summary>
	/// GETs the agreement text and caches it in LoginHelper.protocol so later opens skip the
	/// request, then shows it. On an error it stops without any message.
	/// </summary>
	IEnumerator GetProtocolData()
    {
        string url = Global.loginUrl  + "?method=agreement";

        WWW www = new WWW(url);

        yield return www;

        if(www.error != null)
        {
            yield break;
        }

        if(www.isDone)
        {
            LoginHelper.protocol = www.text;

            this.SetNoticeContent(false);
        }
    }









	/// <summary>
	/// Shows the notice (true) or the protocol (false) in the shared panel, swapping title and tip
	/// texts and hiding the start button while the panel is open. A protocol request made before
	/// the text is cached starts the fetch and returns; the fetch calls back here once the text
	/// exists.
	/// </summary>
	private void SetNoticeContent(bool isNotice)
	{

		if( (isNotice==false) && (String.IsNullOrEmpty(LoginHelper.protocol)) )
		{
			StartCoroutine(this.GetProtocolData());

			return;
		}

		this.label_noticeContent.text = isNotice==true ? LoginHelper.notice : LoginHelper.protocol;

		this.label_title.text  = isNotice==true ? LocalizationManager.GetInstance.Get("notice") : LocalizationManager.GetInstance.Get("protocol");

		this.label_tips.text =  isNotice==true ? LocalizationManager.GetInstance.Get("ClickToCloseNotify") : LocalizationManager.GetInstance.Get("ClickToCloseProtocol");

		this.obj_startGame.SetActive(false);

		this.panel_notice.SetActive(true);



		Vector2 v = this.label_noticeContent.GetComponent<UIWidget>().localSize;

		Debug.Log( "size is:" + v.x + "    " + v.y );

		///==========碰撞包围体==约束===========
		BoxCollider b = this.label_noticeContent.GetComponent<BoxCollider>();

		Vector2 c = b.center;

		Vector2 s = b.size;

		// Fits the label's collider to the label height, with its center half that height below
		// the origin, so the drag area covers the text. Example: a label 600 high gives size.y 600
		// and center.y -300.
		c.y = ( v.y / 2.0f) * -1.0f;

		s.y = v.y;

		b.center = c;

		b.size = s;

		///=========滚动面板==========
		this.scorllView.transform.localPosition = this.sPos;

		// Resetting both the position and the clip offset scrolls the panel back to the top.
		this.scorllView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
	}
	


	public void ClickOnCloseSelSeriv(GameObject go)
	{
		panel_selService.SetActive(false);
	}
	

	/// <summary>
	/// Checks in order that the version allows login, a server is selected, its status is not "40"
	/// (ServiceItem's maintain code), and at least 5 seconds have passed since the last accepted
	/// click.
	/// </summary>
	public void OnClickStartGameButton()
	{
		if(!LoginHelper.CanLogin())
		{
			GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("checkVersion"));
			
			return;
		}
		
		if(curServ == null)
        {
			GlobalManager.instance.msgToastController.Show(LocalizationManager.GetInstance.Get("getServerList"));
			
			return ;
		}
		
		if(curServ["status"].ToString() == "40")
		{
			GlobalManager.instance.msgToastController.Show(LocalizationManager.GetInstance.Get("serverIsChecking"));
			
			return ;
		}
		
		lock (onceClickLock)
		{
			
			if (clickTime != DateTime.MinValue)
			{
				
				TimeSpan ts = DateTime.Now - clickTime;
				
				if(ts.TotalSeconds < 5)
				{
					GlobalManager.instance.msgToastController.Show(LocalizationManager.GetInstance.Get("tryConnectServer"));

					return ;
				}

			}
			
			clickTime = DateTime.Now;
		}

		
		string[] ip_port = curServ["address"].ToString().Split(':');
		
		string ip = ip_port[0];
		
		int iport = Convert.ToInt32(80);
		
		iport = ip_port.Length == 2 ? Convert.ToInt32(ip_port[1].ToString()) : iport;

        Debug.LogError(" ip " + ip + "  " + iport);
		
		UILoading.Show(0);

		StartCoroutine(this.ConnectServer(ip, iport));
	}
	
	
	/// <summary>
	/// Static, so one server object is tracked across instances of this view.
	/// </summary>
	static GameObject serverInstance = null;

	/// <summary>
	/// Waits a frame, points the route at the chosen host and rebuilds the server object. After
	/// another frame, if the listener is enabled, it polls until the route initializes and then
	/// logs in. If the listener is not enabled, it only logs the failure.
	/// </summary>
	IEnumerator ConnectServer(string ip, int iport)
	{
		yield return new WaitForEndOfFrame();
		
		Route.ReloadDefault(ip, iport);
		
		LoadServerObject();

		yield return new WaitForEndOfFrame();
		
		if (ServerListenerView.enabled)
		{
			ServerObjectView sov = ServerObjectView.instance;

			// Waits frame by frame until the server object's route is initialized, or stops when
			// the route has no connection, since a route that could not connect never initializes.
			while (sov == null || sov.GetRoute == null || !sov.GetRoute.IsInited())
			{
				if (sov != null && sov.GetRoute != null && sov.GetRoute.GetConnection() == null)
				{
					UILoading.Close(0);

					GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("CanntConnectHost"));

					yield break;
				}

				yield return new WaitForEndOfFrame();
			}
			

            // Login starts only once the route reports initialized.
            this.BeginGame();

            if(LJSDKController.ins != null)
            {
                LJSDKController.ins.AdLoginInfo();
            }

		}
		else
		{
			Log.b("ServerListenerView.enabled failed");

            Debug.Log("ServerListenerView.enabled failed");
		}
	}
	
	
	
	/// <summary>
	/// Clears ServerObjectView.isExit and logs out the previous server object if it is active, then
	/// destroys it immediately so the static field tracks a single instance. It then instantiates
	/// the prefab, enables the listener flag and initializes the new view.
	/// </summary>
	public  void LoadServerObject()
	{
		ServerObjectView.isExit = false;
		
		if(serverInstance != null)
		{
			ServerObjectView view =  serverInstance.GetComponent<ServerObjectView>();
		
			if(view != null && view.isActiveAndEnabled)
			{
				view.LogOut();
			}
			
			GameObject.DestroyImmediate(serverInstance);
		}
		
		GameObject obj = GameTool.LoadPrefabByPath("UIPrefab/ServerSelect/Prefab_ServerObject");
		
		GameObject instance =  UnityEngine.GameObject.Instantiate(obj) as GameObject;
		
		serverInstance = instance;
		
		ServerListenerView.enabled = true;

		// The listener turns the network threads' flags into dialogs and the reconnect login; it
		// belongs beside the server object.
		if (instance.GetComponent<ServerListenerView>() == null) instance.AddComponent<ServerListenerView>();
		
		instance.GetComponent<ServerObjectView>().initView();
	}


	/// <summary>
	/// Sends fast-enter login with the saved account's server id, account id, token and username.
	/// The callback records the current server's id and name before handing the result to
	/// AfterLoginAccount, then reports the login with the server name and channel.
	/// </summary>
	private void BeginGame()
	{
		ReqLogin login = new ReqLogin();
		
		AccountModel account = AccountModel.load();

        Debug.Log("model.accountId is " + account.accountId);


        login.FastEnterGame((result, playerId, player) =>
            {
                if (!int.TryParse(curServ["id"].ToString(), out currServerId))
                {
                    currServerId = 1;
                }

                currServerName = curServ["name"].ToString();

                AfterLoginAccount(result, playerId, player);

                GlobalManager.instance.dataEyeController.SetPlayerLogin(curServ["name"].ToString(), this.channel);
               
            }, account.serverId, account.accountId, account.token, account.username, LoginHelper.publishChannel, LoginHelper.imei, Global.terminal, "terminalDetail");
	}
	
	
	
	
	/// <summary>
	/// Shows a confirm dialog. Its wrapped action shows the resetting message, hides the
	/// acknowledge button so the message stays up, and starts DoResetRes.
	/// </summary>
	public void ResetRes()
	{
		
		
		Action action = GlobalManager.instance.messageController.view.PopUpLater(() =>
			{
				
				GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("resetingRes"));

				
				GlobalManager.instance.messageController.view.btnKnow.gameObject.SetActive(false);
				
				
				
				StartCoroutine(DoResetRes());
				
			});
		
		
		GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("resetRes"),LocalizationManager.GetInstance.Get("resetResNotice"),action, null);
	}
	
	/// <summary>
	/// After one second, deletes ResEntryInfo.xml under DbUtil.path and removes the RES_BASE_PATH
	/// directory recursively. Confirming the final message clears channel login and loads
	/// BeginScence.
	/// </summary>
	public IEnumerator DoResetRes()
	{
		yield return  new WaitForSeconds(1);

		String path = Application.persistentDataPath;

		string entryXml = DbUtil.path + "ResEntryInfo.xml";

		bool hasFile = File.Exists(entryXml);
		
		if(hasFile)
		{
			File.Delete(entryXml);
		}

        yield return new WaitForEndOfFrame();
		
		DirectoryInfo di = new  DirectoryInfo(DbUtil.RES_BASE_PATH);
		
		if( di.Exists )
		{
			di.Delete(true);
		}

		GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("resetedRes"),new Action(()=>{
			
			LoginHelper.isChannelAccountLogin = false;
			
			ABHleper.LoadLevel("BeginScence");
		}));
	}


	/// <summary>
	/// A non-empty updateUrl means a full app update: confirm opens the URL and quits, and cancel
	/// quits as well. Otherwise, when login is allowed, the resource checks run in
	/// CheckSmallVersion.
	/// </summary>
	private void CheckUpdateVersion()
	{
        isUpdate = false;

		string token = LoginHelper.token;

		string versionTips = LocalizationManager.GetInstance.Get("bigVersionUpdate");
		
		if(!string.IsNullOrEmpty(LoginHelper.updateUrl))
		{
			string downloadTips = LocalizationManager.GetInstance.Get("confirmUpdate");
		
			GlobalManager.instance.messageController.Show(versionTips, downloadTips, LocalizationManager.GetInstance.Get("confirm"),LocalizationManager.GetInstance.Get("cancel"), UpdateBigVersion, Application.Quit);

		}
		else
		{
			if(!LoginHelper.CanLogin())
			{
				return;
			}

			StartCoroutine(CheckSmallVersion());
		}
	}

	private void CancelCallback ()
	{
		StartCoroutine(CheckSmallVersion());
	}

	/// <summary>
	/// Shows at most one dialog, checked in this order: unzip the bundled resources when
	/// CheckLocalRes is true, then a first download when resVersion has no "(", then a normal
	/// download. These first three need a non-empty resUpdateUrl. Next comes the preResUpdateUrl
	/// download for accountType "3", and last a resume when the saved index is unfinished. Each
	/// branch that shows a dialog ends the coroutine.
	/// </summary>
	private IEnumerator CheckSmallVersion()
	{
		string contetn = String.Empty;

		string title = LocalizationManager.GetInstance.Get("updateRes");

		if(CheckLocalRes())
		{
			title = LocalizationManager.GetInstance.Get("unzipRes");

			if(!String.IsNullOrEmpty(LoginHelper.resUpdateUrl))
			{

				contetn = LocalizationManager.GetInstance.Get("confirmUnzipRes");
				 
				GlobalManager.instance.messageController.Show(title, contetn, ()=>{this.UnzipLocalRes();});
				
				yield break;
			}
		}
		
		if(!Global.resVersion.Contains("("))
		{
			title = LocalizationManager.GetInstance.Get("downloadRes");

			if(!String.IsNullOrEmpty(LoginHelper.resUpdateUrl))
			{

				contetn = LocalizationManager.GetInstance.Get("firstDownload_1")+ LoginHelper.resFileBytes + LocalizationManager.GetInstance.Get("firstDownload_2");

				GlobalManager.instance.messageController.Show(title, contetn, ()=>{UpdateSmallVersion(LoginHelper.resUpdateUrl);});
				
				yield break;
			}
		}

		if(!String.IsNullOrEmpty(LoginHelper.resUpdateUrl))
		{

			contetn = LocalizationManager.GetInstance.Get("confirmDownload_1")+ LoginHelper.resFileBytes + LocalizationManager.GetInstance.Get("confirmDownload_2");
			
			GlobalManager.instance.messageController.Show(title, contetn, LocalizationManager.GetInstance.Get("confirm"),LocalizationManager.GetInstance.Get("cancel"),()=>{UpdateSmallVersion(LoginHelper.resUpdateUrl);},null);
			
			yield break;
		}

		if(!string.IsNullOrEmpty(LoginHelper.preResUpdateUrl) && LoginHelper.accountType == "3")
		{
			contetn = LocalizationManager.GetInstance.Get("checkDownload_1")+ LoginHelper.preResFileBytes + LocalizationManager.GetInstance.Get("checkDownload_2");
			
			GlobalManager.instance.messageController.Show(title, contetn, LocalizationManager.GetInstance.Get("confirm"),LocalizationManager.GetInstance.Get("cancel"),()=>{UpdateSmallVersion(LoginHelper.preResUpdateUrl);},null);
			
			yield break;
		}
		
		
		// Any entry in the first index list that is not marked done makes the download count as
		// incomplete. With no index loaded, CheckAllDone stays true and no dialog appears.
		bool CheckAllDone = true;
		
		if(LoginHelper.ResEntryInfo != null && LoginHelper.ResEntryInfo.list != null && LoginHelper.ResEntryInfo.list.Count > 0)
		{
			ResEntryInfo rei = LoginHelper.ResEntryInfo.list[0];
			
			foreach(ResEntry resentry in rei.resEntrieList)
			{
				if(!resentry.done)
				{
					CheckAllDone = false;
				}
			}
		}
		
		if(!CheckAllDone)
		{
			contetn = LocalizationManager.GetInstance.Get("continueDownload");
			
			GlobalManager.instance.messageController.Show(title, contetn, LocalizationManager.GetInstance.Get("confirm"),LocalizationManager.GetInstance.Get("cancel"), UpdateAndUnzip,null);

		}

	}
	
	private void UpdateBigVersion()
	{
        isUpdate = true;

		Application.OpenURL(LoginHelper.updateUrl);
		
		Application.Quit();
	}
	
	private void UpdateSmallVersion(string url)
	{
		StartCoroutine(this.DownloadResIndexFile(url));
	}
	
	/// <summary>
	/// Saves the downloaded index bytes through DbUtil, reloads them into LoginHelper.ResEntryInfo
	/// and starts the download. UpdateAndUnzip reads list[0] from that reloaded index.
	/// </summary>
	IEnumerator DownloadResIndexFile(string url)
	{
		WWWForm form = new WWWForm();
		
		WWW www = new WWW(url);
		
		yield return www;
		
		if( string.IsNullOrEmpty(www.error) )
		{
			Log.b("www.text:"+ www.text);

			byte[] bts = www.bytes;

			DbUtil.Save<ResEntryInfo>(bts, string.Empty);

			LoginHelper.ResEntryInfo = DbUtil.LoadConfigInData<ResEntryInfo>();

			UpdateAndUnzip();
		}
		else
		{
			GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("downloadIndexFall"));
		}
	}

	/// <summary>
	/// Needs LoginHelper.ResEntryInfo with a non-empty list. It builds a version loading module
	/// whose startLoading hook binds the downloader's progress, fills the version labels and
	/// downloads the first index entry. Errors return to BeginScence and progress text goes to the
	/// panel. On finish, Android calls the current activity's doRestart, and other platforms reload
	/// BeginScence.
	/// </summary>
	private void UpdateAndUnzip()
	{

		ResEntryInfo rei = LoginHelper.ResEntryInfo.list[0];
		
		LandLoadingController lbv = new LandLoadingController();

        lbv.isVersion = true;

		ResDownloader downloader = new ResDownloader();
		
		downloader.OnError = (string value) =>
		{
			GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("downloadFall"), ()=> 
				{
					LoginHelper.isChannelAccountLogin = false;
				
					ABHleper.LoadLevel("BeginScence");
				});
		};
		
		downloader.OnDownloadChange = (string value) =>
		{
			lbv.view.loadingPanel.TipsText = value;
		};
		
		downloader.OnFinishDownload = (string value) =>
		{
			GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("updated"), ()=>
				{
					LoginHelper.isChannelAccountLogin = false;

					if(Application.platform == RuntimePlatform.Android)
					{
                      //这个是重启这个应用

                      AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

                      AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

                      jo.Call("doRestart");
					}
					else
					{
						ABHleper.LoadLevel("BeginScence");
					}
				});
		};
		
		lbv.startLoading =  (LandLoadingView llv)=>
		{
            llv.loadingPanel.silderEffect.SetActive(false);

			llv.loadingPanel.ProgressIndicator = downloader.ProgressIndicator;

			if(llv.loadingPanel.left_tips != null)
			{
				llv.loadingPanel.left_tips.text = Global.resVersion;

				llv.loadingPanel.left_tips2.text = "2.0.2";

				GameTool.GravityBottom(llv.loadingPanel.bottom, 2);
			}

			if(llv.loadingPanel.loadingBg != null)
			{
				LoadingManager.instance.SetLoadingBg(llv.loadingPanel.loadingBg);

				llv.loadingPanel.loadingBg.mainTextureLaterIfExists = "Login/loading";
			}
			downloader.StartDownload(llv, rei);
		};
		
		lbv.onComplete =  () =>
		{
			
		};
		
		UIManager.instance.NextMoudle(lbv);
		
	}


	/// <summary>
	/// Also reloads LoginHelper.ResEntryInfo from saved data. It returns true when the bundled
	/// index exists and either the installed version is "r0" or the bundled version number is
	/// higher. Example: bundled "r12(a)" against installed "r10" compares 12 &gt; 10 and returns
	/// true.
	/// </summary>
	private bool CheckLocalRes()
	{
		Debug.LogError("CheckLocalRes....");

		LoginHelper.ResEntryInfo = DbUtil.LoadConfigInData<ResEntryInfo>();

		ConfigFile<ResEntryInfo> config = DbUtil.LoadConfigFromAssets<ResEntryInfo>("LocalRes/ResEntryInfo");
		
		
		if(config == null)
		{
			return false;
		}
		if(Global.resVersion == "r0")
		{
			return true;
		}

		Debug.LogError(Global.resVersion);
		
		if(config.list != null && config.list.Count > 0)
		{
			string configVersion = config.list[0].version;
			
			int m = this.FindVersionData(configVersion);
			
			int n = this.FindVersionData(Global.resVersion);

			Debug.LogError("A:" + m + " D:" + n);
			
			if(m > n)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Keeps the text before the first "(", strips every R and r, and parses the rest; text that
	/// cannot be parsed yields 0. Example: "R15(b)" gives 15, and "abc" gives 0.
	/// </summary>
	private int FindVersionData(string versionString)
	{
		string temoVersionStr = versionString.Split('(')[0].Replace("R", string.Empty).Replace("r", string.Empty);
		
		int tempId = 0;
		
		Int32.TryParse(temoVersionStr, out tempId);
		
		return tempId;
	}

	/// <summary>
	/// Sets up the same module as UpdateAndUnzip, but unpacks the first entry of the bundled index
	/// instead of downloading. On finish it reloads BeginScence with no Android branch.
	/// </summary>
	private void UnzipLocalRes()
	{
		ConfigFile<ResEntryInfo> config = DbUtil.LoadConfigFromAssets<ResEntryInfo>("LocalRes/ResEntryInfo");
		
		ResEntryInfo rei = config.list[0];
		
		LandLoadingController lbv = new LandLoadingController();

        lbv.isVersion = true;

		ResDownloader downloader = new ResDownloader();
		
		downloader.OnError = (string value) =>
		{
			GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("unzipResFall"), ()=>
				{
					LoginHelper.isChannelAccountLogin = false;
				
					ABHleper.LoadLevel("BeginScence");
				});
		};
		
		downloader.OnDownloadChange = (string value) =>
		{
			lbv.view.loadingPanel.TipsText = value;

			lbv.view.loadingPanel.label_tips.MakePixelPerfect();
		};
		
		downloader.OnFinishDownload = (string value) =>
		{
			GlobalManager.instance.messageController.Show(LocalizationManager.GetInstance.Get("updated"), ()=>
				{
					LoginHelper.isChannelAccountLogin = false;
				
					ABHleper.LoadLevel("BeginScence");
				});
		};
		
		lbv.startLoading =  (LandLoadingView llv)=>
		{
			llv.loadingPanel.silderEffect.SetActive(false);

			llv.loadingPanel.ProgressIndicator = downloader.ProgressIndicator;

			if(llv.loadingPanel.left_tips != null)
			{
				llv.loadingPanel.left_tips.text = Global.resVersion;

				llv.loadingPanel.left_tips2.text = "2.0.2";

				GameTool.GravityBottom(llv.loadingPanel.bottom, 2);
			}

			if(llv.loadingPanel.loadingBg != null)
			{
				llv.loadingPanel.loadingBg.mainTextureLaterIfExists = "Login/loading";
			}
			downloader.StartUnZipRes(llv, rei);
		};
		
		lbv.onComplete =  () =>
		{
			
		};
		
		UIManager.instance.NextMoudle(lbv);

	}

}
