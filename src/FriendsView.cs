/*
 * Runs a friends panel with three tabs: friends, recommended players and accost requests.
 * UpdateData sends a query through rqf, and each reply callback clears the grid and fills it with
 * rows built from goPrefabItem. The current tab, the friend list and the energy counters are kept
 * as shared fields, which are read again when buttons are clicked. A repeating timer polls
 * red-point flags every 2 seconds and turns on the get-all-energy button and the accost tab
 * marker. The get-all and send-all energy buttons change sprite and click handler according to
 * those counters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendsView : EasyBaseView<FriendsController>
{
    /// <summary>
    /// Each value is used as an index into toggleList, both in UpdateData and in
    /// RegistOnClickEvent, so the toggles must be ordered Friends, AddFriend, AccostFriend.
    /// </summary>
    public enum OnClickType
    {
        Friends = 0,
        AddFriend = 1,
        AccostFriend = 2
    }

    /// <summary>
    /// Every server query, search and energy request in this view goes through this one request
    /// object.
    /// </summary>
    private ReqPlayerFriend rqf = new ReqPlayerFriend();
    public UIGrid grid;
    public UILabel lbFriendCount;
    public UILabel lbGetEnergyCount;
    public UIInput inputFeild;
    public GameObject goPrefabItem;
    public GameObject goNoFriendPanel;
    public GameObject goNoSearchResult;
    public GameObject goNoAccostFriends;
    public GameObject goBottomInfoPanel;
    public GameObject goSearchBox;
    public GameObject goBtnGetEnergyAll;
    public GameObject btnSendEnergyAll;
    public Transform scrollViewPanel;
    public GameObject goBtnClose;
    private Texture2D bottomBg;
    public BuyFriendCeiling buyFriendCeiling;
    public List<GameObject> toggleList;
    public List<UITexture> bottomBgs;
    /// <summary>
    /// Set from the last friend query; UpdateSendEnergyBtnState compares it against
    /// curSendEnergyCount.
    /// </summary>
    public int curFriendCount;
    /// <summary>
    /// Energy collected today; it is seeded from daily info and raised by SetGetEnergyCount.
    /// </summary>
    public int curGetEnergyCount;
    public int curSendEnergyCount;
    /// <summary>
    /// Number of friends whose receiveState is 1, recomputed each time the friends tab is drawn.
    /// </summary>
    public int CanGetEnergyCount;

    /// <summary>
    /// The tab on display; it is passed to every row and reused when CallBackGetAllEnergy reloads
    /// the tab.
    /// </summary>
    private OnClickType clickType;
    private List<GameObject> goItemList = new List<GameObject>();
    /// <summary>
    /// Last friend list received. It stays null until the first friend query returns, and send-all
    /// reads it.
    /// </summary>
    private List<PlayerFriendInfo> mFriendList;


    #region Override BaseView

    public override void InitView()
    {
        // Starting from the stored daily value means collections made in earlier visits count
        // toward the 20 shown in the label.
        curGetEnergyCount = UserInstance.instance.DailyInfo.friendEnergyCount;
        foreach (var item in bottomBgs)
        {
            item.mainTextureLater = "UI/Friend/type2_panel";
        }
        RegistOnClickEvent();
        // Calls UpdateInfo by name, starting at once and then every 2 seconds; the string must
        // match the method name.
        InvokeRepeating( "UpdateInfo", 0, 2f );
        UpdateData();
        // Opening the panel clears the SOS red-point flag.
        Global.UserInstance.RedPoint.hasSOSFriend = 0;
    }

    #endregion


    #region Update Data

    public void UpdateData(OnClickType type = OnClickType.Friends)
    {
        switch (type)
        {
            case OnClickType.Friends:
                // Each query has its own callback, and each callback rebuilds the grid in its own
                // layout.
                rqf.QueryFriendList( GetFriends );
                break;
            case OnClickType.AddFriend:
                rqf.QueryRecommendList( GetRecommendFriends );
                break;
            case OnClickType.AccostFriend:
                rqf.QueryAccostList( GetAccostFriends );
                break;
        }

        // The tab is stored and its toggle is set here, whether or not the reply has arrived yet;
        // the index follows the enum order.
        clickType = type;
        toggleList[(int) clickType].GetComponent<UIToggle>().Set( true );
    }

    private void GetFriends(List<PlayerFriendInfo> friendList)
    {
        // Shows the list size to the send-all check before the panel is drawn.
        curFriendCount = friendList.Count;
        mFriendList = friendList;
        UpdateFriendPanel( friendList );
    }

    private void GetRecommendFriends(List<PlayerFriendInfo> recommendList)
    {
        // A null or empty reply is only logged, so the rows from the previous tab stay on screen
        // and the no-result panel is not shown.
        if (recommendList == null || recommendList.Count <= 0)
        {
            Debug.LogError( "Unable get data from server!" );
            return;
        }

        UpdateAddFriendPanel( recommendList );
    }

    private void GetAccostFriends(List<PlayerFriendInfo> accostList)
    {
        UpdateAccost( accostList );
    }

    #endregion


    #region Reponse Data

    private void UpdateFriendPanel(List<PlayerFriendInfo> friends)
    {
        var count = friends.Count;

        goSearchBox.SetActive( false );
        goBottomInfoPanel.SetActive( true );
        goNoAccostFriends.SetActive( false );
        // Shows friends against the account cap, for example "12/30".
        lbFriendCount.text = count + "/" + UserInstance.UserData.maxFriendCount;
        // The daily energy limit of 20 is written into the label here and again in
        // SetGetEnergyCount.
        lbGetEnergyCount.text = curGetEnergyCount + "/" + 20;

        // Destroys the old rows and then empties the tracking list, so rows from another tab do
        // not stay behind.
        GameTool.DeleteGridChild( grid.gameObject );
        ClearItemObj( goItemList );

        CanGetEnergyCount = GetEnergyCount( friends );
        // The get-all button is usable only while at least one friend has energy waiting.
        SetGetEnergyAllButton( CanGetEnergyCount > 0 );

        if (count <= 0)
        {
            goNoFriendPanel.SetActive( true );
            return;
        }

        #region Sort

        var dictSort = new Dictionary<int, List<PlayerFriendInfo>>();
        var tempList = new List<PlayerFriendInfo>();

        // Rows are ordered WAIT_FROM_HELP first, then WAIT_TO_HELP, then DISABLED. Inside each
        // status, friends with receiveState 1 come first and each part is sorted by level from
        // high to low. Example: C (FROM_HELP, state 1, level 3), B (FROM_HELP, state 0, level 9)
        // and A (TO_HELP, state 1, level 5) are shown as C, B, A.
        var groups = friends.GroupBy( a => a.sosStatus );
        foreach (var grp in groups)
        {
            var _listTakeEnergy = grp.ToList().FindAll( a => a.receiveState == 1 ).OrderByDescending( a => a.level ).ToList();
            var _listNotTakeEnergy = grp.ToList().FindAll( a => a.receiveState != 1 ).OrderByDescending( a => a.level ).ToList();
            var list = new List<PlayerFriendInfo>();
            list.AddRange( _listTakeEnergy );
            list.AddRange( _listNotTakeEnergy );
            // GroupBy gives each key only once, so Add cannot hit a duplicate key.
            dictSort.Add( grp.Key, list );
        }

        if (dictSort.ContainsKey( (int) FriendSOSStatus.WAIT_FROM_HELP ))
            tempList.AddRange( dictSort[(int) FriendSOSStatus.WAIT_FROM_HELP] );
        if (dictSort.ContainsKey( (int) FriendSOSStatus.WAIT_TO_HELP ))
            tempList.AddRange( dictSort[(int) FriendSOSStatus.WAIT_TO_HELP] );
        if (dictSort.ContainsKey( (int) FriendSOSStatus.DISABLED ))
            tempList.AddRange( dictSort[(int) FriendSOSStatus.DISABLED] );

        #endregion

        goNoFriendPanel.SetActive( false );
        // The clip region and grid position are reset because the accost tab uses a taller region.
        scrollViewPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4( 0, 0, 754, 320 );
        grid.transform.localPosition = new Vector3( 0, 110, 0 );
        // Shows at most 50 rows. Friends whose sosStatus is missing from tempList are not shown.
        for (var i = 0; i < tempList.Count && i < 50; i++)
        {
            var item = NGUITools.AddChild( grid.gameObject, goPrefabItem );
            item.GetComponent<FriendsItem>().InitView( tempList[i], this, clickType );

            goItemList.Add( item );
            item.SetActive( true );
        }

        // Runs after the rows exist, so the send-all state matches the newly drawn list.
        UpdateSendEnergyBtnState();
        StartCoroutine( SetScrollViewPos() );
    }

    /// <summary>
    /// Moves the scroll back to the top, then waits until the end of the frame before setting the
    /// clip offset and the panel position, so these values are written after that frame's layout.
    /// </summary>
    private IEnumerator SetScrollViewPos()
    {
        grid.transform.parent.GetComponent<UIScrollView>().SetmScroll( 0f );
        yield return new WaitForEndOfFrame();
        scrollViewPanel.GetComponent<UIPanel>().clipOffset = new Vector2( 0, -5 );
        scrollViewPanel.localPosition = new Vector3( -48.2f, 0, 0 );
    }

    /// <summary>
    /// Used both for recommendations and for search results. It shows the search box and hides the
    /// bottom energy panel.
    /// </summary>
    private void UpdateAddFriendPanel(List<PlayerFriendInfo> friendList)
    {
        goBottomInfoPanel.SetActive( false );
        goNoFriendPanel.SetActive( false );
        goNoAccostFriends.SetActive( false );
        goSearchBox.SetActive( true );
        GameTool.DeleteGridChild( grid.gameObject );
        ClearItemObj( goItemList );
        // Only search results can reach this branch with an empty list, because
        // GetRecommendFriends returns early on empty.
        if (friendList.Count <= 0)
        {
            goNoSearchResult.SetActive( true );
            return;
        }

        scrollViewPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4( 0, 0, 754, 320 );
        grid.transform.localPosition = new Vector3( 0, 110, 0 );

        goNoSearchResult.SetActive( false );
        // Sorts the caller's list in place by level, highest first.
        sortList( friendList );
        for (int i = 0; i < friendList.Count; i++)
        {
            var item = NGUITools.AddChild( grid.gameObject, goPrefabItem );
            item.GetComponent<FriendsItem>().InitView( friendList[i], this, clickType );
            // Rows for players who have already been sent a request show the applied marker.
            if (friendList[i].state == (int) FRIEND_ARENA_STATUS.APPLY_FRIEND)
            {
                item.GetComponent<FriendsItem>().goApplied.SetActive( true );
            }

            goItemList.Add( item );
            item.SetActive( true );
        }

        grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        StartCoroutine( SetScrollViewPos() );
    }

    /// <summary>
    /// Builds the accost tab. It has no search box and no bottom panel, and it shows at most 50
    /// rows sorted by level.
    /// </summary>
    private void UpdateAccost(List<PlayerFriendInfo> list)
    {
        goBottomInfoPanel.SetActive( false );
        goNoFriendPanel.SetActive( false );
        goSearchBox.SetActive( false );
        GameTool.DeleteGridChild( grid.gameObject );
        ClearItemObj( goItemList );

        if (list.Count <= 0)
        {
            goNoAccostFriends.SetActive( true );
            return;
        }

        // This tab uses a clip region 390 high with a -38 offset, taller than the 320 used by the
        // other two tabs.
        scrollViewPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4( 0, -38, 754, (390) );
        grid.transform.localPosition = new Vector3( 0, 110, 0 );
        grid.transform.parent.GetComponent<UIScrollView>().SetmScroll( 0f );

        sortList( list );
        for (int i = 0; i < list.Count && i < 50; i++)
        {
            var item = NGUITools.AddChild( grid.gameObject, goPrefabItem );
            item.GetComponent<FriendsItem>().InitView( list[i], this, clickType );

            goItemList.Add( item );
            item.SetActive( true );
        }
        StartCoroutine( SetScrollViewPos() );

    }

    public void OnAddFriendCeiling()
    {
        buyFriendCeiling.gameObject.SetActive( true );
        buyFriendCeiling.Show( this );
    }

    /// <summary>
    /// The label changes only when flag is true, and then it uses maxCount; maxCount defaults to 0
    /// if the caller leaves it out.
    /// </summary>
    public void CallBackAddFriendCeiling(bool flag, int maxCount = 0)
    {
        Debug.LogError( "CallBackAddFriendCeiling." + flag );
        if (flag)
        {
            lbFriendCount.text = curFriendCount + "/" + maxCount;
        }
    }

    #endregion


    #region On click event

    public void OnClickMutliEngry(GameObject go)
    {
        // Every friend from the last query is included, and the server reply reports which ones it
        // accepted.
        var playerIds = new List<long>( mFriendList.Count );
        foreach (var item in mFriendList)
        {
            playerIds.Add( item.playerId );
        }
        rqf.SendEnergy( CallBackGiveMutliEngry, playerIds );
    }

    private void CallBackGiveMutliEngry(List<long> list)
    {
        Debug.Log( "CallBackGiveMutliEngry.count=" + list.Count );
        // For each accepted id, all grid rows are scanned. Each match raises curSendEnergyCount
        // and puts its row in the sent state.
        foreach (var item in list)
        {
            for (var j = 0; j < grid.transform.childCount; j++)
            {
                var fi = grid.GetChild( j ).GetComponent<FriendsItem>();
                if (fi.GetPlayerID() == item)
                {
                    curSendEnergyCount++;
                    fi.CallBackGiveEnergy( true );
                }
            }
        }
        // Once curSendEnergyCount reaches curFriendCount, the send-all button is turned off.
        UpdateSendEnergyBtnState();
        grid.repositionNow = true;
    }

    /// <summary>
    /// Click once and pick all friends' energy
    /// </summary>
    /// <param name="go"></param>
    private void OnClickGetEnergyAll(GameObject go)
    {
        // server reponse
        rqf.GetAllEnergy( CallBackGetAllEnergy );
    }

    private void CallBackGetAllEnergy(List<int> friendsId)
    {
        // The button is turned off at once; reloading the tab then recounts receivable energy from
        // fresh data.
        CanGetEnergyCount = 0;
        SetGetEnergyAllButton( false );
        // Adds one per friend id returned by the server.
        SetGetEnergyCount( friendsId.Count );
        UpdateData( clickType );
    }

    public void OnClickSearch(GameObject go)
    {
        rqf.Search( CallBackReqSearch, inputFeild.value );
        // The query text has already been passed to Search, so the field can be cleared straight
        // away.
        inputFeild.value = string.Empty;
    }

    private void CallBackReqSearch(List<PlayerFriendInfo> resultList)
    {
        // Unlike recommendations, an empty result still reaches the panel and shows the no-result
        // message.
        UpdateAddFriendPanel( resultList );
    }

    #endregion


    public void SetGetEnergyCount(int value)
    {
        // Example: with 5 already collected and value 3, both the field and the daily info become
        // 8, and the label reads "8/20".
        curGetEnergyCount += value;
        UserInstance.instance.DailyInfo.friendEnergyCount += value;
        lbGetEnergyCount.text = curGetEnergyCount + "/" + 20;
    }

    private void SetGetEnergyAllButton(bool enable)
    {
        // Enabling assigns the handler outright, which replaces any other. Disabling removes only
        // this handler and also clears the energy red-point flag and marker.
        if (enable)
        {
            goBtnGetEnergyAll.GetComponent<UISprite>().spriteName = "button_2";
            UIEventListener.Get( goBtnGetEnergyAll ).onClick = OnClickGetEnergyAll;
        }
        else
        {
            goBtnGetEnergyAll.GetComponent<UISprite>().spriteName = "button_01";
            UIEventListener.Get( goBtnGetEnergyAll ).onClick -= OnClickGetEnergyAll;
            Global.UserInstance.RedPoint.hasFriendEnergy = 0;
            goBtnGetEnergyAll.GetComponent<UIButton>().SetRedPoint( false );
        }
    }

    public void UpdateSendEnergyBtnState()
    {
        Debug.Log( "UpdateSendEnergyBtnState." + curSendEnergyCount + "/" + curFriendCount );
        // Example: with 3 sent and 5 friends, the button stays active; when 5 have been sent, it
        // switches to the inactive sprite.
        if (curSendEnergyCount < curFriendCount)
        {
            Debug.Log( "before......" );
            btnSendEnergyAll.GetComponent<UISprite>().spriteName = "button_2";
            UIEventListener.Get( btnSendEnergyAll ).onClick = OnClickMutliEngry;
        }
        else
        {
            Debug.Log( "after......" );
            btnSendEnergyAll.GetComponent<UISprite>().spriteName = "button_01";
            UIEventListener.Get( btnSendEnergyAll ).onClick -= OnClickMutliEngry;
        }
    }

    #region UI click event

    private void Close(GameObject go)
    {
        ClickBack();
    }

    private void OnClickToggle(GameObject go)
    {
        // Reads the tab index stored on the toggle by RegistOnClickEvent.
        clickType = (OnClickType) UIEventListener.Get( go ).parameter;
        if (Global.UserInstance.RedPoint.hasFriendApplied == 1 && clickType == OnClickType.AccostFriend)
        {
            Global.UserInstance.RedPoint.hasFriendApplied = 0;
            // The accost tab is taken to be the last toggle, and its marker is cleared when that
            // tab is opened.
            toggleList[toggleList.Count - 1].GetComponent<UIButton>().SetRedPoint( false );
        }
        UpdateData( clickType );
    }

    #endregion

    #region private method

    private void RegistOnClickEvent()
    {
        UIEventListener.Get( goBtnGetEnergyAll ).onClick = OnClickGetEnergyAll;
        UIEventListener.Get( goBtnClose ).onClick = Close;

        for (var i = 0; i < toggleList.Count; i++)
        {
            UIEventListener.Get( toggleList[i] ).onClick = OnClickToggle;
            // The loop index becomes the tab value, which ties the toggle order to the enum.
            UIEventListener.Get( toggleList[i] ).parameter = (OnClickType) i;
        }
    }

    private void UpdateInfo()
    {
        // InvokeRepeating keeps firing while the object is inactive, so this check skips the
        // update then.
        if (isActiveAndEnabled)
        {
            UpdateRedPointInfo();
        }
    }

    /// <summary>
    /// This only turns markers on. They are cleared by SetGetEnergyAllButton(false) and by opening
    /// the accost tab.
    /// </summary>
    private void UpdateRedPointInfo()
    {
        if (Global.UserInstance.RedPoint.hasFriendEnergy == 1)
        {
            goBtnGetEnergyAll.GetComponent<UIButton>().SetRedPoint( true );
            SetGetEnergyAllButton( true );
        }

        if (Global.UserInstance.RedPoint.hasFriendApplied == 1)
        {
            toggleList[toggleList.Count - 1].GetComponent<UIButton>().SetRedPoint( true );
        }
    }

    

    /// <summary>
    /// Bubble sort by level, from high to low, done in place. The strict comparison keeps players
    /// of equal level in their original order. Example: [3,7,5] becomes [7,3,5] after the first
    /// pass and [7,5,3] after the second.
    /// </summary>
    private void sortList(List<PlayerFriendInfo> list)
    {
        if (list == null || list.Count <= 0)
            return;
        for (int n = list.Count - 1, i = 0; i < n; i++)
        {
            for (int j = n; j > i; j--)
            {
                if (list[j].level > list[j - 1].level)
                {
                    var item = list[j];
                    list[j] = list[j - 1];
                    list[j - 1] = item;
                }
            }
        }
    }

    /// <summary>
    /// Groups players by sosStatus and, inside each group, puts receiveState 1 first, each part
    /// sorted by level from high to low. Groups are appended in the order their status first
    /// appears. Statuses other than the three listed are dropped, and the list is then refilled in
    /// place.
    /// </summary>
    private void SortListByReceiveState(List<PlayerFriendInfo> list)
    {
        if (list == null || list.Count <= 0)
            return;

        var query = from a in list group a by a.sosStatus;
        var _listTakeEnergy = new List<PlayerFriendInfo>();
        var _listNotTakeEnergy = new List<PlayerFriendInfo>();
        var arenaList = new List<PlayerFriendInfo>();
        var tempList = new List<PlayerFriendInfo>();
        var finalList = new List<PlayerFriendInfo>();
        foreach (var grp in query)
        {
            _listTakeEnergy.Clear();
            _listNotTakeEnergy.Clear();
            _listTakeEnergy = grp.Where( a => a.receiveState == 1 ).ToList();
            _listTakeEnergy = _listTakeEnergy.OrderByDescending( a => a.level ).ToList();
            _listNotTakeEnergy = grp.Where( a => a.receiveState != 1 ).ToList();
            _listNotTakeEnergy = _listNotTakeEnergy.OrderByDescending( a => a.level ).ToList();
            switch (grp.Key) {
                case (int) FriendSOSStatus.WAIT_FROM_HELP:
                    finalList.AddRange(_listTakeEnergy);
                    finalList.AddRange(_listNotTakeEnergy);
                    break;
                case (int) FriendSOSStatus.WAIT_TO_HELP:
                    finalList.AddRange(_listTakeEnergy);
                    finalList.AddRange(_listNotTakeEnergy);
                    break;
                case (int) FriendSOSStatus.DISABLED:
                    finalList.AddRange(_listTakeEnergy);
                    finalList.AddRange(_listNotTakeEnergy);
                    break;
            }
        }
        list.Clear();
        list.AddRange(arenaList);
        list.AddRange(tempList);
        list.AddRange(finalList);
    }

    private static int GetEnergyCount(List<PlayerFriendInfo> list)
    {
        // Returns 0 for a null or empty list; otherwise it counts the entries whose receiveState
        // is 1.
        if (list == null || list.Count <= 0)
            return 0;
        var tempCount = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].receiveState == 1)
            {
                tempCount++;
            }
        }
        return tempCount;
    }

    /// <summary>
    /// Only empties the tracking list. The row objects themselves are removed by
    /// GameTool.DeleteGridChild, which is called just before this.
    /// </summary>
    private static void ClearItemObj(List<GameObject> list)
    {
        if (list != null && list.Count > 0)
        {
            list.Clear();
        }
    }

    #endregion
}
