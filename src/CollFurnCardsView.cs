/*
 * Shows dollhouse floors one at a time and lets the player inspect pieces and claim one reward per
 * completed floor. InitGridData builds one grid child per tHouseSet key, holding textured pieces
 * with colliders tagged "floor" or "fitment". The child sitting at local x 0 is the current floor,
 * and GetGround reads its number from the child's name. The side buttons slide children in and out
 * with 0.5 s DOTween moves, then InitAwardGrid refreshes the reward strip and buttons. Update
 * turns clicks into info windows, and the get button claims floor houseCollectReceive + 1.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

public class CollFurnCardsView : EasyBaseView<CollFurnCardsController>
{
    public UIScrollView scrollView;
    public GameObject grid;
    public GameObject item;
    public GameObject a_grid;
    public UILabel label_name;
    public GameObject awareItem;
    public GameObject button_get;
    public GameObject button_left;
    public GameObject button_right;
    public GameObject sprite_hasGet;
    bool clickIng;
    /// <summary>
    /// Number of floors whose reward has been claimed, mirrored from the player's lastingInfo.
    /// Floor houseCollectReceive + 1 is the only one that can be claimed next.
    /// </summary>
    public int houseCollectReceive;
    public int index;
    public int lastIndex;
    public LayerMask mask;
    public bool canClick = true;
    void Start()
    {

    }

    public override void InitView()
    {
        InitGridData();
    }

    /// <summary>
    /// Parses "x,y;x,y;" into points but drops the last ';' segment, so input is expected to end
    /// with ';'. For example, "1,2;3,4;" gives two points, while "1,2;3,4" gives only one. Numbers
    /// use the invariant culture, and empty input returns null.
    /// </summary>
    private Vector2[] GetPoints(string points)
    {
        if (points.Length == 0 || points.Equals(string.Empty))
        {
            return null;
        }
        string[] tmpPoints = points.Split(';');
        Vector2[] result = new Vector2[tmpPoints.Length - 1];

        for (int i = 0; i < tmpPoints.Length - 1; i++)
        {
            string[] vector2 = tmpPoints[i].Split(',');
            result[i].x = float.Parse(vector2[0].Trim(), CultureInfo.InvariantCulture);
            result[i].y = float.Parse(vector2[1].Trim(), CultureInfo.InvariantCulture);
        }

        return result;
    }

    /// <summary>
    /// 构建数据
    /// </summary>
    public void InitGridData()
    {
        GameTool.DeleteGridChild(grid);
        // Grid children are created in the dictionary's enumeration order. Elsewhere the child at
        // index k is treated as floor k + 1, so keys are expected to run 1, 2, 3 in that order.
        foreach (var itemBase in GetController().tHouseSet)
        {
            GameObject go = NGUITools.AddChild(grid, item);
            go.SetActive(true);
            go.name = itemBase.Key + string.Empty;
            Texture2D tempTexture = MangeDollHouse.Instance.GetCollTex(itemBase.Key.ToString());
            if (tempTexture != null)
            {
                // The floor background is added only when a texture exists. The child is already
                // named by the floor key above, so GetGround's int.Parse works either way.
                GameObject tempGo = new GameObject();
                tempGo.name = tempTexture.name;
                tempGo.transform.parent = go.transform;
                UITexture tempUITexture = tempGo.AddComponent<UITexture>();
                tempUITexture.mainTexture = tempTexture;
                tempGo.transform.localPosition = Vector3.zero;
                tempGo.transform.transform.localScale = Vector3.one;
                tempUITexture.SetDimensions(tempTexture.width, tempTexture.height);
                tempUITexture.GetComponent<UIWidget>().depth = 7;
            }
            List<HouseSet> houseList = itemBase.Value;
            foreach (HouseSet houseSet in houseList)
            {
                Texture2D texture = MangeDollHouse.Instance.GetCollTex(houseSet.id.ToString());
                if (texture != null)
                {
                    GameObject tempGo = new GameObject();
                    tempGo.name = texture.name;

                    UITexture tempUITexture = tempGo.AddComponent<UITexture>();
                    tempUITexture.mainTexture = texture;
                    tempGo.transform.parent = go.transform;
                    // Piece positions come as strings and are parsed with the invariant culture,
                    // so a '.' decimal point works under any device locale.
                    Vector3 pos = new Vector3(float.Parse(houseSet.x, CultureInfo.InvariantCulture), float.Parse(houseSet.y, CultureInfo.InvariantCulture), 0);
                    tempGo.transform.localPosition = pos;
                    tempGo.transform.transform.localScale = Vector3.one;
                    tempUITexture.SetDimensions(texture.width, texture.height);
                    // The set's levels value becomes the widget depth, which decides how pieces
                    // overlap.
                    tempUITexture.GetComponent<UIWidget>().depth = houseSet.levels;
                    //地板碰撞盒的设置
                    if (!houseSet.points.Equals(string.Empty) && houseSet.points.Length > 0)
                    {
                        PolygonCollider2D pCollider = tempGo.AddComponent<PolygonCollider2D>();
                        Vector2[] points = GetPoints(houseSet.points);
                        if (points == null)
                        {
                            Debug.LogError("points is null " + houseSet.id);
                        }
                        pCollider.SetPath(0, points);
                        Vector2 offset = pCollider.offset;
                        // Three set ids get fixed collider offsets; all other pieces keep the
                        // collider's default offset.
                        if (houseSet.id == 10250)
                        {
                            //楼梯
                            offset.x = -35.85f;
                            pCollider.offset = offset;
                        }
                        if (houseSet.id == 10310)
                        {
                            //屋顶
                            offset.x = -211.8f;
                            offset.y = 42.6f;
                            pCollider.offset = offset;
                        }

                        if (houseSet.id == 10350)
                        {
                            offset.y = -85.37f;
                            pCollider.offset = offset;
                        }

                        tempGo.tag = "floor";
                    }
                    else
                    {
                        // Pieces without a point list get a box collider the size of their
                        // texture, which Update's 3D raycast finds under the "fitment" tag.
                        BoxCollider tempBox = tempGo.AddComponent<BoxCollider>();
                        Vector3 size = new Vector3(texture.width, texture.height, 0);
                        tempBox.size = size;
                        tempGo.tag = "fitment";
                    }
                    // Unowned pieces are made nearly transparent but keep their colliders, so they
                    // can still be clicked. UpdateCurData raises their alpha to 1 once they are
                    // owned.
                    bool flag = Global.GetHouseItmeBaseById(houseSet.id) != null ? true : false;
                    if (!flag)
                    {
                        tempUITexture.alpha = 0.00001f;
                    }
                }
            }

        }
        houseCollectReceive = UserInstance.instance.playerExtra.lastingInfo.houseCollectReceive;

        // Chooses the floor to open on: the first unclaimed one, or the last when all are claimed.
        // With 5 floors and 2 claimed, i is 2, so child 2 (floor 3) slides to x 0, children 0 and
        // 1 slide out left, and floor 3's awards load. With all 5 claimed, i becomes 4 and floor 5
        // is shown.
        int i = houseCollectReceive;
        if (houseCollectReceive == GetController().tHouseSet.Count)
        {
            i--;
        }
        if (i != 0)
        {

            MoveItem(i);
            SetGridItemPos(i - 1, false);
            StartCoroutine(InitAwardGrid(i + 1));
        }
        else
        {
            StartCoroutine(InitAwardGrid(1));
        }
    }

    /// <summary>
    /// Re-checks ownership of every piece under every floor, looking each one up by int.Parse of
    /// its child name. Owned pieces are made fully visible; alpha is never lowered here.
    /// </summary>
    public void UpdateCurData()
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            Transform tempTransform = grid.transform.GetChild(i);

            for (int j = 0; j < tempTransform.childCount; j++)
            {
                Transform temp = tempTransform.GetChild(j);
                int tempId = int.Parse(temp.name);
                bool flag = Global.GetHouseItmeBaseById(tempId) != null ? true : false;
                if (flag)
                {
                    UITexture tempText = temp.GetComponent<UITexture>();
                    if (tempText != null)
                    {
                        tempText.alpha = 1f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the single-furniture info window, without the upgrade option, for a piece clicked in
    /// Update. It acts only if the piece's set belongs to the floor currently at x 0.
    /// </summary>
    private void OnClickFurniture(string id)
    {
        int tempId = int.Parse(id);
        if (!IsGround(tempId))
        {
            return;
        }

        SingleFurnitureInfoController controller = new SingleFurnitureInfoController();
        controller.isShowUpgrade = false;
        controller.itemBase = Global.GetItemBaseById(tempId);
        controller.dollhouseList = Global.UserInstance.playerExtra.houseItemList;
        UIManager.instance.NextMoudleForNewWin(controller);
    }

    /// <summary>
    /// Waits the same 0.5 s as the slide tweens before IsOwnAllFur reads GetGround. It then
    /// rebuilds the award strip from floor key's first set and updates the title and buttons.
    /// </summary>
    IEnumerator InitAwardGrid(int key)
    {
        yield return new WaitForSeconds(0.5f);
        GameTool.DeleteGridChild(a_grid);
        if (GetController().tHouseSet.ContainsKey(key))
        {
            List<Award> award = GoodsAttribute.stringToAwardList(GetController().tHouseSet[key][0].awards);

            for (int j = 0; j < award.Count; j++)
            {
                GameObject prop = NGUITools.AddChild(a_grid, awareItem);
                prop.SetActive(true);
                // An award with no item id is keyed by its negated type instead, so type 3 with
                // item id 0 becomes -3.
                award[j].itemId = award[j].itemId == 0 ? 0 - award[j].type : award[j].itemId;
                PropItem prop_item = prop.GetComponent<PropItem>();
                prop_item.InitTexture(award[j]);
                prop_item.sprite_class.gameObject.SetActive(false);
                prop_item.sprite_star.gameObject.SetActive(false);
                prop_item.num.gameObject.SetActive(true);
                // Pressing an award opens the shared tip popup. CommTipsController.ShowTips reads
                // the parameter "id,1" as id then type, and type 1 selects the prop panel.
                UIEventListener.Get(prop_item.bg.gameObject).onPress = GlobalManager.instance.commTipsController.Show;
                Debug.Log(award[j].itemId + "," + award[j].type);
                UIEventListener.Get(prop_item.bg.gameObject).parameter = award[j].itemId + ",1";
            }
        }
        label_name.text = GetController().tHouseSet[key][0].groupName;

        button_get.SetActive(IsOwnAllFur());
        button_left.SetActive(key == 1 ? false : true);
        button_right.SetActive(key == GetController().tHouseSet.Count ? false : true);
    }

    /// <summary>
    /// 点击左按钮事件
    /// </summary>
    public void OnClickLeftButton()
    {
        SetScrollPosition(true);
    }

    /// <summary>
    /// 点击右按钮事件
    /// </summary>
    public void OnClickRightButton()
    {
        SetScrollPosition(false);
    }

    /// <summary>
    /// 点击获取按钮事件
    /// </summary>
    public void OnClickGetButton()
    {
        // Requests the reward of the next unclaimed floor; GetCallBack runs with the result.
        new ReqQuest().ReceiveHouseItemGroupSet(GetCallBack, houseCollectReceive + 1);
    }

    //收到领取奖励后的回调
    private void GetCallBack(LastingInfo last)
    {
        // Clicks on pieces stay blocked, and the claim count is advanced only once the award
        // popup's close callback runs.
        canClick = false;
        List<Award> award = GoodsAttribute.stringToAwardList(GetController().tHouseSet[houseCollectReceive + 1][0].awards);
        GlobalManager.instance.messageItemController.Show(award, () =>
        {
            UserInstance.instance.playerExtra.lastingInfo.houseCollectReceive++;
            houseCollectReceive = UserInstance.instance.playerExtra.lastingInfo.houseCollectReceive;
            sprite_hasGet.SetActive(true);
            button_get.SetActive(false);
            canClick = true;
        });
    }

    //根据传入方向点击相应楼层
    private void SetScrollPosition(bool isRight)
    {
        // clickIng is cleared by SetClickState after the slide. The early returns at the first and
        // last floors clear it themselves.
        if (clickIng)
        {
            return;
        }
        clickIng = true;
        int index = GetGround();
        // isRight true goes to the previous floor. From floor 3, child 1 (floor 2) slides to x 0,
        // children 2 and up slide right to +500, and floor 2's awards load.
        if (isRight)
        {
            if (index == 1)
            {
                clickIng = false;
                return;
            }
            MoveItem(index - 2);
            SetGridItemPos(index - 1, isRight);
            StartCoroutine(InitAwardGrid(index - 1));
        }
        else
        {
            if (index == GetController().tHouseSet.Count)
            {
                clickIng = false;
                return;
            }
            // Otherwise, from floor 3, child 3 (floor 4) slides in, children 0 to 2 slide left to
            // -500, and floor 4's awards load.
            MoveItem(index);
            SetGridItemPos(index - 1, isRight);
            StartCoroutine(InitAwardGrid(index + 1));
        }
    }

    IEnumerator SetClickState()
    {
        yield return new WaitForSeconds(0.5f);
        clickIng = false;
    }

    /// <summary>
    /// Takes a child index, which is one less than its floor number. The child is reactivated first
    /// because DelayEnbale hides children that slid out.
    /// </summary>
    private void MoveItem(int offsetx)
    {
        GameObject go = grid.transform.GetChild(offsetx).gameObject;
        go.SetActive(true);
        go.transform.DOLocalMoveX(0, 0.5f, false);
    }

    //根据传入参数移动Item的位置
    private void SetGridItemPos(int index, bool isRight)
    {
        // Moving forward slides children 0 through index left, while moving back slides index
        // through the last child right. Each slid child is hidden after 0.5 s, and SetClickState
        // releases clickIng after the same delay.
        if (!isRight)
        {
            for (int i = 0; i <= index; i++)
            {
                GameObject tempObj = grid.transform.GetChild(i).gameObject;
                tempObj.transform.DOLocalMoveX(-500, 0.5f, false);
                StartCoroutine(DelayEnbale(tempObj));
            }
            StartCoroutine(SetClickState());
        }
        else
        {
            for (int i = index; i < GetController().tHouseSet.Count; i++)
            {
                GameObject tempObj = grid.transform.GetChild(i).gameObject;
                tempObj.transform.DOLocalMoveX(500, 0.5f, false);
                StartCoroutine(DelayEnbale(tempObj));
            }
            StartCoroutine(SetClickState());
        }
    }

    IEnumerator DelayEnbale(GameObject go)
    {
        yield return new WaitForSeconds(0.5f);
        go.SetActive(false);
    }

    //判断是否是本层
    private bool IsGround(int id)
    {
        int groundIndex = GetGround();

        HouseSet set = XmlSysConfig.HouseSet.Find(a => a.id == id);
        if (set == null)
        {
            return false;
        }
        if (set.groupId != groundIndex)
        {
            return false;
        }
        return true;
    }

    //获取当前点击的楼层
    private int GetGround()
    {
        // Defaults to floor 1 when no child sits exactly at x 0, for example mid-slide. The exact
        // float compare works because the slide tweens target exactly 0.
        string result = "1";
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            if (grid.transform.GetChild(i).localPosition.x == 0)
            {
                result = grid.transform.GetChild(i).name;
                break;
            }
        }
        return int.Parse(result);
    }

    //判断是否集齐当前楼层家具
    private bool IsOwnAllFur()
    {
        // Also sets the claimed marker. With 2 floors claimed, floors 1 and 2 show sprite_hasGet
        // and return false. Floor 3 returns true only if every piece is owned, and floor 4 onward
        // return false with no marker.
        int groupId = GetGround();
        houseCollectReceive = UserInstance.instance.playerExtra.lastingInfo.houseCollectReceive;
        sprite_hasGet.SetActive(false);
        if (groupId != houseCollectReceive + 1)
        {
            if (houseCollectReceive + 1 > groupId)
            {
                sprite_hasGet.SetActive(true);
            }
            return false;
        }
        foreach (var itemBase in GetController().tHouseSet[groupId])
        {
            bool flag = Global.GetHouseItmeBaseById(itemBase.id) != null ? true : false;
            if (!flag)
            {
                return false;
            }
        }
        return true;
    }

    void Update()
    {
        // Clicks are handled only while this view belongs to the top UI controller, not in guide
        // mode, and while canClick is set.
        BaseView tempView = UIManager.instance.getCurrUIController().GetView();
        if (tempView is CollFurnCardsView)
        {
            if (Input.GetMouseButtonDown(0) && !GetController().isGuirder)
            {
                if (!canClick)
                {
                    return;
                }
                bool isClickFurn = false;
                Ray mouseRay = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // The 3D raycast finds box-collider pieces tagged "fitment". Polygon floors need
                // the separate Physics2D raycast below, which runs only if no fitment was hit.
                if (Physics.Raycast(mouseRay, out hit, 10000f, mask))
                {
                    if (hit.collider.CompareTag("fitment"))
                    {
                        isClickFurn = true;
                        OnClickFurniture(hit.collider.transform.name);
                    }
                }

                if (!isClickFurn)
                {
                    Ray mouseRay2 = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit2D hit2 = Physics2D.Raycast(mouseRay2.origin, mouseRay2.direction, 1000000f, mask);
                    if (hit2.collider != null && hit2.collider.CompareTag("floor"))
                    {
                        OnClickFurniture(hit2.collider.transform.name);
                    }
                }
            }
        }
    }
}
