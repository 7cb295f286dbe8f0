/*
 * Shows an item or role detail popup while a control is held. ShowDetails and ShowRoleDetails
 * serve as UIEventListener press handlers, reading an int id boxed in the pressed object's
 * parameter. Press down destroys any earlier popup, creates a fresh one placed next to the control
 * and fills it; release closes it.
 */
using UnityEngine;

[PrefabAttr ("UIPrefab/Common/Prefab_GoodsDetails")]
public class GoodsDetailsController : EasySmallController<GoodsDetailsView> {

    public const string prefabPath = "UIPrefab/Common/Prefab_GoodsDetails";
    /// <summary>
    /// 显示
    /// </summary>
    public void ShowDetails(GameObject go, bool state)
    {
        // The unboxing cast runs on release as well, so a parameter that is not a boxed int throws
        // on every press.
        int goodsId = (int) UIEventListener.Get(go).parameter;
        Details(go, state);
        if (state)
        {
            goView.Init(goodsId);
        }
    }


    /// <summary>
    /// 显示
    /// </summary>
    public void ShowRoleDetails(GameObject go, bool state)
    {
        int roleId = (int) UIEventListener.Get(go).parameter;
        Details(go, state);
        if (state)
        {
            goView.InitRole(roleId);
        }
    }

    public void Details(GameObject go, bool state)
    {
        if (state)
        {
            if (goView != null && goView.gameObject != null)
            {
                GameObject.Destroy(goView.gameObject);
            }

            goView = CreateView();
            Log.b("nowpos：" + goView.transform.localPosition);
            UIManager.ShowGeneralPopupTips(go, goView.gameObject);
            ShowWindow();
            
        }
        else
        {
            CloseWindow();
            
        }
        
    }

    public override GoodsDetailsView CreateView()
    {
        GameObject parant = UIManager.getGameObject();
        if (parant == null)
        {
            return null;
        }

        GameObject go = GameTool.LoadPrefabByPath(prefabPath);
        // Returns the view without storing it; Details assigns goView itself.
        return NGUITools.AddChild(parant, go).GetComponent<GoodsDetailsView>();
    }
}
