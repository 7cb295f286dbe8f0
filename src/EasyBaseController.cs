/*
 * Generic controller that locates its view prefab from a PrefabAttr or from its own name and shows
 * it through UIManager. It binds the view's T component back to itself and runs the show sequence
 * from a coroutine on that view; CheckLoadViewFinish reports when that sequence has finished.
 */
using System;
using System.Collections;
using UnityEngine;

public class EasyBaseController<T> : BaseController, IEasyBaseController where T : BaseView
{
    private bool loadViewFinish;
    protected object uilocker = new object();
    public T view;

    public EasyBaseController()
    {
    }

    public EasyBaseController(MoudleType type)
        : base(type)
    {
    }

    public bool CheckLoadViewFinish()
    {
        return loadViewFinish;
    }

    public BaseController Module(MoudleType type)
    {
        // Sets the module type and returns this so the call can be chained.
        this.type = type;
        return this;
    }

    public override BaseView GetView()
    {
        return view;
    }

    public override void DoInit()
    {
        lock (uilocker)
        {
            var path = string.Empty;
            var attr = (PrefabAttr) Attribute.GetCustomAttribute(GetType(), typeof (PrefabAttr));
            if (attr != null)
            {
                path = attr.Path;
            }
            else
            {
                // Without PrefabAttr, the path is derived from the name; for example,
                // "ShopController" becomes "Shop/Prefab_Shop".
                var shortName = name.Replace("Controller", string.Empty);
                path = shortName + "/Prefab_" + shortName;
            }
            Log.b("Path" + path);
            StaticModelController.CheckHideTop(this);
            // The derived path is never empty, so the no-view branch is reached only through a
            // PrefabAttr with an empty Path.
            if (path != string.Empty)
            {
                var prefab = UIManager.instance.ShowPanel(path);
                view = prefab.GetComponent<T>();
                view.controller = this;
                // The coroutine body has no yield before its end, so it runs to completion inside
                // StartCoroutine.
                view.StartCoroutine(EasyOnShow());
            }
            else
            {
                InitData();
                OnShow();
                AfterShow();
            }
        }
    }

    private IEnumerator EasyOnShow()
    {
        var mb = TurnIn();
        view.InitViewExtend();
        OnShow();
        AfterShow();
        // Set last, so CheckLoadViewFinish turns true only after OnShow and AfterShow have both
        // run.
        loadViewFinish = true;
        yield break;
    }

    public virtual void InitData()
    {
    }
}
