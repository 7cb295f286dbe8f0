/*
 * Opens the item-source popup, taking the item id either from a pressed object's boxed int
 * parameter or, for guided steps, directly. CreateView stores the new view in goView and the
 * static Instance, and a missing UI root stops before Init.
 */
using UnityEngine;





public class GoodsDetailsGotController : EasySmallController<GoodsDetailsGotView>
{


    public static GoodsDetailsGotView Instance;



    public void ShowDetails(GameObject go)
    {
        int goodsId = (int)UIEventListener.Get(go).parameter;
        if (CreateView() == null)
        {
            return;
        }
        goView.Init(goodsId);
        ShowWindow();
    }

    public override GoodsDetailsGotView CreateView()
    {
        GameObject parant = UIManager.getGameObject();
        if (parant == null)
        {
            return null;
        }

        GameObject go = GameTool.LoadPrefabByPath("UIPrefab/Common/Prefab_GoodsDetailsGot");
        goView = NGUITools.AddChild(parant, go).GetComponent<GoodsDetailsGotView>();
        Instance = this.goView;
        return goView;
    }


    public void GuiderShowDetails(int itemId)
    {
        if (CreateView() == null)
        {
            return;
        }
        goView.Init(itemId);
        ShowWindow();
    }
}
