/*
 * Abstract base for UI module controllers. It names itself after its runtime type, owns a
 * BaseModel store, and drives the view that subclasses return from GetView through show, hide and
 * destroy. DoShow reactivates an existing view and plays a turn-in tween, or calls DoInit when
 * there is no view; OnShow runs afterwards in both cases. DoDestory either tweens the view out and
 * destroys it when the tween finishes, or destroys it at once. The tween component from the last
 * turn-in or turn-out is kept in oldMb and removed before the next one starts.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Reflection;
using System.Collections.Generic;

public abstract class BaseController
{
	public string name;
    public bool HideTop;
    public Boolable forceNoStaticTop;//强制隐藏顶部菜单
	public bool loadViewFinish;
    public MoudleType type;

	/// <summary>
	/// 当前模式是否完成初始化
	/// </summary>
	public Action DoinitFinish;
	/// <summary>
	/// Sets name from the runtime type, so each subclass is named after its own class, e.g.
	/// TranscriptSeasonController.
	/// </summary>
	public BaseController()
	{
		name = GetType().Name;
	}

    public BaseController(MoudleType type)
    {
        name = GetType().Name;
        this.type = type;
    }

    /// <summary>
    /// Each controller instance gets its own BaseModel, created along with the controller.
    /// </summary>
    public BaseModel model = new BaseModel();

	/// <summary>
	/// The callback runs straight after DoInit returns, so it sees only the work DoInit does
	/// synchronously; it is also kept in DoinitFinish.
	/// </summary>
	public virtual void BeforDoinit(Action DoinitFinish)
	{
        this.DoinitFinish = DoinitFinish;
        DoInit ();

        if (DoinitFinish != null) {
            DoinitFinish();
        }
	}

	public virtual void DoInit()
	{
	}

    /// <summary>
    /// The model argument is not read here; the call only reruns DoInit.
    /// </summary>
    public virtual void DoinitBack(BaseModel model)
    {
        DoInit();
    }

    public abstract BaseView GetView();

	/// <summary>
	/// isWin is the wanted active state: true shows, false hides. SetActive runs only when the
	/// state differs. With no view and isWin true, DoInit builds one. OnHide runs in every case,
	/// including when showing.
	/// </summary>
	public virtual void DoHide(bool isWin)
	{
		BaseView v = GetView ();
        if (v != null && v.gameObject.activeSelf != isWin)
        {
            v.gameObject.SetActive(isWin);
		}
        if (v == null && isWin)
        {
            DoInit();
        }

        OnHide();
	}

    /// <summary>
    /// Tween component from the latest turn-in or turn-out. It is passed by ref so AppearEffect can
    /// store the new component here, and it is destroyed before the next one starts.
    /// </summary>
    private MonoBehaviour oldMb;

    public virtual void OnHide()
    {

    }

    public virtual void OnShow()
    {
    }

    /// <summary>
    /// Skipped when the controller class has the NoLoadingShow attribute. The coroutine runs on
    /// UIManager.instance because BaseController is not a MonoBehaviour.
    /// </summary>
    public void AfterShow()
    {
        NoLoadingShow noLoadingShow = Attribute.GetCustomAttribute(GetType(), typeof(NoLoadingShow)) as NoLoadingShow;
        if(noLoadingShow == null)
        {
            UIManager.instance.StartCoroutine(CloseLoadingPanel());
        }
    }

    System.Collections.IEnumerator CloseLoadingPanel()
    {
        // Waits until the current frame has rendered before closing the loading panel.
        yield return new WaitForEndOfFrame();

        UILoading.Close(1);
        yield return null;
    }

    /// <summary>
    /// subMoudle and obj are not read in this base version. NoBackAppearEffect on the view's type
    /// selects the near-instant TurnInFast instead of TurnIn.
    /// </summary>
    public virtual void DoShow(BaseController subMoudle, object obj)
	{
        Log.i ("do show ");
        if (GetView () != null) {
            Log.i ("view not null");
            GetView ().gameObject.SetActive (true);
            GetView().InitBack();
            var appearEffect = Attribute.GetCustomAttribute(GetView().GetType(), typeof(NoBackAppearEffect)) as NoBackAppearEffect;
            if (appearEffect !=null)
            {
                TurnInFast();
            }
            else
            {
                TurnIn();
            }
        } else {
            Log.b("view null init "+GetType());
            DoInit ();
        }

        Log.b("view DoInit OnShow "+this.GetType()+" v: "+GetView()+" e:"+GetView().isActiveAndEnabled);
        OnShow();
        Log.b("view DoInit OnShow "+this.GetType()+"end  v: "+GetView()+" e:"+GetView().gameObject.activeSelf);
    }

	/// <summary>
	/// Destroys the view without a turn-out tween; Unity carries out Object.Destroy at the end of
	/// the frame.
	/// </summary>
	public void DoDestoryImmediately()
	{
		BaseView v = GetView ();
		if (v != null)
		{
			GameObject.Destroy (v.gameObject);
		} else {
			Debug .Log( "DoDestory "+GetType()+": view  is null "); 

		}
	}

	/// <summary>
	/// An active view plays its turn-out and is destroyed when it finishes. An inactive view cannot
	/// show a tween, so it is destroyed directly.
	/// </summary>
	public virtual void DoDestory()
	{
        BaseView v = GetView ();
		if (v != null) {
			if(v.isActiveAndEnabled)
			{
                TurnOutAndDestroy();
            }
            else
            {
				GameObject.Destroy (v.gameObject);
			}
		} else {
			Log.i("DoDestory : view  is null ");
		}
	}

	public virtual void DoMoveBack(object obj){
        UIManager.instance.BackMoudle (this,obj);
	}


    	///直接以Mainback为根目录会多次引用相同的资源
    ///导致界面上资源互换问题
    ///为了以Mainback的界面为根并且不能多次引用相同的资源
    ///像以mainback非法注销的方式加载Main场景
    public virtual void DoBackHome()
    {
        string currLevelName = Application.loadedLevelName;
        // Any level name other than Main, null and empty included, takes the first branch. There
        // MainGameController is queued and the Main scene loads. Inside Main, the code goes back
        // to it behind a loading screen.
        if (currLevelName != "Main" || currLevelName == null || currLevelName == string.Empty)
        {
            UIManager.instance.TurnNextMoudle(new MainGameController(), null);
            ABHleper.LoadLevel("Main");
        }
        else
        {
            UIManager.instance.BackViewWithLoading(new MainGameController());
        }
    }

    /// <summary>
    /// DestroyImmediate removes the old tween component at once, so it is gone before the new one
    /// is created on the same view.
    /// </summary>
    void DestoryOldTurnInAndOut()
    {
        if (oldMb != null)
        {
            GameObject.DestroyImmediate(oldMb);
        }
    }

	/// <summary>
	/// Returns null when the cache strategy turns effects off or no view exists. Otherwise it
	/// returns the tween that AppearEffect creates.
	/// </summary>
	public MonoBehaviour TurnIn()
	{
        if (!Global.cacheStrategry.HasTurnInEffect())
        {
            return null;
        }
        DestoryOldTurnInAndOut();
        MonoBehaviour mb = null;
        BaseView bv = GetView();
        if (bv != null)
        {
            AppearEffect ap = AppearEffect.Find(bv);
            return ap.TurnIn(bv, ref oldMb, true);
        }
        return mb;
    }

    /// <summary>
    /// Works like TurnIn but passes false, then forces a 0.01 s duration and plays forward, so the
    /// view snaps in. Callers get null back; the tween is held only through oldMb.
    /// </summary>
    public MonoBehaviour TurnInFast()
    {
        if (!Global.cacheStrategry.HasTurnInEffect())
        {
            return null;
        }
        Log.b("Turn in Fast "+GetType());
        DestoryOldTurnInAndOut();
        MonoBehaviour mb = null;
        BaseView bv = GetView();
        if (bv != null)
        {
            AppearEffect ap = AppearEffect.Find(bv);
            var ip = ap.TurnIn(bv, ref oldMb, false);
            ip.duration = 0.01f;
            ip.PlayForward();
        }
        return mb;
    }

    /// <summary>
    /// Unlike TurnIn, this needs the view to be active and enabled.
    /// </summary>
    public MonoBehaviour TurnOut()
    {
        if (!Global.cacheStrategry.HasTurnInEffect())
        {
            return null;
        }
        DestoryOldTurnInAndOut();
        MonoBehaviour mb = null;
        BaseView bv = GetView();
        if (bv != null && bv.isActiveAndEnabled)
        {
            AppearEffect ap = AppearEffect.Find(bv);
            return ap.TurnOut(bv, ref oldMb, true);
        }
        return mb;
    }

    public MonoBehaviour TurnOutAndDestroy()
    {
        UITweener tweener = oldMb as UITweener;
        // While the current tween already has onFinished handlers, a destroy is taken to be
        // pending and the call does nothing. A second call therefore adds no extra handler.
        if ( tweener != null && tweener.onFinished!=null && tweener.onFinished.Count> 0)
        {
            return null;
        }
        DestoryOldTurnInAndOut();
        MonoBehaviour mb = null;
        BaseView bv = GetView();


        if (bv != null && bv.isActiveAndEnabled)
        {
            AppearEffect ap = AppearEffect.Find(bv);
            UITweener ip = ap.TurnOut(bv, ref oldMb, false);
            // With a tween, destruction waits for its onFinished; the lambda captures bv. With no
            // tween, the view is destroyed at once.
            if (ip != null  && bv != null)
            {
                ip.onFinished.Add(new EventDelegate(() =>
                {
                    GameObject.Destroy(bv.gameObject);
                }));
            }
            if (ip == null && bv != null)
            {
                GameObject.Destroy(bv.gameObject);
            }
        }
        return mb;
    }


}
