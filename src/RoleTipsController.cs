/*
 * Shows or hides a role tooltip for a UI element. On show it destroys any existing tooltip and
 * builds a new RoleTipsView. It then places it as a popup at the element and fills it from the
 * role id stored as the element's listener parameter.
 */
using System;
using UnityEngine;

public class RoleTipsController : EasySmallController<RoleTipsView>
{
    public void Show(GameObject go, bool state)
    {
        // The parameter must hold a boxed int, or this cast throws.
        int roleId = (int)UIEventListener.Get(go).parameter;
        if (state)
        {
            if (goView != null && goView.gameObject != null)
            {
                UnityEngine.Object.Destroy(goView.gameObject);
            }
            goView = CreateView();
            Log.b("nowpos：" + goView.transform.localPosition);
            UIManager.ShowGeneralPopupTips(go, goView.gameObject);
            ShowWindow();
            goView.Init(roleId);
        }
        else
        {
            CloseWindow();
        }
    }

    public override RoleTipsView CreateView()
    {
        GameObject body = UIManager.getGameObject();
        if (body == null)
        {
            return null;
        }
        //添加组件
        GameObject obj = GameTool.LoadPrefabByPath("UIPrefab/Common/Prefab_RoleTips");
        return NGUITools.AddChild(body, obj).GetComponent<RoleTipsView>();
    }
}
