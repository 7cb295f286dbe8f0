/*
 * Shows an item's detail popup: Init looks up the item's config by goodsId and fills the name,
 * description, acquisition and use labels, sell price and icon. The get-way and consume-way
 * buttons pass the config's module strings to Goto, which opens the matching window or only logs,
 * and clicking the background hides the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// 获取奖励道具
/// </summary>
public class PropInfo : MonoBehaviour {


    public UISprite ico;//道具背景图片
    public UILabel name;//道具名字
    public UILabel info;//道具信息

    public UISprite bg;//背景
    public UILabel getWay1;//获取途径1
    public UILabel getWay2;//获取途径2
    public UILabel conWay1;//消耗途径1
    public UILabel conWay2;//消耗途径2

    public UIButton btnSell;//出售按钮
    public UILabel sell;//出售金币数量
    public UILabel useWay;//道具用途

    private Pack item;//当前道具
    private ItemBase ib;//当前道具配置

    private static Dictionary<string, int> atm;//模块id

    void Start()//关闭窗口
    {
        UIEventListener.Get(bg.gameObject).onClick = go =>
        {
            gameObject.SetActive(false);
        };
    }

    /// <summary>
    /// The config is looked up afresh on each call and stays null when no entry has this goodsId.
    /// </summary>
    public void Init(Pack item)//初始化数据
    {
        this.item = item;
        
        ib = null;
        //查询当前道具的配置信息
        ib = XmlSysConfig.ItemList.Where(a => a.id == item.goodsId).FirstOrDefault();
        // Falls back to sprite "1" when the atlas has no sprite named after the goodsId.
        ico.spriteName = GameTool.ExistenceSprite(ico, item.goodsId.ToString()) ? item.goodsId.ToString() : "1";
        if (ib != null)//如果道具在配置里存在
        {
            name.text = ib.name;//道具名字
            info.text = ib.info;//道具信息

            //获得途径
            getWay1.text = ib.gotName1;
            getWay2.text = ib.gotName2;

            //消耗途径
            conWay1.text = ib.useName1;
            // The second use label always shows the sell text, whatever the config holds.
            conWay2.text = "出售";

            //出售价格
            if (ib.canSell > 0)
            {
                sell.text = "出售价格：" + ib.sellGold;
                btnSell.isEnabled = true;
            }
            else
            {
                sell.text = "出售价格：无法出售";
                btnSell.isEnabled = false;
            }

            useWay.text = "道具用途：" + ib.useName1;
           
        }
        else 
        {
            // For an item missing from config, getWay2, conWay1 and conWay2 are not reset and keep
            // the text from the previous item.
            name.text = string.Empty;
            info.text = string.Empty;
            getWay1.text = string.Empty;
            sell.text = "出售价格：无法出售";
            btnSell.isEnabled = false;
            useWay.text = "道具用途：";
        }
    }
    
    public void GetWay1()//获取途径1
    {
        
        Debug.Log("获得途径1");
        // The get-way and consume-way handlers do nothing when Init found no config.
        if (ib != null)
        {
            Goto(ib.gotModule1);

        }
    }
    public void GetWay2()//获取途径2
    {
        Debug.Log("获得途径2");
        if (ib != null)
        {
            Goto(ib.gotModule2);
        }
    }
    public void ConsumeWay1()//消耗途径1
    {
        Debug.Log("消耗途径1");
        if (ib != null)
        {
            Goto(ib.useModule1);
        }
    }
    /// <summary>
    /// Always routes to "SHOP", which only logs.
    /// </summary>
    public void ConsumeWay2()//消耗途径2   //出售
    {
        Goto("SHOP");
    }
    /// <summary>
    /// Receives the gates the server found for the item; a null or empty list shows a message
    /// instead of opening the loot window, which otherwise gets the item id and the list.
    /// </summary>
    private void GetGate(List<GateSimple> list)//获取关卡列表入口
    {
        if (list == null || list.Count <= 0)
        {
            GlobalManager.instance.messageController.Show("没有找到对应副本\n重新选择道具~~(+v+)!");
            return;
        }
        GateLootController contro = new GateLootController();
        contro.propId = item.goodsId;
        contro.gateList = list;
        UIManager.instance.NextMoudleForNewWin(contro);
       
    }
    /// <summary>
    /// Maps a module string to a destination: "PVE" asks the server for gates that drop the item
    /// and continues in GetGate, "PVP" replaces the current module with a PVP search for the item,
    /// "ROLE" and "PVPGEM" open their modules, the other listed cases only log, and unknown strings
    /// do nothing.
    /// </summary>
    private void Goto(string way)//入口
    {
        switch (way)
        {
            case "PVE":
                ReqCareer reqCareer = new ReqCareer();
                reqCareer.QueryGateLoot(GetGate, item.goodsId);
                break;
            case "PVP":
                //直接跳转界面
                PVPSearchController tmpControllor = new PVPSearchController();
                tmpControllor.propId = item.goodsId;
                UIManager.instance.ToNextMudelRemoveBefore(tmpControllor);
                Debug.Log("去pvp");
                break;
            case "SHOP":
                Debug.Log("出售");
               
                break;
            case "STARPVE":
                Debug.Log("开始pve");
                break;
            case "COMBINE1":
                Debug.Log("合成1");
                break;
            case "COMBINE2":
                Debug.Log("合成2");
                break;
            case "COMBINE3":
                Debug.Log("合成3");
                break;
            case "COMBINE4":
                Debug.Log("合成4");
                break;
            case "ROLE":
                UIManager.instance.NextMoudle(new RoleController());
                Debug.Log("角色2");
                break;
            case "PVPGEM":
                ChooseRoleController contro = new ChooseRoleController();
                contro.executeType = RoleExecuteType.PVP_PROP_DEF;
                UIManager.instance.NextMoudle(contro);
                Debug.Log("pvp防守  法阵镶嵌");
                break;
        }

    }


}
