/*
 * Keeps a stack of UI controllers in the static UIList, whose last entry is the visible module,
 * and moves between modules by pushing, popping, hiding and destroying entries. UIList and the
 * next-scene name and model are static, so they outlive a scene load. A newly started UIManager
 * reads them in Start to return to the named module, or else builds a first module. Forward
 * navigation picks an immediate, masked or window path from the target's MoudleType, and hides
 * earlier entries once the new view reports it has loaded. It also loads and caches panel prefabs,
 * fits the NGUI root to the screen, relays sound and logout calls, and sends a heartbeat while
 * logged in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using quicksdk;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public string staticModelPath = string.Empty;

	public string maskPath = string.Empty;

	public string messageBoxPath = string.Empty;

	/// <summary>
	/// Timestamp of the last NowTime call that ran with business logging on.
	/// </summary>
	private static DateTime nowTime;

	/// <summary>
	/// Chooses the InitManager branch: false builds a first module, true only ensures UIList
	/// exists.
	/// </summary>
	public bool isInGame;

	/// <summary>
	/// Navigation stack shared by every UIManager. The last element is the current module, and
	/// index 0 may hold a null placeholder, which is why many loops here stop above index 0.
	/// </summary>
	public static List<BaseController> UIList;

	/// <summary>
	/// Name of the module to show once the next UIManager starts, set by TurnBackScene and the
	/// TurnNext methods and consumed by InitUIList.
	/// </summary>
	private static string nextSceneName;

	private static BaseModel nextSceneObject;

	public static GameObject gameOb;

	public static bool isAudioPlay = true;

	public static DateTime sceneLoadStartTime;

	public static DateTime startTime;

	public static bool isFirstEnter = true;

	private bool showNoticeStart;

	private bool showUserSpeakSrart;

	private static UIManager _instance;

	public static Coroutine ct;

	/// <summary>
	/// Returns the milliseconds since the previous timed call and restarts the clock. With business
	/// logging off it returns 0 and leaves the clock alone, so the next measured span also covers
	/// the skipped calls.
	/// </summary>
	public static double NowTime(string s)
	{
		if (!Log.business)
		{
			return 0.0;
		}
		TimeSpan timeSpan = DateTime.Now - nowTime;
		Log.b(s + " costTime:" + timeSpan.TotalMilliseconds);
		nowTime = DateTime.Now;
		return timeSpan.TotalMilliseconds;
	}

	private void Awake()
	{
		LJSDKController.SetFPS();
	}

	private void Start()
	{
		startTime = DateTime.Now;
		if (Log.business)
		{
			Log.b("UIManager start");
			UnityEngine.Debug.LogError("Before Scence time: " + (startTime - sceneLoadStartTime).TotalMilliseconds + " ms");
			UnityEngine.Debug.LogError("LoadFileTotal: " + ABHleper.rfMilli + " ms LoadCBTotal: " + ABHleper.cbMilli + " ms LoadABTotal: " + ABHleper.laMilli + " ms");
		}
		// The steps below run in a fixed order: the UI root is scaled before any module builds its
		// view, and the stack is restored or created before the click effect is attached.
		Global.loginStrategy.Init();
		NowTime("UIMSTART");
		AdaptiveUI();
		Log.b("AdaptiveUI end");
		InitUIList();
		Log.b("InitUIList end");
		AddBeforeEffect();
		Log.b("AddBeforeEffect end");
		StartCoroutine(MakeHearBeat());
	}

	public void ShowRollNotice()
	{
		// The flag keeps a second call from starting a duplicate notice coroutine on this
		// component.
		if (!showNoticeStart)
		{
			StartCoroutine(GlobalManager.instance.broadcastController.RollNotice(instance));
			showNoticeStart = true;
		}
		Log.i("RollNotice Started");
	}

	public void ShowUserSpeak()
	{
		if (!showUserSpeakSrart)
		{
			StartCoroutine(GlobalManager.instance.userSpeakController.RollUserSpeak(instance));
			showUserSpeakSrart = true;
		}
	}

	public void StopAllCoroutineAndNotice()
	{
		// This also ends the MakeHearBeat loop started in Start and any user-speak roll. The
		// notice flag is cleared so that ShowRollNotice can start it again.
		StopAllCoroutines();
		showNoticeStart = false;
		Log.i("RollNotice end");
	}

	private void AddBeforeEffect()
	{
		if (instance.gameObject.GetComponent<ClickEffect>() == null)
		{
			ClickEffect clickEffect = instance.gameObject.AddComponent<ClickEffect>();
			Transform parent = instance.transform.parent;
			if (parent != null)
			{
				// The click effect draws through the camera on this object's parent, when one
				// exists.
				clickEffect.camera = parent.GetComponent<Camera>();
			}
		}
		// One persistent AndroidInstance object is created for the whole session and kept across
		// scene loads.
		if (AndroidInstance.instance == null)
		{
			GameObject gameObject = new GameObject();
			gameObject.AddComponent<AndroidInstance>();
			gameObject.name = "AndroidInstance";
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
	}

	private void InitUIList()
	{
		Log.b(nextSceneName + "--是否是从上一个场景跳转过来:" + ((nextSceneName == null) ? "no" : "yes"));
		// The audio prefab is created at most once and survives scene loads, so later UIManagers
		// reuse it.
		if (Singleton.GetInstance() == null)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(GameTool.LoadPrefabByPath("UIPrefab/ServerSelect/Prefab_AudioSingleton"));
			gameObject.name = "Prefab_AudioSingleton";
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		// Runs when a module was named before the scene changed. The module is brought back only
		// if it is still in the static stack; otherwise a fresh first module is built.
		if (nextSceneName != string.Empty && nextSceneName != null && UIList != null && UIList.Count > 0)
		{
			for (int num = UIList.Count - 1; num > 0; num--)
			{
				BaseController baseController = UIList[num];
				if (baseController.name == nextSceneName)
				{
					// ToMoudle destroys everything above the found entry and re-inits it with the
					// saved model. The markers are cleared afterwards so a later start does not
					// repeat the return.
					ToMoudle(nextSceneName, nextSceneObject);
					nextSceneName = string.Empty;
					AfterCreateFirstModle();
					nextSceneObject = null;
					return;
				}
			}
		}
		StartCoroutine(InitManager());
	}

	private IEnumerator InitManager()
	{
		Log.b("IgnoreOP:" + Global.ignoreOp);
		UnityEngine.Debug.LogError("UIManager before InitManager");
		if (!isInGame)
		{
			// On the first launch the OP controller is shown and ignoreOp is set, so later starts
			// in this session go straight to the loading-button module.
			if (!Global.ignoreOp)
			{
				CreateFirstMoudle(new OPController());
				Global.ignoreOp = true;
			}
			else
			{
				CreateFirstMoudle(new LoadingButtonController());
			}
		}
		else if (UIList == null)
		{
			UIList = new List<BaseController>();
			// The null entry at index 0 acts as the stack's bottom in a game scene, so
			// getCurrUIController returns null until a module is pushed.
			UIList.Add(null);
		}
		AfterCreateFirstModle();
		nextSceneObject = null;
		yield break;
	}

	private void AfterCreateFirstModle()
	{
	}

	public void CreateFirstMoudle(BaseController moudle)
	{
		if (UIList == null)
		{
			UIList = new List<BaseController>();
		}
		// Every existing entry is destroyed first, so the new module becomes the only element and
		// is both current and bottom.
		ClearMoudle();
		UIList.Add(moudle);
		moudle.DoInit();
	}

	/// <summary>
	/// Only records the target; the matching module is restored when InitUIList runs in the next
	/// scene's UIManager.
	/// </summary>
	public static void TurnBackScene(string name, BaseModel obj = null)
	{
		nextSceneName = name;
		nextSceneObject = obj;
	}

	public void TurnNextMoudle(BaseController nextMoudle, BaseModel obj)
	{
		UnityEngine.Debug.Log("-----TurnNextMoudle---" + nextMoudle.name);
		// The module is pushed now but not initialised; after the scene reloads, InitUIList finds
		// it by name and calls DoinitBack on it.
		UIList.Add(nextMoudle);
		nextSceneName = nextMoudle.name;
		nextSceneObject = obj;
	}

	public void TurnNextMoudleLater(BaseController nextMoudle, BaseModel obj)
	{
		UnityEngine.Debug.Log("-----TurnNextMoudleLater---" + nextMoudle.name);
		nextSceneName = nextMoudle.name;
		nextSceneObject = obj;
	}

	/// <summary>
	/// If the target is already a loading controller, only its progress range is set and it is
	/// pushed. Any other target is wrapped in a new LandLoadingController that holds it as
	/// nextModule, and the wrapper's name becomes the return target.
	/// </summary>
	public void TurnNextMoudleWithLoading(BaseController nextMoudle, BaseModel obj, float subStart = 0.02f, float subEnd = 1f, Action AfterComplete = null)
	{
		if (nextMoudle.GetType() == typeof(LandLoadingController))
		{
			LandLoadingController landLoadingController = (LandLoadingController)nextMoudle;
			landLoadingController.subEnd = subEnd;
			landLoadingController.subStart = subStart;
			UIList.Add(nextMoudle);
			nextSceneName = nextMoudle.name;
			nextSceneObject = obj;
			return;
		}
		LandLoadingController landLoadingController2 = new LandLoadingController();
		landLoadingController2.onComplete = null;
		landLoadingController2.nextModule = nextMoudle;
		landLoadingController2.subStart = subStart;
		landLoadingController2.subEnd = subEnd;
		landLoadingController2.AfterComplete = AfterComplete;
		Log.b("-----TurnNextMoudle---" + nextMoudle.name);
		UIList.Add(landLoadingController2);
		nextSceneName = landLoadingController2.name;
		nextSceneObject = obj;
	}

	private void ClearMoudle()
	{
		// Null entries are skipped for destruction but still removed, leaving the list empty.
		for (int num = UIList.Count - 1; num >= 0; num--)
		{
			if (UIList[num] != null)
				UIList[num].DoDestory();
			UIList.Remove(UIList[num]);
		}
		if (StaticModelController.staticModel != null)
		{
			UnityEngine.Object.Destroy(StaticModelController.staticModel);
			StaticModelController.staticModel = null;
		}
	}

	/// <summary>
	/// Pushes and initialises the next module at once. When a turn-in effect is active and the
	/// module can report load completion, the old module is hidden later by a coroutine on its own
	/// view. Otherwise it is hidden immediately.
	/// </summary>
	public BaseController NextMoudleForNewMoudle(BaseController nextMoudle)
	{
		BaseController currUIController = getCurrUIController();
		UIList.Add(nextMoudle);
		nextMoudle.DoInit();
		if (Global.cacheStrategry.HasTurnInEffect() && nextMoudle is IEasyBaseController)
		{
			IEasyBaseController nextBc = (IEasyBaseController)nextMoudle;
			currUIController.GetView().coroutine = currUIController.GetView().StartCoroutine(HideLater(nextBc, currUIController));
		}
		else
		{
			currUIController.DoHide(false);
		}
		return nextMoudle;
	}

	/// <summary>
	/// TurnOut's returned behaviour is kept while waiting for at most 25 fixed-update steps for the
	/// new view to finish loading. The old module is then hidden only if it has not become current
	/// again, and the behaviour is destroyed.
	/// </summary>
	private IEnumerator HideLater(IEasyBaseController nextBc, BaseController bc)
	{
		MonoBehaviour mb = bc.TurnOut();
		if (mb != null)
		{
			int maxWait = 25;
			while (!nextBc.CheckLoadViewFinish() && maxWait > 0)
			{
				maxWait--;
				yield return new WaitForFixedUpdate();
			}
		}
		if (getCurrUIController() != bc)
		{
			bc.DoHide(false);
		}
		if (mb != null)
		{
			UnityEngine.Object.Destroy(mb);
		}
		yield return null;
	}

	public BaseController NextMoudleImmediately(BaseController nextMoudle)
	{
		BaseController currUIController = getCurrUIController();
		UIList.Add(nextMoudle);
		nextMoudle.DoInit();
		currUIController.DoHide(false);
		return nextMoudle;
	}

	public BaseController NextMoudleForNewMoudleByMask(BaseController nextMoudle)
	{
		ShowSwithSmallLoading(nextMoudle);
		instance.StartCoroutine(NextMoudleInit(nextMoudle));
		return nextMoudle;
	}

	/// <summary>
	/// The previous module is captured before the push, because afterwards getCurrUIController
	/// returns the new one. The end-of-frame waits let the small loading indicator render before
	/// DoInit, and let DoInit settle before the old module is hidden.
	/// </summary>
	private IEnumerator NextMoudleInit(BaseController nextMoudle)
	{
		BaseController bc = getCurrUIController();
		UIList.Add(nextMoudle);
		yield return new WaitForEndOfFrame();
		nextMoudle.DoInit();
		yield return new WaitForEndOfFrame();
		if (nextMoudle is IEasyBaseController)
		{
			IEasyBaseController next = (IEasyBaseController)nextMoudle;
			BaseView bv = bc.GetView();
			// HideLater needs a running coroutine host, so an inactive or missing view falls back
			// to an immediate hide.
			if (bv != null && bv.isActiveAndEnabled)
			{
				bv.coroutine = bv.StartCoroutine(HideLater(next, bc));
			}
			else
			{
				bc.DoHide(false);
			}
		}
		else
		{
			bc.DoHide(false);
		}
	}

	private void ShowSwithSmallLoading(BaseController nextMoudle)
	{
		// The small loading indicator appears only for modules that can report load completion and
		// whose class lacks the NoLoadingShow attribute.
		if (nextMoudle is IEasyBaseController)
		{
			NoLoadingShow noLoadingShow = (NoLoadingShow)Attribute.GetCustomAttribute(nextMoudle.GetType(), typeof(NoLoadingShow));
			if (noLoadingShow == null)
			{
				UILoading.Show(1);
			}
		}
	}

	public BaseController NextMoudleForNewWin(BaseController nextMoudle)
	{
		ShowSwithSmallLoading(nextMoudle);
		instance.StartCoroutine(NextMoudleWinInit(nextMoudle));
		return nextMoudle;
	}

	/// <summary>
	/// The current module is hidden with true, which ShowBeforeWin also passes when it re-shows
	/// modules under a window; the window is then stacked on top and initialised.
	/// </summary>
	private IEnumerator NextMoudleWinInit(BaseController nextMoudle)
	{
		yield return new WaitForEndOfFrame();
		BaseController bc = getCurrUIController();
		bc.DoHide(true);
		yield return new WaitForEndOfFrame();
		nextMoudle.type = MoudleType.window;
		UIList.Add(nextMoudle);
		nextMoudle.DoInit();
	}

	public void ToNextMudelRemoveBefore(BaseController nextMoudle)
	{
		BaseController currUIController = getCurrUIController();
		if (currUIController.GetView() != null && currUIController.GetView().gameObject != null)
		{
			UnityEngine.Object.Destroy(currUIController.GetView().gameObject);
		}
		// Once the current entry is removed, NextMoudle treats the previous entry as current when
		// choosing its path.
		UIList.Remove(currUIController);
		NextMoudle(nextMoudle);
	}

	/// <summary>
	/// For each listed type, only the topmost matching entry is destroyed, because the inner loop
	/// breaks after one. Every remaining entry of nextType then has its view reactivated and
	/// re-initialised.
	/// </summary>
	public void ToNextModleAndRemoeModleByCnt(List<Type> typeList, Type nextType)
	{
		for (int i = 0; i < typeList.Count; i++)
		{
			for (int num = UIList.Count - 1; num >= 0; num--)
			{
				if (UIList[num] != null && UIList[num].GetType() == typeList[i])
				{
					UIList[num].DoDestory();
					UIList.Remove(UIList[num]);
					break;
				}
			}
		}
		for (int num2 = UIList.Count - 1; num2 >= 0; num2--)
		{
			if (UIList[num2] != null && UIList[num2].GetType() == nextType)
			{
				UIList[num2].GetView().gameObject.SetActive(true);
				UIList[num2].GetView().InitView();
			}
		}
	}

	public BaseController NextModuleLoading(BaseController nextMoudle)
	{
		if (nextMoudle != null)
		{
			UIList.Add(nextMoudle);
		}
		// The mask component runs the current module's deferred init on a later frame and then
		// fades the transition mask.
		base.gameObject.AddComponent<UIMaskFlowScirpt>().InitView(getCurrUIController());
		string text = Application.loadedLevelName;
		if (text != "Main" && text != "BeginScence")
		{
			// Passing true skips destroying views and only unloads bundles and unused assets.
			ClearAsset(true);
		}
		return nextMoudle;
	}

	public BaseController NextMoudle(BaseController nextMoudle)
	{
		if (nextMoudle == null)
		{
			UnityEngine.Debug.LogError("传入的场景为空");
			return null;
		}
		ShowSwithSmallLoading(nextMoudle);
		// A normal module opened over a window first hides every entry from the current one down
		// to the bottom. Example: stack [null, Home, Shop(window)] opening Bag(normal) hides Shop
		// and Home, then pushes Bag by mask. A window opened over a normal module uses the window
		// path instead.
		if (nextMoudle.type == MoudleType.normal)
		{
			if (getCurrUIController().type == MoudleType.window)
			{
				HideBeforeAll(getCurrUIController());
			}
			if (UIMainGameView.Instance != null)
			{
				UIMainGameView.Instance.NextSayHello = true;
			}
			return NextMoudleForNewMoudleByMask(nextMoudle);
		}
		if (nextMoudle.type == MoudleType.window)
		{
			if (getCurrUIController().type == MoudleType.normal)
			{
				return NextMoudleForNewWin(nextMoudle);
			}
			return NextMoudleForNewMoudleByMask(nextMoudle);
		}
		return null;
	}

	/// <summary>
	/// Finds the first entry of the given type and hides it and every entry below it. If none
	/// matches, FindIndex gives -1 and nothing is hidden.
	/// </summary>
	public void HideBeforeAll(Type bc)
	{
		int num = UIList.FindIndex((BaseController tbc) => tbc != null && tbc.GetType() == bc);
		for (int num2 = num; num2 >= 0; num2--)
		{
			if (UIList[num2] != null)
			{
				UIList[num2].DoHide(false);
			}
		}
	}

	public void HideBeforeAll(BaseController bc)
	{
		int num = UIList.FindIndex((BaseController tbc) => tbc != null && tbc.Equals(bc));
		for (int num2 = num; num2 >= 0; num2--)
		{
			if (UIList[num2] != null)
			{
				UIList[num2].DoHide(false);
			}
		}
	}

	/// <summary>
	/// Needs at least one element: every module is pushed, but only the last one is initialised, so
	/// the earlier ones wait to be initialised when returned to.
	/// </summary>
	public void NextMoudles(List<BaseController> nextMoudles)
	{
		getCurrUIController().DoHide(false);
		for (int i = 0; i < nextMoudles.Count; i++)
		{
			UIList.Add(nextMoudles[i]);
		}
		nextMoudles[nextMoudles.Count - 1].DoInit();
	}

	public void NextWinMoudles(List<BaseController> nextMoudles)
	{
		for (int i = 0; i < nextMoudles.Count; i++)
		{
			UIList.Add(nextMoudles[i]);
		}
		nextMoudles[nextMoudles.Count - 1].DoInit();
	}

	public void GoMoudle(BaseController goMoudle)
	{
		// Destroys every entry above index 0 before navigating, so index 0 is kept as the base.
		for (int num = UIList.Count - 1; num > 0; num--)
		{
			UIList[num].DoDestory();
			UIList.RemoveAt(num);
		}
		NextMoudle(goMoudle);
	}

	public BaseController ToMoudle(string controllerName, BaseModel model)
	{
		// Searches from the top for a name match and destroys everything above it. For a window
		// target, ShowBeforeWin re-shows the modules under it. If nothing matches, the stack is
		// left unchanged and null is returned.
		for (int num = UIList.Count - 1; num > 0; num--)
		{
			BaseController baseController = UIList[num];
			if (baseController.name == controllerName)
			{
				for (int num2 = UIList.Count - 1; num2 > num; num2--)
				{
					UIList[num2].DoDestory();
					UIList.Remove(UIList[num2]);
				}
				baseController.DoinitBack(model);
				if (baseController.type == MoudleType.window)
				{
					ShowBeforeWin(baseController);
				}
				return baseController;
			}
		}
		return null;
	}

	public BaseController ToMoudle(BaseController baseCon, BaseModel model)
	{
		for (int num = UIList.Count - 1; num > 0; num--)
		{
			BaseController baseController = UIList[num];
			// Matches on the given controller's type name and passes that controller to DoShow as
			// the source.
			if (baseController.name == baseCon.GetType().Name)
			{
				for (int num2 = UIList.Count - 1; num2 > num; num2--)
				{
					UIList[num2].DoDestory();
					UIList.Remove(UIList[num2]);
				}
				baseController.DoShow(baseCon, model);
				return baseController;
			}
		}
		return null;
	}

	public BaseController ToMoudleNoShow(BaseController baseCon, BaseModel model)
	{
		for (int num = UIList.Count - 1; num > 0; num--)
		{
			BaseController baseController = UIList[num];
			if (baseController.name == baseCon.GetType().Name)
			{
				for (int num2 = UIList.Count - 1; num2 > num; num2--)
				{
					// Entries above the match are removed without DoDestory, so their views are
					// not torn down here.
					UIList.Remove(UIList[num2]);
				}
				return baseController;
			}
		}
		return null;
	}

	public void ToMoudle(BaseController targetMoudle, int index)
	{
		// Truncates the stack to index + 1 entries without destroying the removed ones.
		for (int num = UIList.Count - 1; num > index; num--)
		{
			UIList.Remove(UIList[num]);
		}
		targetMoudle.DoinitBack(null);
	}

	public void BackMoudle(BaseController subMoudle, object obj)
	{
		// ShowBeforeWin must run before the removal, because it finds subMoudle's position in
		// UIList to know which modules lie beneath it.
		ShowBeforeWin(subMoudle);
		subMoudle.DoDestory();
		UIList.Remove(subMoudle);
		getCurrUIController().DoShow(subMoudle, obj);
	}

	public void BackModuleFromWin(BaseController subMoudle)
	{
		ShowBeforeWin(subMoudle);
		subMoudle.DoDestory();
		UIList.Remove(subMoudle);
	}

	public void ShowBeforeWin(BaseController bc)
	{
		int num = UIList.FindIndex((BaseController tbc) => tbc != null && tbc.Equals(bc));
		num--;
		// Walks down from the entry below bc, re-showing window entries until the first normal
		// module, which is shown last. The walk also stops at a null entry or the bottom; if bc is
		// absent the start index is -2 and nothing runs.
		for (int num2 = num; num2 >= 0 && UIList[num2] != null; num2--)
		{
			if (UIList[num2].type != MoudleType.normal)
			{
				UIList[num2].DoHide(true);
				continue;
			}
			UIList[num2].DoHide(true);
			break;
		}
	}

	public void BackViewWithLoading(BaseController controller)
	{
		// Pops and destroys entries until one of the controller's type is found and shown. If none
		// is found above index 0, a loading controller is pushed whose start callback pushes the
		// controller through NextModuleLoading.
		for (int num = UIList.Count - 1; num > 0; num--)
		{
			if (UIList[num].GetType() == controller.GetType())
			{
				UIList[num].DoShow(null, null);
				Log.b("Find last view ");
				return;
			}
			UIList[num].DoDestory();
			UIList.RemoveAt(num);
		}
		LandLoadingController landLoadingController = new LandLoadingController();
		landLoadingController.onComplete = null;
		landLoadingController.startLoading = delegate
		{
			NextModuleLoading(controller);
		};
		NextMoudle(landLoadingController);
		Log.b("Renew view ");
	}

	private IEnumerator LogoutRet()
	{
		LogoutReturn(false);
		yield return null;
	}

	public void LogoutReturn(bool ret)
	{
		try
		{
			BackMainMenuAfter();
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError(ex);
		}
	}

	public void BackMainQuick()
	{
		QuickSDK.getInstance().logout();
	}

	public void QuickBackMainOK()
	{
		// Before entering the game the menu can be left at once; otherwise a logout request is
		// sent first and LogoutReturn runs when it completes.
		if (NotAlreadyEnterGame())
		{
			LogoutReturn(false);
			return;
		}
		ReqLogin reqLogin = new ReqLogin();
		IgnoreStateContext context = new IgnoreStateContext(this, LogoutRet());
		reqLogin.SetContext(context);
		reqLogin.Logout(LogoutReturn);
	}

	public void BackMainMenu()
	{
		if (Global.loginStrategy is LJ_LoginStrategy)
		{
			BackMainQuick();
		}
		else
		{
			BackMainMenuAfter();
		}
	}

	public void BackMainMenuAfter()
	{
		// The time scale is reset first so a paused game does not carry into the menu scene.
		Time.timeScale = 1f;
		if (NewbieGuideView.Instance != null)
		{
			NewbieGuideView.current = null;
			NewbieGuideView.Instance.Close();
		}
		Global.ignoreOp = true;
		ChatHelper.instance.Logout();
		UserInstance.Reset();
		instance.StopAllCoroutineAndNotice();
		if (ServerObjectView.instance != null)
		{
			UnityEngine.Object.Destroy(ServerObjectView.instance.gameObject);
		}
		ServerListenerView.ConnectionServerErrorCount = 0;
		// Destroys entries down to index 2, keeping the bottom two entries across the reload into
		// BeginGame.
		for (int num = UIList.Count - 1; num > 1; num--)
		{
			UIList[num].DoDestoryImmediately();
			UIList.RemoveAt(num);
		}
		string text = Application.loadedLevelName;
		Log.b("nowScenceName " + text);
		ABHleper.LoadLevel("BeginGame");
		Log.b("Load level end");
	}

	public void BackUIMainGameView()
	{
		getCurrUIController().DoBackHome();
	}

	public static bool NotAlreadyEnterGame()
	{
		BaseController baseController = instance.getCurrUIController();
		// Counts as not yet in game when the stack is empty or the current view is the
		// loading-button or server-select view.
		return baseController == null || baseController.GetView() is LoadingButtonView || baseController.GetView() is SelectServiceView;
	}

	public void ClearAsset(bool isBack = false)
	{
		if (!isBack)
		{
			// Starts at Count - 2, so every view except the current module's is destroyed.
			for (int num = UIList.Count - 2; num >= 0; num--)
			{
				BaseController baseController = UIList[num];
				if (baseController != null && baseController.GetView() != null && baseController.GetView().gameObject != null)
				{
					UnityEngine.Object.Destroy(baseController.GetView().gameObject);
				}
			}
		}
		ABHleper.Clear();
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	public BaseController getCurrUIController()
	{
		if (UIList == null)
		{
			Log.b("UILIST is null");
			return null;
		}
		if (UIList.Count < 1)
		{
			return null;
		}
		return UIList[UIList.Count - 1];
	}

	public BaseController GetPrevCont()
	{
		if (UIList.Count >= 2)
		{
			return UIList[UIList.Count - 2];
		}
		return null;
	}

	public GameObject ShowPanel(string name)
	{
		return ShowPanel(name, base.gameObject);
	}

	public GameObject CachePanel(string name)
	{
		// Unlike ShowPanel, this returns the prefab itself and stores it in the battle UI cache so
		// later lookups skip loading.
		string key = "UIPrefab/" + name;
		GameObject value;
		ResInstance.instance.cacheResBattleUI.TryGetValue(key, out value);
		if (value == null)
		{
			value = Load("UIPrefab/" + name);
			Log.i("load 加载 CachePanel" + key);
		}
		if (value == null)
		{
			Log.i("加载对象不存在:" + name);
		}
		else
		{
			ResInstance.instance.cacheResBattleUI[key] = value;
		}
		return value;
	}

	public GameObject ShowPanel(string name, GameObject gameObject)
	{
		string key = "UIPrefab/" + name;
		GameObject value;
		ResInstance.instance.cacheResBattleUI.TryGetValue(key, out value);
		if (value == null)
		{
			value = Load("UIPrefab/" + name);
			Log.i("load 加载" + key);
		}
		if (value == null)
		{
			Log.i("加载对象不存在:" + name);
		}
		else
		{
			// A new child is created under the given parent each call; the cached prefab is not
			// stored back here.
			GameObject result = NGUITools.AddChild(gameObject, value);
			return result;
		}
		return null;
	}

	public GameObject ShowPanel(string name, string code)
	{
		// Code 001 loads from the light module folder at full size; any other code loads from
		// Prefab/ and halves the new child's scale.
		if (code == "001")
		{
			GameObject prefab = Load("PrefabLight/Moudle/" + name);
			GameObject result = NGUITools.AddChild(base.gameObject, prefab);
			return result;
		}
		GameObject prefab2 = Load("Prefab/" + name);
		GameObject gameObject = NGUITools.AddChild(base.gameObject, prefab2);
		gameObject.transform.localScale *= 0.5f;
		return gameObject;
	}

	public GameObject Load(string path)
	{
		// The asset bundle helper is tried first, and Resources is used only when it yields no
		// GameObject.
		GameObject gameObject = ABHleper.ResLoad(path) as GameObject;
		if (gameObject == null)
		{
			return Resources.Load(path) as GameObject;
		}
		return gameObject;
	}

	public static UIManager instance
	{
		get
		{
			// The lookup by object name repeats on every access until an object named UIManager
			// exists, and null is returned meanwhile.
			if (_instance == null)
			{
				GameObject gameObject = GameObject.Find("UIManager");
				if (gameObject == null)
				{
					UnityEngine.Debug.Log(" UIManager  can't  find  return  null  ");
				}
				else
				{
					_instance = gameObject.GetComponent<UIManager>();
				}
			}
			return _instance;
		}
	}

	public static GameObject getGameObject()
	{
		if (instance == null)
		{
			return null;
		}
		return instance.gameObject;
	}

	private void OnDestroy()
	{
	}

	private static void AdaptiveUI()
	{
		int designWidth = 960;
		int designHeight = 540;
		UIRoot uIRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
		if (uIRoot != null)
		{
			// Screens taller than 960x540 raise the root's manual height to keep the full design
			// width. Example: 1024x768 has ratio 0.75 > 0.5625, so the height is round(960 / 1024
			// * 768) = 720. A 1920x1080 screen matches the ratio exactly and keeps 540.
			if ((float)Screen.height / (float)Screen.width > (float)designHeight / (float)designWidth)
			{
				uIRoot.manualHeight = Mathf.RoundToInt((float)designWidth / (float)Screen.width * (float)Screen.height);
			}
			else
			{
				uIRoot.manualHeight = designHeight;
			}
		}
	}

	public void TurnDownSound()
	{
		AudioPlay.GetInstance().setSoundVolume(0.01f);
	}

	public void TurnUpSound()
	{
		UnityEngine.Debug.LogError("1111111111111111111111111111");
		AudioPlay.GetInstance().setSoundVolume(0.5f);
	}

	public void SetSoundMute()
	{
		AudioPlay.GetInstance().setSoundMute();
	}

	public bool GetPauseState()
	{
		return AudioPlay.GetInstance().getSoundPauseState();
	}

	public bool GetSoundMuteState()
	{
		return AudioPlay.GetInstance().GetSoundMuteState();
	}

	/// <summary>
	/// Runs a two-stage loading: the first loader covers progress 0 to subMid and, through
	/// asyncLoadingStart, runs CrossScenceLoadingEnumerator, which pushes a second loader for
	/// subMid to 1 before the scene loads.
	/// </summary>
	public void CrossScenceLoading(Action<LandLoadingController> action, string scenceName, float subMid)
	{
		LandLoadingController landLoadingController = new LandLoadingController();
		landLoadingController.asyncLoading = true;
		landLoadingController.asyncLoadingStart = CrossScenceLoadingEnumerator(action, scenceName, subMid, 1f);
		landLoadingController.subStart = 0f;
		landLoadingController.subEnd = subMid;
		NowTime("Start1");
		Log.b(Time.fixedTime);
		UnityEngine.Debug.Log("lbv type is " + landLoadingController.type);
		instance.NextMoudle(landLoadingController);
	}

	public IEnumerator CrossScenceLoadingEnumerator(Action<LandLoadingController> action, string scenceName, float subStart, float subEnd)
	{
		yield return new WaitForEndOfFrame();
		LandLoadingController lbv = new LandLoadingController();
		// autoFinish is false so the second loader stays up after the scene load; the caller's
		// action configures it before it is pushed.
		lbv.autoFinish = false;
		action(lbv);
		NowTime("UIMainGameView.DollHouseLoad ");
		instance.TurnNextMoudleWithLoading(lbv, null, subStart, subEnd);
		ABHleper.LoadLevel(scenceName);
		Resources.UnloadUnusedAssets();
		NowTime("UIMainGameView.DollHouseLoadOver ");
	}

	public static void LoadLevel(string scenceName)
	{
		instance.StartCoroutine(LoadLevelLater(scenceName));
	}

	private static IEnumerator LoadLevelLater(string scenceName)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Application.LoadLevel("Main");
	}

	public void LoadAudioSoundEffect(string audioname, bool loop = true)
	{
		Singleton.GetInstance().PlayBGM(audioname, loop);
	}

	public void LoadAudioEffectOnce(string audioname)
	{
		AudioPlay.GetInstance().LoadEffectOnceWithAudioName(audioname, false, 0f);
	}

	public static Vector3 ShowGeneralPopupTips(GameObject pressingObject, GameObject tipsObject)
	{
		// The pressed object's position is converted into this UIManager's local space, and the
		// tip is placed there.
		Vector3 v = instance.transform.InverseTransformPoint(pressingObject.transform.position);
		Log.b("v3:" + v);
		Vector3 vector = v;
		Log.b(pressingObject.name + " : w=" + vector.x + ",h=" + vector.y);
		tipsObject.transform.localPosition = vector;
		Log.b(tipsObject.name + ":  x= " + vector.x + ",y=" + vector.y);
		Transform transform = tipsObject.transform.FindChild("base");
		if (transform != null)
		{
			UIWidget component = transform.GetComponent<UIWidget>();
			Log.b("uiwidget=" + component);
			if (component != null)
			{
				int num = component.height + 20;
				int num2 = component.width + 20;
				// The base child is offset to open toward the screen centre, padded by 20.
				// Example: a 200x100 base gives 120x220; below centre (y < 0) y is 135, otherwise
				// -15; left of centre x is 110, otherwise -110.
				int y = (!(vector.y < 0f)) ? (-15) : (num + 15);
				int x = ((!(vector.x < 0f)) ? (-num2 / 2) : (num2 / 2));
				transform.localPosition = new Vector3(x, y, transform.localPosition.z);
			}
		}
		if (transform != null)
		{
			UnityEngine.Debug.LogError(transform.name + ":  x= " + transform.localPosition.x + ",y=" + transform.localPosition.y);
		}
		return vector;
	}

	public IEnumerator MakeHearBeat()
	{
		while (true)
		{
			// Every 100 seconds a heartbeat is sent, but only while the user is logged in and the
			// server view exists with its isExit flag set.
			yield return new WaitForSeconds(100f);
			if (UserInstance.isLogin && ServerObjectView.instance != null && ServerObjectView.isExit)
			{
				ReqLogin reqLogin = new ReqLogin();
				reqLogin.SetContext(EmptyContext.GetDefault());
				reqLogin.HeartBeat(null);
			}
		}
	}

	public void PayCallBack(string msg)
	{
	}

	public void PayVerificateForIos(string msg)
	{
		UnityEngine.Debug.LogError(" 支付验证 " + msg);
		// The message is logged both raw and as Base64 of its bytes in the system default
		// encoding.
		byte[] bytes = Encoding.Default.GetBytes(msg);
		string text = Convert.ToBase64String(bytes);
		UnityEngine.Debug.LogError(" 支付验证 " + text);
		GlobalManager._instance.msgToastController.Show("支付验证:" + msg);
	}

	public void IOSIAPCaLLback(string msg)
	{
		UnityEngine.Debug.LogError(" 支付回调 " + msg);
		GlobalManager._instance.msgToastController.Show("支付回调:" + msg);
	}
}
