/*
 * Opens a tip popup for a role, prop or pet described by an "id,type[,offsetX]" string, held as
 * the UIEventListener parameter of the pressed object. Show opens it on press. ShowDelay opens it
 * only after a 0.4 s hold, polling each frame in a coroutine. Each ShowTips destroys the previous
 * tip view before building a new one.
 */
using UnityEngine;
using System.Collections;

public class CommTipsController : EasySmallController<CommTipsView>
{
    private bool touchEnd;
    private bool canShwo;
    private float curTime;

    public void Show(GameObject go, bool state)
    {
        if (state)
        {
            //长按显示
            ShowTips(go);
        }
    }


    public void ShowDelay(GameObject go, bool state)
    {
        canShwo = false;
        touchEnd = false;
        curTime = 0;
        if (state)
        {
            curTime = Time.time;
            UIManager.instance.StartCoroutine(UpdateTime(go));
        }
        else
        {
            // On release, touchEnd is set and curTime is 0, so the running UpdateTime loop sees
            // more than 0.4 s elapsed and exits without showing.
            touchEnd = true;
            UIManager.instance.StopCoroutine(UpdateTime(go));
        }
    }

    IEnumerator UpdateTime(GameObject go)
    {
        while (true)
        {
            if ((Time.time - curTime) > 0.4f)
            {
                if (!touchEnd)
                {
                    canShwo = true;
                }
                else
                {
                    break;
                }
            }
            if (canShwo)
            {
                ShowTips(go);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void ShowTips(GameObject go)
    {
        string tempStr = (string)UIEventListener.Get(go).parameter;
        if (tempStr.Equals(string.Empty))
        {
            return;
        }
        // For example, "1005,1,120" shows prop 1005 with its panel shifted 120 on x. A missing
        // type part only logs an error.
        string[] items = tempStr.Split(',');
        if (items.Length < 2)
        {
            Debug.LogError("没有传入TYPE参数");
            return;
        }
        int type = System.Convert.ToInt32(items[1]);
        int id = System.Convert.ToInt32(items[0]);
        //屏幕X轴偏移量
        int offsetX = items.Length > 2 ? System.Convert.ToInt32(items[2]) : 0;

        if (goView != null && goView.gameObject != null)
        {
            GameObject.Destroy(goView.gameObject);
        }
        goView = CreateView();
        if (goView == null)
        {
            return;
        }
        Log.L("nowpos：" + goView.transform.localPosition);
        ShowWindow();
        goView.Init(id, type, offsetX);
    }

    public override CommTipsView CreateView()
    {
        GameObject win = UIManager.getGameObject();
        // Without a UI root nothing is created, and ShowTips returns without opening a window.
        if (win == null)
        {
            return null;
        }
        GameObject prefab = GameTool.LoadPrefabByPath("UIPrefab/CommTips/Prefab_RoleOrPropTips");
        return NGUITools.AddChild(win, prefab).GetComponent<CommTipsView>();
    }
}
