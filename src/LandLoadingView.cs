/*
 * Runs the loading screen for its controller. InitView copies callbacks and flags from the
 * controller, instantiates either the version panel or the regular loading panel, and registers
 * the view and panel with LoadingManager. It then starts either the synchronous or the
 * asynchronous path. On the synchronous path the startLoading callback does the work, and
 * LoadFileFinish fires onComplete one frame later. On the asynchronous path the controller's
 * coroutine runs, and LoadingAsyncFinish queues the next module, fires onComplete and, with
 * autoFinish, closes the screen.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System;

[AppearEffect(AppearType.NONE)]
public class LandLoadingView : EasyBaseView<LandLoadingController>
{
    public LoadingPanel loadingPanel;
    public Action<LandLoadingView> startLoading;

    public bool autoFinish;
    private float loadingBarValue = 1;
    /// <summary>
    /// Setting this also moves the panel's bar, so loadingPanel must exist first.
    /// </summary>
    public float LoadingBarValue
    {
        get
        {
            return loadingBarValue;
        }
        set
        {
            loadingPanel.BarValue = value;
            loadingBarValue = value;
        }
    }

    public Action onComplete;

    public bool isAutoMoving = false;
    
    public override void InitView()
    {
        UIManager.NowTime("LandLoadingView.InitView ");
        onComplete = GetController().onComplete;
        startLoading = GetController().startLoading;
        autoFinish = GetController().autoFinish;
        GetController().view = this;
		string assestPath = GetController().isVersion?"Prefab_LoadingVersion":"Prefab_LoadingPanel";
        GameObject loadGo = UIManager.instance.Load("UIPrefab/Loading/"+assestPath);
        UIManager.NowTime("LandLoadingView.InitView.loadGo ");
        GameObject panelGo = NGUITools.AddChild(this.gameObject, loadGo);
        
        loadingPanel = panelGo.GetComponent<LoadingPanel>();
        Vector3 v = panelGo.transform.localPosition;
        v.z = -2000;
        panelGo.transform.localPosition = v;
        panelGo.SetActive(false);
        // Writes the backing field only, so the panel's bar is not moved here.
        loadingBarValue = GetController().subStart;
        Log.i(loadingBarValue);
        panelGo.SetActive(true);
        if (loadingPanel != null)
        {
            LoadingManager.instance.SetLoadingBg(loadingPanel.loadingBg);
        }
        LoadingManager.instance.SetLoadingView(this, loadingPanel);
        UIManager.NowTime("LandLoadingView.InitView.loadGo2 ");
        if (!GetController().asyncLoading)
        {
            StartLoading();
        UIManager.NowTime("LandLoadingView.InitView.StartLoading ");
        }
        else
        {
            StartLoadingAsync();
        UIManager.NowTime("LandLoadingView.InitView.StartLoadingAsync ");
        }
        UIManager.NowTime("LandLoadingView.InitView end");
	}
	
	
    public void StartAutoMove(IEnumerator ie)
    {
        // Only the first call on a view starts its coroutine; later calls are ignored.
        if (!isAutoMoving)
        {
            StartCoroutine(ie);
            isAutoMoving = true;
        }
    }
	
	public void LoadFileFinish(){
        StartCoroutine(FinishLoadFile());
	}
	
	
    private IEnumerator FinishLoadFile()
    {
        // Waiting for the end of the frame lets the current frame finish before onComplete runs.
        yield return new WaitForEndOfFrame();
        
		if(onComplete!=null){
            onComplete();
		}
	}
	
	public virtual void StartLoading(){
        LoadingManager.instance.StartLoading();
		
		if(startLoading!=null){
			startLoading(this);
		}

        if (GetController().nextModule != null)
        {
            UIManager.instance.NextModuleLoading(GetController().nextModule);
        }
	}
    public virtual void StartLoadingAsync()
    {
        LoadingManager.instance.StartLoading();
        
        StartCoroutine(GetController().asyncLoadingStart);
    }

    public void LoadingAsyncFinish()
    {
        Log.i("netxModule"+GetController().nextModule);
        if (GetController().nextModule != null)
        {
            UIManager.instance.NextModuleLoading(GetController().nextModule);
        }
        if (onComplete != null)
        {
            Log.i("onComplete"+onComplete.Method.Name);
            onComplete();
        }
        // Without autoFinish the screen stays up, and closing it is left to other code.
        if (autoFinish)
        {
            StartCoroutine(LoadingManager.instance.FinishLoading(this));
        }
    }

    /// <summary>
    /// Loads each doll-house model named by a list entry into the shared _dollHouse cache, keyed by
    /// modelId as a string. Entries with no matching HouseItem are skipped, and a repeated modelId
    /// overwrites the earlier object. OnLoadDollHouseOver is invoked without a null check, so it
    /// has to be assigned before this is called.
    /// </summary>
    public void GetDollHouseItems(List<DollHouseItem> list)
    {
        if (ResInstance.instance._dollHouse == null)
        {
            ResInstance.instance._dollHouse = new ResDict();
        }
        foreach (DollHouseItem d in list)
        {
            var it = d;
            string path = "DollHouse/";
            HouseItem hitem = XmlSysConfig.houseItem.Find(a => a.id == it.itemId);
            if (hitem == null)
                continue;
            path += hitem.modelId;
            GameObject dollHouseObj = UIManager.instance.Load(path);
            ResInstance.instance._dollHouse[hitem.modelId.ToString()] = dollHouseObj;
        }
        OnLoadDollHouseOver();
    }

    public Action OnLoadDollHouseOver;
}
