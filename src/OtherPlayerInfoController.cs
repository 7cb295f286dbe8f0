/*
 * Opens another player's info window: each overload stores the id, builds a view from the prefab
 * under the UI root, starts the view's data query and then shows the window.
 */
using UnityEngine;

public class OtherPlayerInfoController : EasySmallController<OtherPlayerInfoView>
{
    long mID;

    public void ShowOtherPlayerInfo(long id)
    {
        mID = id;
        OtherPlayerInfoView infoView = this.CreateView();
        infoView.Init(mID);
        ShowWindow();
    }
    /// <summary>
    /// This overload also queries the player, then updates the team HP bars.
    /// </summary>
    public void ShowOtherPlayerInfo(long id,System.Collections.Generic.List<int> curHpList,System.Collections.Generic.List<int> maxHpList)
    {
        mID = id;
        OtherPlayerInfoView infoView = this.CreateView();
        infoView.Init(mID,curHpList,maxHpList);
        ShowWindow();
    }
    public void ShowOtherPlayerInfo(long id, FriendsItem fi)
    {
        mID = id;
        OtherPlayerInfoView infoView = this.CreateView();
        infoView.Init(mID);
        // Set after Init so the view can remove this friend-list entry after a break-up or a sent
        // request.
        infoView.friendsItem = fi;
        ShowWindow();
    }

    public override OtherPlayerInfoView CreateView()
    {
        // Returns null when there is no UI root.
        GameObject go = UIManager.getGameObject();
        if (go == null)
            return null;

        GameObject prefabObj = GameTool.LoadPrefabByPath("UIPrefab/Common/Prefab_OtherPlayerInfo");

        goView = NGUITools.AddChild(go, prefabObj).GetComponent<OtherPlayerInfoView>();
        return goView;
    }
}
