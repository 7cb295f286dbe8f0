/*
 * Runs an NGUI furniture-upgrade screen where the player picks an owned furniture piece by
 * category and spends furniture cards to raise its level. InitView's coroutine builds the category
 * buttons, groups owned pieces by category, builds a rarity-sorted card list and fills the card
 * grid. Category, piece and card clicks update curType, curIndex/lastIndex, selectItemId and
 * selIdList, then recompute the previewed level, face, experience and gold from FuncMall config
 * values. Upgrading sends the chosen card goods ids to the server. The callback stores the
 * returned piece, rebuilds both lists and grids, and three seconds later shows either the
 * face-change screen or a toast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mime;
using UnityEngine;

public class UpgradeFurnitureView : EasyBaseView<UpgradeFurnitureController>
{
    #region 升级的属性

    /// <summary>
    /// Snapshot of the player's face value and face level, taken just before an upgrade request;
    /// DelayDestroy compares the level with the current one to decide whether to open the
    /// face-change screen.
    /// </summary>
    public class UpGrade
    {
        public int face;
        public int lv;
    }

    #endregion

    //相关按钮
    public List<Transform> buttonList;

    /// <summary>
    /// Count labels paired by index with the entries of typeDic and with buttonList; InitTypeCnt
    /// writes them.
    /// </summary>
    public List<UILabel> labelList;

    //总的脸面数值
    public UILabel label_totalFace;

    //称号
    public UISprite sprite_title;

    //物件预制体容器
    public GameObject grid_furniture;
    //物件库
    public GameObject grid_debir;
    //物件选择集
    public GameObject grid_add;
    //家私物件预制体
    public GameObject item_furniture;
    //家私库预制体
    public GameObject item_debir;
    public GameObject item_add;
    public UIScrollView scrollview_furniture;
    public UIScrollView srollview_left;
    //动画面板
    public GameObject panel_animation;
    //没有家私
    public GameObject obj_noFurniture;
    //已有家私
    public GameObject obj_hasFurniture;
    /// <summary>
    /// Big icon in the middle of the screen for the selected piece; hidden whenever the placeholder
    /// is shown.
    /// </summary>
    public FurnitureItem item_upgrade;
    //等级
    public UILabel label_lv;
    //脸面值
    public UILabel label_face;
    //等级上升值
    public UILabel label_addLv;
    //脸面上升值
    public UILabel label_addFace;
    //升级进度
    public UILabel label_exp;
    //消耗金币
    public UILabel label_gold;
    //进度条
    public UIProgressBar progressBar;


    //内部存储的东西
    //添加经验值
    private int changeExp;
    //消耗金币
    private int consGold;

    //之前 脸面和等级数据结构
    private UpGrade upgrade = new UpGrade();

    //库里的卡片
    private List<Pack> furnitureCards;
    //拥有的家私物品
    private Dictionary<string, List<DollHouseItem>> dollHouseItemList = new Dictionary<string, List<DollHouseItem>>();
    //选择的id集
    public Dictionary<int, int> selIdList = new Dictionary<int, int>();
    //类型数据字典
    private Dictionary<string, string> typeDic = new Dictionary<string, string>();

    //当前类型
    private string curType;

    //当前大图Index
    private int curIndex;
    //上次list的附着点
    private int lastIndex;

    /// <summary>
    /// Item id of the piece being upgraded; 0 means nothing is selected, and
    /// UpdateSelectIconToMidById then does nothing.
    /// </summary>
    public int selectItemId;

    //缓存库
    private List<GameObject> cachFurnitureItem = new List<GameObject>();

    //redis里的放置家私数据
    private List<DollHouseItem> dollHouseData;

    //是否在新手引导 
    public bool isGuider;

    //保存按钮原始坐标位置
    private List<Vector3> orgButtonPos = new List<Vector3>();
    public GameObject ScrollViewParent;
    public GameObject NoFurniture;
    public GameObject noChoiceItem;

    public UILabel label_midName;
    

    /// <summary>
    /// Category button opened last; UpgradeCallBack reuses it to rebuild the same category after an
    /// upgrade.
    /// </summary>
    DollItem dollItem;

    /// <summary>
    /// Kept disabled except while ScrollToMiddle is centering a button, then switched off again
    /// after one second.
    /// </summary>
    public UICenterOnChild center;

    public override void InitView()
    {
        StartCoroutine(ShowViewData());
    }

    /// <summary>
    /// The order matters: InitButtonsData fills typeDic, which GetOwnFurnitrueData needs to map
    /// categories. The piece lists must exist before GetTypeAndIndexIsNotNormal and InitTypeCnt
    /// read them, and the card list before its grid is built. The end-of-frame waits spread the
    /// setup over several frames.
    /// </summary>
    private IEnumerator ShowViewData()
    {
        InitButtonsData();
        yield return new WaitForEndOfFrame();
        GetOwnFurnitrueData();
        yield return new WaitForEndOfFrame();
        GetOwnFurnitureCardData();
        yield return new WaitForEndOfFrame();
        GetTypeAndIndexIsNotNormal();
        yield return new WaitForEndOfFrame();
        InitOwnFurnitureCards();
        yield return new WaitForEndOfFrame();
        UpdateFaceAndTitleData();
        yield return new WaitForEndOfFrame();
        Guider();
        InitTypeCnt();
    }

    public override void InitData()
    {
        // While the newbie guide is open the card list and grid are not rebuilt here.
        Guider();
        if (isGuider == false)
        {
            GetOwnFurnitureCardData();
            InitOwnFurnitureCards();
        }
    }

    public void Guider()
    {
        // Checks sub-guide 14 first, then records whether the guide view opened; when it did, the
        // guide instance is handed this view.
        UserInstance.CheckSubGuide(14);
        isGuider = NewbieGuideView.Open() == true;
        if (isGuider)
        {
            NewbieGuideView.Instance.upgradeView = this;
        }
    }

    /// <summary>
    /// 获取类型与位置是否存在
    /// </summary>
    private void GetTypeAndIndexIsNotNormal()
    {
        // A false isNormal means the controller asked for a specific itemId. The flag is reset at
        // once, so the request is handled only one time. curIndex becomes that item's position in
        // its category list, or -1 from FindIndex when it is not there.
        if (!GetController().isNormal)
        {
            GetController().isNormal = true;

            //获取家私的详细信息
            HouseItem item = XmlSysConfig.houseItem.Where(a => a.id == GetController().itemId).FirstOrDefault();
            if (item != null)
            {
                //如果是默认家私 则返回
                if (Global.IsDefalutFurniture(item.id))
                {
                    return;
                }

                //获取中文 对应的 英文标识
                string key;
                if (GetKeyByValue(item.typeDesc, out key))
                {
                    //判断是否在字典里存在该键名
                    if (dollHouseItemList.ContainsKey(key))
                    {
                        //取出该键名
                        List<DollHouseItem> items = dollHouseItemList[key];

                        //获取该物体的Index
                        curIndex = items.FindIndex(a => a.itemId == GetController().itemId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 添加中文 与 英文对照表
    /// </summary>
    private void AddEnglishVSChinese()
    {
        // The table is filled only once, because Dictionary.Add throws on a key that is already
        // present. The order of its entries is the order the button, label and position lists are
        // paired with by index.
        if (typeDic.Count != 0)
        {
            return;
        }
        typeDic.Add("wall", "墙纸");
        typeDic.Add("floor", "地板");
        typeDic.Add("windows", "窗户");
        typeDic.Add("carptet", "地毯");
        typeDic.Add("sofa", "座椅");
        typeDic.Add("desk", "桌子");
        typeDic.Add("cabinet", "柜子");
        typeDic.Add("bed", "床");
        typeDic.Add("hanging", "挂饰");
        typeDic.Add("plant", "植物");
        typeDic.Add("other", "其他");
    }

    /// <summary>
    /// 通过value 取出相应的key值
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private bool GetKeyByValue(string value,out string key)
    {
        // When nothing matches, FirstOrDefault returns a default KeyValuePair whose Value is null,
        // and that is the not-found signal. The search is a linear scan over values, so "床" yields
        // "bed".
        var result = typeDic.Where(a => a.Value == value).FirstOrDefault();
        if (result.Value != null)
        {
            key = result.Key;
            return true;
        }
        key = string.Empty;
        return false;
    }

    /// <summary>
    /// 初始化按钮数据
    /// </summary>
    private void InitButtonsData()
    {
        // The category table must exist before the buttons are bound, and buttonList needs one
        // entry per table entry (eleven), or the indexing throws.
        AddEnglishVSChinese();

        orgButtonPos.Clear();

        int index = 0;
        foreach (var item in typeDic)
        {
            //存储初始坐标
            orgButtonPos.Add(buttonList[index].transform.localPosition);

            DollItem dt = buttonList[index].GetComponent<DollItem>();
            // Key ties the button to its category. id is its index into orgButtonPos and
            // buttonList, which InitDetailTypeData uses to place the piece grid.
            dt.Key = item.Key;
            dt.id = index;

            //添加事件
            UIEventListener.Get(buttonList[index].gameObject).onClick = OnClickTypeButton;
            index++;
        }
    }

   /// <summary>
   /// 初始化家私数量
   /// </summary>
    private void InitTypeCnt()
    {
        // A category with no owned pieces has no dictionary entry and shows "( 0 )"; three beds
        // show "( 3 )".
        int index = 0;
        foreach (var item in typeDic)
        {
            int cnt = 0;
            if (dollHouseItemList.ContainsKey(item.Key) == true)
            {
                cnt = dollHouseItemList[item.Key].Count;
            }
            labelList[index].text = "( " + cnt + " )";
            index++;
        }
    }

    /// <summary>
    /// 点击相应的类型按钮回调
    /// </summary>
    /// <param name="go"></param>
    public void OnClickTypeButton(GameObject go)
    {
        DollItem item = go.GetComponent<DollItem>();

        if (item != null)
        {
            //判断是否点击了上次点击的类型
            if (item.Key == curType)
            {
                // Clicking the category that is already open collapses it instead of rebuilding
                // it.
                PackUpList();
            }
            else
            {
                InitDetailTypeData(item);
            }
        }
    }
    /// <summary>
    /// 初始化相对应类型的详细数据
    /// </summary>
    /// <param name="dItem"></param>
    public void InitDetailTypeData(DollItem dItem, int tmpIndex = 0)
    {
        // tmpIndex must be a valid position in the category list, because the selected item id is
        // read at that index further down.
        dollItem = dItem;
        //判断该字典里是否存在该键名 与 是否有物品
        if (dollHouseItemList.ContainsKey(dollItem.Key) == false ||
            dollHouseItemList[dollItem.Key].Count == 0)
        {
            // An empty category shows the placeholder, clears the name and selection, and
            // collapses the list instead of opening it.
            SetSelectIconShowState(true);
            label_midName.text = string.Empty;
            selectItemId = 0;
            PackUpList();
            return;
        }
        
        //图标中间显示
        SetSelectIconShowState(false);

        curType = dollItem.Key;

        // lastIndex is reset to 0 because the grid is rebuilt from scratch, so no earlier child is
        // still marked.
        curIndex = tmpIndex;

        //最后索引
        lastIndex = 0;
        int cnt = dollHouseItemList[dollItem.Key].Count;

        //销毁子物体
        GameTool.DeleteGridChild(grid_furniture);

        //调整宫格位置
        Vector3 orgPos = orgButtonPos[dollItem.id];
        // The piece grid sits 70 units below the clicked button and keeps its own x position.
        orgPos.y -= 70;
        orgPos.x = grid_furniture.transform.localPosition.x;
        grid_furniture.transform.localPosition = orgPos;

        // 初始预制体物品数据
        for (int i = 0; i < dollHouseItemList[dollItem.Key].Count; i++)
        {
            GameObject go = NGUITools.AddChild(grid_furniture, item_furniture);
            go.SetActive(true);

            FurnitureItem fur = go.GetComponent<FurnitureItem>();
            // index is the piece's position in its category list, the same value that curIndex and
            // lastIndex refer to.
            fur.index = i;
            fur.upgradeView = this;
            fur.Init(dollHouseItemList[dollItem.Key][i]);
        }

        //UpdateButtonsPos
        int line = (cnt % 3 == 0 ? cnt / 3 : cnt / 3 + 1);
        UpdateButtonPos(dollItem.id, line);

        //附着选择状态
        selectItemId = dollHouseItemList[dollItem.Key][curIndex].itemId;
        SetFurGridItemSelectState();
    }

    /// <summary>
    /// 滚动列表到中间
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private IEnumerator ScrollToMiddle(int index)
    {
        // Centering is switched on only for this move. Two end-of-frame waits pass before the
        // child at the category index is picked and centered.
        center.enabled = true;

        //优化显示
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Transform t = scrollview_furniture.transform.GetChild(index);

        center.CenterOn(t);

        StartCoroutine(DestroyUICenter());
    }

    private IEnumerator DestroyUICenter()
    {
        // After one second the centering component is switched off, so it stops pulling the scroll
        // view back.
        yield return new WaitForSeconds(1);

        center.enabled = false;
    }

    /// <summary>
    /// 获取拥有家私物品数据
    /// </summary>
    private void GetOwnFurnitrueData()
    {
        // Rebuilt from the player's house item list. An entry is skipped when it has no config, a
        // type below 900, a category text missing from typeDic, or one of the six default floor
        // and wall textures. Everything else is grouped under its English key in list order.
        dollHouseItemList.Clear();
        List<DollHouseItem> house = UserInstance.instance.playerExtra.houseItemList;

        //筛选
        foreach (var dollItem in house)
        {
            HouseItem item = XmlSysConfig.houseItem.Where(a => a.id == dollItem.itemId).FirstOrDefault();
            if (item !=null)
            {
                //不是 家私物品
                if (item.type < 900)
                {
                    continue;
                }

                string typeDecs;
                //获取中文 对应的 英文标识
                //默认楼盘 是 墙壁与地板 无法被升级
                if (GetKeyByValue(item.typeDesc, out typeDecs) == false 
                    || item.texture.Equals("default floor_101") 
                    || item.texture.Equals("default floor_201") 
                    || item.texture.Equals("default floor_301")
                    || item.texture.Equals("default wall_101")
                    || item.texture.Equals("default wall_201")
                    || item.texture.Equals("default wall_301"))
                {
                    continue;
                }
                else
                {
                    if (!dollHouseItemList.ContainsKey(typeDecs))
                    {
                        dollHouseItemList.Add(typeDecs, new List<DollHouseItem>());
                    }
                    //添加数据
                    dollHouseItemList[typeDecs].Add(dollItem);
                }
            }
        }
    }

    /// <summary>
    /// 获取拥有家私卡片数据
    /// </summary>
    private void GetOwnFurnitureCardData()
    {
        // Each qualifying pack (goods id 9000 or above, with a house config, not a default piece)
        // is added once per unit of goodsCount, as the same Pack reference. Each copy goes before
        // the first card of lower quality. For example, A (quality 3, count 2) gives [A,A]; then B
        // (quality 5, count 2) gives [B,A,A] and then [B,B,A,A].
        furnitureCards = new List<Pack>();
        foreach (var item in UserInstance.instance.playerExtra.packList)
        {
            //id小于9000 则代表不为家私卡
            if (item.goodsId < 9000)
            {
                continue;
            }
            else
            {
                //获取该家私卡的数据
                HouseItem h = Global.GetHouseItem(item.goodsId);
                if (h != null)
                {
                    //如果有默认家私 则跳过
                    if (Global.IsDefalutFurniture(item.goodsId))
                    {
                        continue;
                    }

                    //拿到该物体的 稀有度
                    ItemBase i = Global.GetItemBaseById(item.goodsId);

                    // tarIndex keeps the insert position found by the first searched copy of this
                    // pack. Once nextIndex equals this goods id, later copies break out of the
                    // search at once and reuse that position, so copies stay together.
                    int tarIndex = -1;

                    int nextIndex = -1;

                    for (int x = 1; x <= item.goodsCount; x++)
                    {
                        if (furnitureCards.Count == 0)
                        {
                            furnitureCards.Add(item);
                        }
                        else
                        {
                            //比较稀有度
                            for (int j = 0; j < furnitureCards.Count; j++)
                            {
                                //和自身比较 则退出    通过稀有度来确定插入的位置
                                if (nextIndex == item.goodsId)
                                {
                                    break;
                                }
                                //获取对比的 稀有度数据
                                ItemBase data = Global.GetItemBaseById(furnitureCards[j].goodsId);
                                if (data != null && i.quality > data.quality)
                                {
                                    tarIndex = j;
                                    break;
                                }
                            }
                            nextIndex = item.goodsId;
                            //添加数据
                            if (tarIndex == -1)
                            {
                                furnitureCards.Add(item);
                            }
                            else
                            {
                                furnitureCards.Insert(tarIndex, item);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初始化玩家拥有的家私卡
    /// </summary>
    private void InitOwnFurnitureCards()
    {
        //清除物体
        GameTool.DeleteGridChild(grid_debir);

        // Switches between the card scroll view and the no-furniture panel before the grid
        // children are made; each child is named after its card index.
        UpdateNoFurnitureObject(furnitureCards.Count);

        for (int i = 0; i < furnitureCards.Count; i++)
        {
            GameObject go = NGUITools.AddChild(grid_debir, item_debir);
            go.name = i + string.Empty;
            go.SetActive(true);
            FurnitureItem f = go.GetComponent<FurnitureItem>();

            cachFurnitureItem.Add(item_debir);
            f.index = i;
            f.upgradeView = this;
            f.Init(furnitureCards[i]);
        }
    }
    /// <summary>
    /// 更新玩家拥有的家私卡
    /// </summary>
    private void UpdatOwFurnitureCards()
    {
        // Reuses the existing grid children instead of destroying them. Extra children are created
        // when there are more cards, and surplus ones are deactivated from the end. For example, 8
        // children and 5 cards re-initialize children 0-4 and deactivate 7, 6 and 5.
        if (grid_debir == null)
        {
            return;
        }
        //父节点物体个数
        int allChildCnt = grid_debir.transform.childCount;
        //之前 与 现在的物体 数量差     = 排序物体
        int subChildCnt = allChildCnt - furnitureCards.Count;
        //显示物体
        for (int i = 0; i < furnitureCards.Count; i++)
        {
            FurnitureItem f;
            //如果之前物体个数 小于 现在物体 上的 则 添加物体
            if (i >= allChildCnt)
            {
                GameObject go = NGUITools.AddChild(grid_debir, item_debir);
                go.SetActive(true);
                f = go.GetComponent<FurnitureItem>();
            }
            else
            {
                f = grid_debir.transform.GetChild(i).GetComponent<FurnitureItem>();
            }
            f.name = i + string.Empty;
            f.index = i;
            f.upgradeView = this;
            f.Init(furnitureCards[i]);
        }

        //若有多余物体 则禁用显示 注：禁用可显著提高效率
        if (subChildCnt > 0)
        {
            for (int i = 1; i <= subChildCnt; i++)
            {
                int count = allChildCnt - i;
                GameObject go = grid_debir.transform.GetChild(count).gameObject;
                go.SetActive(false);
            }
        }
        //重置位置
        grid_debir.GetComponent<UIGrid>().repositionNow = true;
        srollview_left.ResetPosition();

        UpdateNoFurnitureObject(furnitureCards.Count);
    }

    private void UpdateNoFurnitureObject(int cnt)
    {
        // The card scroll view shows only when there is at least one card; otherwise the
        // no-furniture panel shows.
        bool state = cnt > 0 ? true : false;
        ScrollViewParent.SetActive(state);
        NoFurniture.SetActive(!state);
    }
    /// <summary>
    /// 更新脸面和称号显示
    /// </summary>
    private void UpdateFaceAndTitleData()
    {
        //脸面数值
        label_totalFace.text = UserInstance.UserData.face.ToString();
        //称号
        sprite_title.spriteName = GameTool.GetFaceTitle(UserInstance.UserData.sex, UserInstance.UserData.faceLevel);
    }

    /// <summary>
    /// 更新升级预制体数据
    /// </summary>
    private void InitUpgradeSelectCards()
    {
        // Rebuilds the strip of chosen cards from selIdList. Each card after the first takes
        // depths above the previous child's frame: a frame depth of 10 gives bg 12, icon 13 and
        // frame 14, so later cards draw over earlier ones.
        GameTool.DeleteGridChild(grid_add);
        int index = 0;
        foreach (var c in selIdList)
        {
            GameObject go = NGUITools.AddChild(grid_add, item_add);
            go.SetActive(true);
            FurnitureItem f = go.GetComponent<FurnitureItem>();
            ItemBase i = Global.GetItemBaseById(c.Value);
            if (i != null)
            {
                if (index > 0)
                {
                    Transform t = grid_add.transform.GetChild(index - 1);
                    if (t != null)
                    {
                        FurnitureItem f2 = t.GetComponent<FurnitureItem>();
                        if (f2 != null)
                        {
                            //增加层级
                            f.sprite_frame.depth = f2.sprite_frame.depth + 4;
                            //增加层级
                            f.sprite_bg.depth = f2.sprite_frame.depth + 2;
                            //增加层级
                            f.textrue_icon.depth = f2.sprite_frame.depth + 3;
                        }
                    }
                }
                //更新背景数据
                f.SetFrameBG(i);
            }
            index++;
        }
    }

    /// <summary>
    /// 更新按钮坐标
    /// </summary>
    /// <param name="index"></param>
    /// <param name="line"></param>
    private void UpdateButtonPos(int index, int line)
    {
        // All buttons first go back to their saved positions. Only the clicked category uses the
        // "classification1" sprite.
        for (int i = 0; i < orgButtonPos.Count; i++)
        {
            buttonList[i].transform.localPosition = orgButtonPos[i];

            string spriteName = index == i ? "classification1" : "classification2";
            buttonList[i].GetComponent<UISprite>().spriteName = spriteName;
        }

        // Zero lines only hides the no-choice object. InitDetailTypeData always passes at least
        // one line, since it returns early on an empty category.
        if (line == 0)
        {
            noChoiceItem.SetActive(false);
            return;
        }
        noChoiceItem.SetActive(true);

        float orgOffset = 150;
        int subY = 85;
        // The first button after the opened one drops by 150 plus 85 for each extra row, and each
        // later button sits 50 below the one before it. With 3 lines the gap is 150 + 2*85 = 320.
        float actualOffset = orgOffset + (line - 1) * subY;

        //更新位置 翻版问题
        //点击位置的下一个物体 上移
        for (int i = index + 1; i < orgButtonPos.Count; i++)
        {
            Vector3 pos = buttonList[i - 1].transform.localPosition;
            pos.y -= i == index + 1 ? actualOffset : 50;
            buttonList[i].transform.localPosition = pos;
        }

        //如果位置相对较高则 把list 移动到 可点击 到范围内
        if (index > 4)
        {
            //移动到相应物品位置
            StartCoroutine(ScrollToMiddle(index));
        }
    }

    /// <summary>
    /// 收回整个列表
    /// </summary>
    private void PackUpList()
    {

        //清除当前类型
        curType = string.Empty;
        // With curType cleared just above, the next click on any category, including the one just
        // closed, opens it through InitDetailTypeData.
        label_midName.text = string.Empty;
        selectItemId = 0;
        //清除当前物体
        GameTool.DeleteGridChild(grid_furniture);
        //重置按钮位置
        for (int i = 0; i < orgButtonPos.Count; i++)
        {
            buttonList[i].transform.localPosition = orgButtonPos[i];
        }
        //重置滚动条位置
        RestScrollPos();
        //启用中心显示状态
        SetSelectIconShowState(true);
    }

    /// <summary>
    /// 设置选择图标显示状态
    /// </summary>
    /// <param name="state"></param>
    private void SetSelectIconShowState(bool state)
    {
        //影藏升级物品
        obj_noFurniture.SetActive(state);
        // true shows the placeholder and hides the piece panel and the middle icon; false does the
        // reverse.
        obj_hasFurniture.SetActive(!state);

        item_upgrade.gameObject.SetActive(!state);

        // Any chosen cards belong to the previous target, so the selection is dropped and the card
        // grid refreshed.
        if (selIdList.Count > 0)
        {
            selIdList.Clear();
            UpdatOwFurnitureCards();
        }
    }

    /// <summary>
    /// 重置滚动条位置
    /// </summary>
    private void RestScrollPos()
    {
        //位置
        Vector3 pos = scrollview_furniture.transform.localPosition;
        // The panel moves to y 5 while the clip offset is set to -5, so the two changes offset
        // each other. ResetPosition then snaps the content back to its start.
        pos.y = 5;
        scrollview_furniture.transform.localPosition = pos;
        //裁切位置
        Vector2 clipPos = scrollview_furniture.GetComponent<UIPanel>().clipOffset;
        clipPos.y = -5;
        scrollview_furniture.GetComponent<UIPanel>().clipOffset = clipPos;

        scrollview_furniture.ResetPosition();
    }

    /// <summary>
    /// 更新中心悬浮图标显示
    /// </summary>
    private void UpdateSelectIconToMidById()
    {
        if (selectItemId == 0)
        {
            return;
        }
        
        // FURNITURE_EXP-n is read as the total experience needed to reach level n. The preview
        // level comes from GetLevel using the current experience plus the selected cards'
        // experience, except at level 20 and above.
        int percent = 0;
        ItemBase i = Global.GetItemBaseById(selectItemId);
        item_upgrade.SetFrameBG(i);

        label_midName.text = i.name;

        //获取该物体的家私详细属性
        DollHouseItem dollhouse = Global.GetHouseItmeBaseById(selectItemId);
        if (dollhouse != null)
        {
            //取出累计的增加exp
            GetChangeExp();
            //当前真实的Level
            int realLevel = dollhouse.level < 20 ? GetLevel(dollhouse.level, dollhouse.exp + changeExp) : dollhouse.level;
            string key = "FURNITURE_EXP-" + 20;
            int lastExp = GetFuncMallDataByKey(key);
            //处理脸面加成数据 是否升级的问题
            int a = dollhouse.exp + changeExp < lastExp ? 1 : 0;
            key = "FURNITURE_EXP-" + (realLevel + a);
            int curExp = GetFuncMallDataByKey(key);

            //等级
            label_lv.text = dollhouse.level.ToString();
            label_addLv.text = realLevel.ToString();

            //脸面
            key = "RARE_INCREASE_FACE-" + i.quality;
            // Face is RARE_START_FACE plus level times RARE_INCREASE_FACE for the item's quality.
            // With start 10 and increase 5, going from level 2 to 4 previews 20 → 30.
            int config = GetFuncMallDataByKey("RARE_START_FACE-" + i.quality);
            int showFace = config + dollhouse.level * GetFuncMallDataByKey(key);
            label_face.text = showFace.ToString();

            showFace = config + realLevel * GetFuncMallDataByKey(key);
            label_addFace.text = showFace.ToString();

            //经验条目
            label_exp.text = (dollhouse.exp + changeExp) + "/" + curExp;
            //进度条
            int exp = dollhouse.exp + changeExp;
            // Integer percent, later scaled to 0..1: 150 experience out of 400 gives 37 and a bar
            // value of 0.37.
            percent = ((exp) * 100) / curExp;

            //升级消耗金币
            label_gold.text = consGold.ToString();

            //进度条
            progressBar.value = percent * 0.01f;

        }
    }
    /// <summary>
    /// 获取真实level
    /// </summary>
    /// <param name="level"></param>
    /// <param name="newExp"></param>
    /// <returns></returns>
    private int GetLevel(int level, int newExp)
    {
        // Recurses up one level at a time while the total experience reaches the next threshold.
        // It stops when that level's key is missing (-1). For example, level 3 with 500
        // experience, thresholds 300 for level 4 and 600 for level 5, returns 4.
        int realLevel = level;
        string key = "FURNITURE_EXP-" + (level + 1);
        int beyondExp = GetFuncMallDataByKey(key);
        if (beyondExp < 0)
        {
            return realLevel;
        }
        if (newExp >= beyondExp)
        {
            realLevel = GetLevel(level + 1, newExp);
        }

        return realLevel;
    }

    /// <summary>
    /// 计算所选卡片增加的经验值与消耗的金币
    /// </summary>
    private void GetChangeExp()
    {
        // Both totals start at zero, so with no cards chosen they stay 0. Each chosen card adds
        // the RARE_EXP and RARE_COST values for its quality; a missing key adds -1.
        changeExp = 0;
        consGold = 0;
        string key;
        foreach (var h in selIdList)
        {
            ItemBase i = Global.GetItemBaseById(h.Value);
            if (i != null)
            {
                //每一个物品总共增加的经验值
                key = "RARE_EXP-" + i.quality;
                changeExp += GetFuncMallDataByKey(key);

                //每一个物品总耗费的金币
                key = "RARE_COST-" + i.quality;
                consGold += GetFuncMallDataByKey(key);
            }
        }
    }

    /// <summary>
    /// 通过XML 里的ID属性 获取相应的value值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private int GetFuncMallDataByKey(string key)
    {
        // A missing key returns -1, which GetLevel treats as no further level, and a null entry
        // returns 0. Otherwise the entry's price field serves as the configured number.
        if (XmlSysConfig.FuncMall.ContainsKey(key) == false)
        {
            return -1;
        }
        FuncMall f = XmlSysConfig.FuncMall[key];
        if (f == null)
        {
            return 0;
        }
        return f.price;
    }
    /// <summary>
    /// 设置附着状态
    /// </summary>
    private void SetFurGridItemSelectState()
    {
        //如果有 升级家票的选择  则清除该物品
        if (selIdList.Count > 0)
        {
            // Cards chosen for the previous target are re-initialized in the grid and the
            // selection is dropped, so a newly picked piece starts with no cards chosen.
            UpdatOwFurnitureCards();
        }
        selIdList.Clear();
        //清除升级卡片
        GameTool.DeleteGridChild(grid_add);

        //选中物体附着图标
        UIGrid grid = grid_furniture.GetComponent<UIGrid>();
        if (grid != null)
        {
            // Marks the current piece and refreshes the middle panel, then unmarks the previous
            // one only if it differs, so lastIndex always points at the marked child.
            Transform t = SetItemState(grid, true, curIndex);
            UpdateSelectIconToMidById();

            //上次索引有则清楚
            if (lastIndex != curIndex)
            {
                SetItemState(grid, false, lastIndex);
                lastIndex = curIndex;
            }
        }
    }

    /// <summary>
    /// 设置点击状态  点击的属性层级会增加 故选择顺序会发生改变
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="state"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    private Transform SetItemState(UIGrid grid, bool state, int index)
    {
        // UIGrid.GetChild can return null, and then nothing is marked; the transform is returned
        // either way.
        Transform t = grid.GetChild(index);
        if (t != null)
        {
            FurnitureItem f = t.GetComponent<FurnitureItem>();
            f.sprite_select.gameObject.SetActive(state);
        }
        return t;
    }

    /// <summary>
    /// 更新选择卡片数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="index"></param>
    /// <param name="state"></param>
    private void UpdateSelCardsIdData(int id, int index, bool state)
    {
        // selIdList maps a card's position in furnitureCards to its goods id, so two copies of one
        // pack are separate entries. Add throws if that position is already chosen; deselecting a
        // position that is not present does nothing.
        if (state == false)
        {
            selIdList.Remove(index);
            return;
        }
        else
        {
            selIdList.Add(index, id);
        }
    }

    #region 点击回调事件

    /// <summary>
    /// 点击家私回调
    /// </summary>
    /// <param name="id"></param>
    public void OnClickFurItem(int id, int index)
    {
        // Selecting another piece goes through SetFurGridItemSelectState, which also drops any
        // cards chosen for the old piece.
        curIndex = index;
        selectItemId = id;
        SetFurGridItemSelectState();
    }

    /// <summary>
    /// 点击家私卡片
    /// </summary>
    public void OnClickFurCardsItem(int id, int index, bool state)
    {
        // The selection is updated before the strip is rebuilt and the preview recalculated, since
        // both read selIdList.
        UpdateSelCardsIdData(id, index, state);
        InitUpgradeSelectCards();
        UpdateSelectIconToMidById();
    }

    /// <summary>
    /// 点击快速放置卡片
    /// </summary>
    public void OnClickQuickPutCardsButton()
    {
        if (furnitureCards.Count == 0)
        {
            GlobalManager._instance.msgToastController.Show("没有可放入的家私卡!!!");
            return;
        }
        UIGrid grid = grid_debir.GetComponent<UIGrid>();
        for (int i = 0; i < furnitureCards.Count; i++)
        {
            // Fills the selection in card-list order, highest rarity first, up to 10 in total and
            // skipping positions already chosen. With 2 already chosen and 15 cards, 8 more are
            // added. The card grid's child order is assumed to match furnitureCards.
            if (selIdList.Count >= 10)
            {
                break;
            }
            if (selIdList.ContainsKey(i) == true)
            {
                continue;
            }
            selIdList.Add(i, furnitureCards[i].goodsId);

            Transform t = grid.GetChild(i);
            FurnitureItem f = t.GetComponent<FurnitureItem>();
            f.selectState = true;
            f.obj_mask.SetActive(true);
            f.sprite_select.gameObject.SetActive(true);
        }
        //更新升级add
        InitUpgradeSelectCards();

        //更新selectIcon
        UpdateSelectIconToMidById();
    }
    /// <summary>
    /// 点击查看按钮
    /// </summary>
    public void OnClickCheckButton()
    {
        // Opens the information screen on panel 2 in a new window; closing it returns to this
        // module.
        ArmyInformationController ai = new ArmyInformationController();
        ai.forceNoStaticTop = new Boolable(false);
        ai.OverrideClickClose = () => UIManager.instance.BackModuleFromWin(ai);
        ai.defalutPanel = 2;
        UIManager.instance.NextMoudleForNewWin(ai);

    }
    /// <summary>
    /// 点击图鉴按钮
    /// </summary>
    public void OnClickPhotoButton()
    {
        HandBookController ai = new HandBookController();
        ai.type = 1;
        UIManager.instance.NextMoudleForNewMoudle(ai);
    }
    /// <summary>
    /// 点击升级按钮
    /// </summary>
    public void OnClickUpgradeButton()
    {
        //判断是否可以升级
        if (JudgeUpgradeCondition())
        {
            // The face level and face are saved before the request, so DelayDestroy can tell
            // whether the upgrade raised the face level.
            List<int> needIds = new List<int>();
            foreach (var i in selIdList)
            {
                needIds.Add(i.Value);
            }
            upgrade.lv = UserInstance.UserData.faceLevel;
            upgrade.face = UserInstance.UserData.face;
            new ReqDollHouse().UpLevel(UpgradeCallBack, selectItemId, needIds);
        }
    }

    /// <summary>
    /// 第一次升级 家私调用 (在第一次家私布局 会调用不一样的接口与协议号)
    /// </summary>
    public void OnFirstUpgradeFurniture()
    {
        // Used during the guide. It skips JudgeUpgradeCondition and sends the request through the
        // guide request type, with the same callback.
        List<int> needIds = new List<int>();
        foreach (var i in selIdList)
        {
            needIds.Add(i.Value);
        }
        upgrade.lv = UserInstance.UserData.faceLevel;
        upgrade.face = UserInstance.UserData.face;
        new ReqGuide().UpHouseItemLevel(UpgradeCallBack, selectItemId, needIds);
    }

    /// <summary>
    /// 升级回调
    /// </summary>
    /// <param name="dollHouseItem"></param>
    private void UpgradeCallBack(DollHouseItem dollHouseItem)
    {
        // A null reply does nothing. Gold and card use are reported before any rebuild clears
        // selIdList, and consGold still holds the value from the last preview.
        if (dollHouseItem != null)
        {
            GameTool.PlaySoundEffect("uiCommon/JsUp");

            //玩家损失金币
            GlobalManager.instance.dataEyeController.GoldLost(DataEyeController.ProduceSource.UpgradeFurniture, consGold);

            //消耗道具
            foreach (var item in selIdList)
            {
                GlobalManager.instance.dataEyeController.ItemConsume(item.Value, 1, DataEyeController.ProduceSource.UpgradeFurniture);
            }

            //更新升级的物件
            for (int i = 0; i < UserInstance.instance.playerExtra.houseItemList.Count; i++)
            {
                // Only the first entry with the same item id is replaced; the rebuilt lists are
                // read from this updated house list.
                if (UserInstance.instance.playerExtra.houseItemList[i].itemId == dollHouseItem.itemId)
                {
                    UserInstance.instance.playerExtra.houseItemList[i] = dollHouseItem;
                    break;
                }
            }
            //重新初始化家私数据
            GetOwnFurnitrueData();
            //刷新 家私卡数据
            GetOwnFurnitureCardData();
            //刷新数据
            InitDetailTypeData(dollItem, curIndex);

            //刷新背包卡
            UpdatOwFurnitureCards();

            selIdList.Clear();

            UpdateFaceAndTitleData();

            //显示升级动画
            panel_animation.SetActive(true);

            StartCoroutine(DelayDestroy());
        }
    }

    /// <summary>
    /// 延时销毁 动画卡片
    /// </summary>
    private IEnumerator DelayDestroy()
    {
        // Waits three seconds for the animation. A face level change or an open guide leads to the
        // face-change screen with the old level; otherwise a success toast shows.
        yield return new WaitForSeconds(3);

        bool isShow = true;

        //判断是否升级成功 但未升阶 然后跳到脸面上升界面
        if (isGuider || upgrade.lv != UserInstance.UserData.faceLevel)
        {
            isShow = false;
            FaceChangeController fc = new FaceChangeController();
            fc.beforeLv = upgrade.lv;
            fc.isGuider = isGuider;
            UIManager.instance.NextMoudleForNewWin(fc);
        }

        if (isShow)
        {
            GlobalManager._instance.msgToastController.Show("升级成功!!!");
        }

        //关掉动画面板
        panel_animation.SetActive(false);
        //清除升级卡片
        GameTool.DeleteGridChild(grid_add);
        yield return null;
    }

    /// <summary>
    /// 判断升级条件
    /// </summary>
    /// <returns></returns>
    private bool JudgeUpgradeCondition()
    {
        //判断物品是否达到等级上限
        DollHouseItem dollhouse = Global.GetHouseItmeBaseById(selectItemId);
        // Checks run in this order: level cap 20, then gold, then the card selection. With no
        // cards chosen consGold is 0, so the gold check passes and the selection message shows.
        if (dollhouse != null)
        {
            if (dollhouse.level == 20)
            {
                GlobalManager._instance.msgToastController.Show(" 家私卡达到最大的等级");
                return false;
            }
        }

        //判断升级消耗 金币 是否充足
        if (consGold > UserInstance.UserData.gold)
        {
            // Offers a dialog whose confirm button starts the gold purchase; cancel does nothing.
            GlobalManager.instance.messageController.Show(string.Empty, "Your moon is not enough, go buy now!", "前往", "取消",
            () =>
            {

                /*去买金币*/
                GlobalManager.instance.buyGoldEnergyController.BuyGold(null);
            },
            null);

            return false;
        }

        //判断是否选择了卡片
        if (selIdList.Count == 0)
        {
            GlobalManager._instance.msgToastController.Show("请选择家私卡片再升级!!!");
            return false;
        }
        //进入判断
        return true;
    }

    /// <summary>
    /// 获取服务器 家私物体数据
    /// </summary>
    public void OnClickUpgradeIcon()
    {

        //放置物体数据
        if (dollHouseData == null)
        {
            // The placed-item request goes out only while dollHouseData is null.
            // GetHouseDataByCallBack stores the reply for later opens.
            dollHouseData = new List<DollHouseItem>();
            new ReqDollHouse().QueryOthersHouseItems(GetHouseDataByCallBack, UserInstance.UserData.playerId);
        }
        DollHouseItem bf = Global.GetHouseItmeBaseById(selectItemId);
        SingleFurnitureInfoController f = new SingleFurnitureInfoController();
        f.isShowUpgrade = false;
        f.itemBase = Global.GetItemBaseById(selectItemId);
        f.dollhouseList = dollHouseData;
        if (bf != null)
        {
            f.level = bf.level;
        }
        UIManager.instance.NextMoudleForNewWin(f);

    }
    /// <summary>
    /// 获取详细放置家私数据
    /// </summary>
    /// <param name="list"></param>
    private void GetHouseDataByCallBack(List<DollHouseItem> list)
    {
        // Replaces the list with the server's placed-item data for this player.
        dollHouseData = list;
    }

    /// <summary>
    /// 点击合成按钮
    /// </summary>
    public void OnClickCompoundButton()
    {
        GotoHelper.OnClickCompound(null);
    }
    public void OnClickShopButton()
    {
        GotoHelper.OnClick_Shop(1);
    }
    public void OnClickCardsButton()
    {
        GotoHelper.OnClick_Magic();
    }

    #endregion

    //退出时候
    public override void ClickHome()
    {
        // Destroys the pet pre-fight 3D object if one is still alive and clears the reference
        // before the normal home handling.
        if (PetPreFightView.Instance != null && PetPreFightView.Instance.goFight3D != null)
        {
            GameObject.Destroy(PetPreFightView.Instance.goFight3D);
            PetPreFightView.Instance.goFight3D = null;
        }
        base.ClickHome();
    }
}
