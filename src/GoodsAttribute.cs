/*
 * Purchase popup for one mall good. init fills the name, owned count, description and unit cost
 * from the Mall record, and the plus and minus handlers change buyNum before UpdateDataByCnt
 * redraws the count and total cost. OnClickBuy then takes one of three routes: run the supplied
 * callback only, combine pieces through CompoundView, or send a shop purchase request after limit
 * and diamond checks. The server reply lands in CallBackBuyGoods, which shows what was obtained
 * and then, one frame later through delayCallback, fires the callbacks and closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
[AppearEffect(AppearType.SHRINK, true)]
public class GoodsAttribute : EasySmallView{

    public static GoodsAttribute Instance;
    public UILabel lbName;
    public UILabel lbNum;
    public UILabel lbDes;
    public UILabel lbBuyCount;
    public UILabel lbCost;  
    public UISprite cost;
    public GameObject BtnBuy;
    public GameObject buyCountBlock;
    public UIButton plusTenGo;
    public UIButton plusOne;
    public UIButton MinusOne;
    Mall mMall;
    public PropItem propItem;
    /// <summary>
    /// The code only branches on the value 2, which enables limit clamping in the plus handlers and
    /// the combine route in OnClickBuy.
    /// </summary>
    public int sourcesType = 0;  //0:普通购买，1.碎片合成购买
    System.Action callBack;
    public System.Action<int> callBackWhitParam;
    bool isShowPlus;
    public bool isTopFlag;
    public List<GameObject> giftItems = new List<GameObject>();
    public int buyNum = 1;

    public enum buyFormSources
    {
        shop,
        compound
    }

    public void init(Mall mall, int type, System.Action back, bool isShowPlusTen = true)
    {
        // A null mall returns before anything is assigned, so the view keeps its previous state
        // and Instance is not updated.
        if (mall == null)
        {
            return;
        }
        Instance = this;
        mMall = mall;
        sourcesType = type;
        callBack = back;
        buyNum = 1;

        isShowPlus = isShowPlusTen;

        SetSingleBuy(isShowPlusTen);
       
        Pack pack = Global.playerExtra.packList.Find(delegate(Pack a)
            {
                return a != null && a.goodsId == mMall.goodsId;
            });

        int count = pack == null ? 0 : pack.goodsCount;
        // The currency icon sprite is "-" plus the cost type, e.g. cost type 2 selects sprite
        // "-2".
        string costtype = "-" + mMall.costType.ToString();
        string descstr = string.Empty;
        // goodType 4 is a bundle: its award string is parsed and shown in the gift slots, filling
        // as many as the smaller of award count and slot count, e.g. three awards and two slots
        // show only the first two.
        if (mMall.goodType == 4)
        {
            descstr = "购买将会获得：";
            if (mMall.tinyAwardConfig != null)
            {
                List<Award> Awardlist = new List<Award>();
                Awardlist = stringToAwardList(mMall.tinyAwardConfig.awardInfo);
                for (int i = 0; i < Awardlist.Count && i < giftItems.Count;i++ )
                {
                    giftItems[i].GetComponent<PropItem>().InitTexture(Awardlist[i]);
                    UIEventListener.Get(giftItems[i]).onPress = GlobalManager._instance.commTipsController.Show;
                    UIEventListener.Get(giftItems[i]).parameter = Awardlist[i].itemId + ",1";
                    giftItems[i].SetActive(true);
                }
            }
        }
        else if (mMall.goodsId > 3000 && mMall.goodsId < 4000)
        {
            int tmpId = (mMall.goodsId - 3000) / 10;
            RoleConfig roleConfig = XmlSysConfig.roleList.Find((RoleConfig a) =>
                {
                    return a.id == tmpId;
                });
            if (roleConfig != null)
            {
                mMall.name = roleConfig.name;
                descstr = roleConfig.description;
            }
        }
        else
        {
            ItemBase itembase = Global.GetItemBaseById(mMall.goodsId);
            if (itembase != null) descstr = itembase.info;
        }
        lbName.text = mMall.name;
        lbNum.text = LocalizationManager.GetInstance.Get("shop:hascount", count);
        lbDes.text = descstr;
        lbCost.text = mMall.cost.ToString();
        if (cost != null)
            cost.spriteName = costtype;
        propItem.InitTexture(mMall);
       
        UpdateDataByCnt();  
    }

    public void SetSingleBuy( bool flag=false)
    {
        // Only the false case changes anything: the count block moves to x = -4, keeping its y and
        // z, and the three step buttons are hidden.
        if ( flag == false)
        {
            //不显示十连抽
            buyCountBlock.transform.localPosition = new Vector3(-4, buyCountBlock.transform.localPosition.y, buyCountBlock.transform.localPosition.z);
            plusTenGo.gameObject.SetActive(false);
            plusOne.gameObject.SetActive(false);
            MinusOne.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Parses "type,itemId,num" entries separated by ';', e.g. "1,1005,3;2,0,100" gives two awards;
    /// null or empty input returns an empty list, and an entry with fewer than three parts throws.
    /// </summary>
    public static List<Award> stringToAwardList(string s)
    {
        List<Award> temp = new List<Award>();
        if (string.IsNullOrEmpty(s))
        {
            return temp;
        }
        string[] args = s.Split(';');
        for (int i = 0; i < args.Length; i++)
        {
            string[] tmp = args[i].Split(',');
            Award award = new Award();
            award.type = ParseIntOrZero(tmp[0]);
            award.itemId = ParseIntOrZero(tmp[1]);
            award.num = ParseIntOrZero(tmp[2]);
            temp.Add(award);
        }
        return temp;
    }
    static int ParseIntOrZero(string s)
    {
        // Only an exactly empty part becomes 0; any other non-numeric text makes int.Parse throw.
        if (s == string.Empty)
        {
            return 0;
        }
        else
        {
            return int.Parse(s);
        }
    }
    public void OnClickPlusOne()
    {
        if (sourcesType == 2)
        {
            // Adds 1 only while the result stays within limitNum, e.g. limit 5 and buyNum 5 stays
            // 5; other source types have no cap here.
            buyNum += buyNum + 1 <= mMall.limitNum ? 1 : 0;
        }
        else
        {
            buyNum++;
        }
        UpdateDataByCnt();
    }
    public void OnClickPlusTen()
    {
        if (sourcesType == 2)
        {
            // Clamps to the limit, e.g. buyNum 7 with limit 10 becomes 10 instead of 17.
            if (buyNum + 10 <= mMall.limitNum)
            {
                buyNum += 10;
            }
            else
            {
                buyNum = mMall.limitNum;
            }
        }
        else
        {
            buyNum += 10;
        }
        UpdateDataByCnt();
    }
    public void OnClickMinusOne()
    {
        buyNum += buyNum >= 2 ? -1 : 0;
        UpdateDataByCnt();
    }
    void UpdateDataByCnt()
    {
        if (mMall != null)
        {
            lbBuyCount.text = buyNum.ToString();
            lbCost.text = (mMall.cost * buyNum).ToString();
        }
    }
    
    public void OnClickBuy()
    {
        // This route neither sends a request nor closes the popup.
        if (isShowPlus == false) //分解界面的买
        {
            if (callBack != null)
            {
                Debug.LogError("guider ........");
                callBack();
            }
            return;
        }
        if (isShowPlus && callBack == null && sourcesType == 2)  //合成界面
        {
            // Closes only after combining; with no CompoundView, or a count over limitNum, the
            // click is ignored and the popup stays open.
            if (CompoundView.Instance != null && buyNum <= mMall.limitNum)
            {
                CompoundView.Instance.CombinePiece(buyNum);
                Close();
            }
            return;
        }
        // limitType 0 means no cap; otherwise earlier purchases count too, e.g. 3 already bought
        // with limit 5 allows buying 2 but rejects 3.
        if (mMall.limitType == 0 || mMall.buyNum + buyNum <= mMall.limitNum)
        {
            int consume = buyNum * mMall.cost;
            if (mMall.costType == 2 && consume > UserInstance.UserData.diamond)
            {
                GlobalManager.GoToBuyDiamond();
                return;
            }
            ReqMall req = new ReqMall();
            req.BuyMallGood(CallBackBuyGoods, mMall.mallId, buyNum);
        }
        else
        {
            GlobalManager.instance.messageController.Show("Purchase quantity exceeds purchase limit");
        }
    }

    void CallBackBuyGoods(List<Award> list)
    {
        // An empty reply shows nothing, runs no callbacks and leaves the popup open.
        if (list.Count > 0)
        {
            GlobalManager.instance.dataEyeController.ItemBuy(list, mMall.cost * buyNum, mMall.costType,DataEyeController.ProduceSource.ShopMall);
            for (int i = 0; i < list.Count; i++)
            {
                // For a goodType 6 good absent from the pack, the single-item reveal replaces the
                // item list message, and the early return means the remaining awards are not shown
                // through messageItemController.
                if (list[i].itemId == mMall.goodsId && mMall.goodType == 6)
                {
                    //家具获得提示
                    List<Pack> packList = UserInstance.instance .playerExtra.packList;
                    Pack pack = packList.Find(delegate(Pack a) { return a.goodsId == mMall.goodsId; });
                    if (pack == null)
                    {
                        GetSingleRoleConroller obg = new GetSingleRoleConroller();
                        obg.RoleId = list[i].itemId;
                        obg.type = GetSingleType.FITMENT;
                        UIManager.instance.NextMoudleForNewWin(obg);
                        StartCoroutine(delayCallback());
                        return;
                    }
                }
            }
            GlobalManager.instance.messageItemController.Show(list);//物品获得显示
            StartCoroutine(delayCallback());
        }
    }
    /// <summary>
    /// 获取道具提示框出现之后再回调
    /// </summary>
    /// <returns></returns>
    IEnumerator delayCallback()
    {
        // callBack runs before callBackWhitParam, which receives the final buyNum, and Close comes
        // last.
        yield return new WaitForEndOfFrame();
        
        if (callBack != null)
        {
            callBack();
        }
        if (callBackWhitParam != null)
        {
            callBackWhitParam(buyNum);        
        }
        Close();
    }

    public void Close()
    {
        for (int i = 0; i < giftItems.Count; i++)
        {
            if (UIEventListener.Get(giftItems[i]).onPress != null)
            {
                UIEventListener.Get(giftItems[i]).onPress -= new UIEventListener.BoolDelegate(GlobalManager.instance.goodsDetailsController.ShowDetails);
            }
            giftItems[i].SetActive(false);
        }

        // Unity destroys the object at the end of the frame, so the isTopFlag branch below still
        // runs.
        Destroy(gameObject);

        if (isTopFlag)
        {
            StaticModelView.Instance.SetLabelState(false);
            StaticModelController.HideStaticMoudle();
        }
    }


}
