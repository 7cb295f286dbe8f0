/*
 * Lazily created singleton that drives the loading panel's progress bar. SetLoadingView binds a
 * view and panel and takes the [subStart, subEnd] sub-range from the view's controller. XMove and
 * EasyMove map a 0–1 fraction into that range, while AutoMove, started by StartLoading, creeps the
 * bar toward the static target "to". Finish fills the bar, stops the creep and starts HideLoading,
 * which then hides and destroys the view and runs AfterComplete. It also caches the ten background
 * textures and rotates bgIndex after each load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingManager
{

    public LandLoadingView llv;

    /// <summary>
    /// The target value is static, so it carries over between loads until the next StartStepMove or
    /// EasyMove sets it.
    /// </summary>
    public static float _to = 0;
    const int totalPage = 10;

    public static float to
    {
        get
        {
            return _to;
        }
        set
        {
            _to = value;
        }
    }

    /// <summary>
    /// SetLoadingView must run first: AutoMove reads the panel, and the view hosts the coroutine.
    /// </summary>
    public void StartLoading()
    {
        auto = AutoMove();
        llv.StartAutoMove(auto);
    }

    private LoadingPanel _loadingPanel;
    private IEnumerator auto;

    public void SetLoadingView(LandLoadingView llv, LoadingPanel lp)
    {
        this.llv = llv;

        this._loadingPanel = lp;
        _loadingPanel.BarValue = llv.GetController().subStart;

        Log.b("start:" + llv.GetController().subStart + ",end:" + llv.GetController().subEnd);

        SubLoad(llv.GetController().subStart, llv.GetController().subEnd);

        Log.b("LPLPLP:" + this._loadingPanel);
    }




    /// <summary>
    /// Each step waits 15 fixed updates, then moves the bar 1/50 of the remaining gap toward "to"
    /// and waits one more fixed update, so a step happens every 16 fixed updates. It never moves
    /// backward. Example: bar 0.5 and target 0.9 add 0.008.
    /// </summary>
    IEnumerator AutoMove()
    {
        _loadingPanel.BarValue = subStart;

        int i = 0;

        int backcount = 0;


        while (true)
        {

            i++;


            while (backcount < 15)
            {
                backcount++;
                yield return new WaitForFixedUpdate();
            }
            backcount = 0;


            float barValue = _loadingPanel.BarValue;
            float less = to - barValue;

            float add = 0;
            if (less > 0)
            {
                add = less / 50;

                _loadingPanel.SetValue(add + barValue);

            }


            yield return new WaitForFixedUpdate();
        }
    }




    public void StopMove()
    {
        if (llv != null && auto != null)
            llv.StopCoroutine(auto);
    }

    float perAdd;
    float subStart;
    /// <summary>
    /// The target is updated even without a panel. A raised target first snaps the bar to the old
    /// target, then perAdd is sized so totalCount StepMove calls reach it. Example: bar 0.2, target
    /// 0.6 and 4 steps give 0.1 per step.
    /// </summary>
    public void StartStepMove(float to, int totalCount)//stepcount 到1是多少次
    {
        Log.b(_loadingPanel);

        var oldTo = LoadingManager.to;
        LoadingManager.to = to;


        if (_loadingPanel == null)
            return;

        Log.b("oldTO:" + oldTo + " newto:" + to + " total:" + totalCount);


        if (oldTo < to)
        {
            _loadingPanel.SetValue(oldTo);
        }

        float barValue = _loadingPanel.BarValue;
        float less = to - barValue;

        perAdd = less / totalCount;
    }

    public void StepMove()
    {
        if (_loadingPanel == null)
            return;
        var barValue = _loadingPanel.BarValue;
        _loadingPanel.SetValue(perAdd + barValue);

    }

    public void EasyMove()
    {
        EasyMove(0.98f);

    }

    float subEnd = 1;
    public void SubLoad(float start, float end)
    {
        _loadingPanel.BarValue = start;
        subStart = start;
        subEnd = end;


    }

    /// <summary>
    /// Only values above 1 are clamped. Example: range 0.4–0.8 with to 0.25 sets 0.5.
    /// </summary>
    public void XMove(float to)
    {
        if (to > 1)
        {
            to = 1;
        }

        float tv = to * (subEnd - subStart) + subStart;

        _loadingPanel.SetValue(tv);
    }


    public void EasyMove(float to)
    {
        // The fraction is mapped into the sub-range before it becomes the target.
        to = to * (subEnd - subStart) + subStart;

        var oldTo = LoadingManager.to;
        LoadingManager.to = to;


        if (_loadingPanel == null)
            return;





        // The bar catches up to the old target only when it lags behind it and the target went up;
        // then it moves 1/30 of the remaining gap. Example: range 0–1, to 0.98 and bar 0.38 give
        // 0.4.
        if (oldTo < to && oldTo > _loadingPanel.BarValue)
        {
            _loadingPanel.SetValue(oldTo);
        }
        float barValue = _loadingPanel.BarValue;

        float less = to - barValue;

        float totalTime = 30;

        float add = less / totalTime;

        _loadingPanel.SetValue(add + barValue);

    }


    public IEnumerator FinishLoading(MonoBehaviour mb)
    {
        Log.b("FinishLoading");


        // Without a panel, loading finishes immediately with no fill delay.
        if (_loadingPanel == null)
        {
            Finish(mb);
            yield break;
        }

        _loadingPanel.SetValue(1.0f);


        yield return new WaitForSeconds(0.3f);


        Finish(mb);
    }

    /// <summary>
    /// A negative index restarts at 0; otherwise the index wraps through the ten backgrounds, so 9
    /// goes to 0.
    /// </summary>
    void ChangeNextIndex()
    {
        if (bgIndex < 0)
        {
            bgIndex = 0;
        }
        bgIndex++;
        bgIndex %= totalPage;
    }

    public void Finish(MonoBehaviour mb)
    {
        Log.b("Finish");

        // Stops the creep coroutine before the bar is forced to full.
        if (llv != null)
        {
            llv.StopCoroutine(auto);
        }

        if (_loadingPanel == null)
            return;
        _loadingPanel.SetValue(1.0f);

        Debug.Log("Finisheee");
        mb.StartCoroutine(HideLoading());
        ChangeNextIndex();
    }

    /// <summary> 
    /// 等几秒之后再消失
    /// </summary>
    /// <returns></returns>
    public IEnumerator HideLoading()
    {
        yield return new WaitForSeconds(0.3f);
        // Clearing the panel turns later SetValue, StepMove and StartStepMove calls into no-ops
        // until the next SetLoadingView.
        _loadingPanel = null;
        UIManager.instance.HideBeforeAll(typeof(LandLoadingController));

        if (llv != null)
        {
            llv.gameObject.SetActive(false);
            var llc = llv.GetController();
            // The object is deactivated first; Destroy then removes the view component, and
            // AfterComplete runs last.
            GameObject.Destroy(llv);

            if (llc.AfterComplete != null)
            {
                llc.AfterComplete();
            }
        }
    }


    #region 假加载条
    public void SetValue(float f)
    {
        Log.b("SetValue:" + f);
        if (_loadingPanel == null)
            return;
        _loadingPanel.SetValue(f);
    }
    #endregion



    static LoadingManager _instance = null;
    public static LoadingManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoadingManager();
            }
            return _instance;
        }
    }


    Texture2D[] cachedLoadingBg = new Texture2D[totalPage];

    public void LoadCache()
    {
        for (int i = 0; i < totalPage; i++)
        {
            // The copy gives each callback its own index; the loop variable is shared by all the
            // lambdas.
            int j = i;
            GameTool.LoadTextture2DCachedSwitch("Login/loading" + j, (t2d) =>
            {

                cachedLoadingBg[j] = t2d;
            });



        }
    }


    public static int bgIndex = 0;

    /// <summary>
    /// A negative index disables background setting. A cached texture is used directly; otherwise
    /// the texture is loaded and stored for next time.
    /// </summary>
    public void SetLoadingBg(UITexture tex)
    {
        if (bgIndex < 0)
        {
            return;
        }

        if (cachedLoadingBg[bgIndex] != null)
        {
            Debug.Log("aaaa" + bgIndex);
            tex.mainTexture = cachedLoadingBg[bgIndex];
        }
        else
        {
            Debug.Log("bbbb" + bgIndex);
            int index = bgIndex;
            tex.mainTextureLaterIfExistsWithAction("Login/loading" + index, (t2d) =>
            {

                cachedLoadingBg[index] = t2d;
            });
        }


    }
}
