/*
 * Detail popup for a gate. InitView takes the chosen GateDefine and MapSelect from the controller.
 * It then fills name, description, stamina cost, daily count, gold and exp, and reward icons from
 * normal or elite loot, depending on mapSelect.common. Star icons and guajiButton come from the
 * player's career entry for the gate, and the button shows at 3 stars. Pressing a reward icon
 * spawns a tip prefab, and releasing it destroys the tip. RequestCallBack stores battle state in
 * BattleInstance and opens the pre-battle loading screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class TranscriptButtonDescription : BaseView
{
    private const int pos_z = -150;//适应UI层级打开界面时稳定设置z轴
    public UILabel name;//副本名字
    public UILabel description;//副本简介
    public UILabel battleNum;//战斗力

    public GameObject goods;//奖励物品
    public GameObject goodsFather;

    List<WeightAward> listAward;

    public UIButton guajiButton;    //挂机按钮
    public UIButton battleButton;   //开始战斗

    public UILabel tips;

    public List<UISprite> starList;//星级list

    private GameObject objTemp;
    private string objName;

    List<SectionInfo> siList;

    List<GateDefine> list;

    GateDefine gateDefine;

    MapSelect mapSelect;

    public List<UISprite> sprite_Reward_List;
    public UILabel label_Gold;
    public UILabel label_Role_Exp;
    public UILabel label_Team_Exp;
    public UILabel label_Consume;
    public UILabel label_Times;
    public UISprite sprite_Times;

    GateLoot gateLoot;

    GameObject prefabLoadObj;
    GameObject prefabAddObj;

    bool isElite = false;

    public GameObject obj_hot_animation;
    public GameObject obj_title_bg;

    // Use this for initialization
    public override void InitView()
    {
        //适应UI层级打开界面时稳定设置z轴
        Vector3 pos = transform.localPosition;
        pos.z = pos_z;
        transform.localPosition = pos;

        // The controller must be a TranscriptButtonDescriptionController with CurrDefine and
        // mapSelect set before InitView.
        gateDefine = (controller as TranscriptButtonDescriptionController).CurrDefine;

        Debug.LogError("gate: ------" + gateDefine.gateId);

        mapSelect = (controller as TranscriptButtonDescriptionController).mapSelect;

        if (gateDefine != null)
        {
            DisplayMessage();
        }
    }

    //显示面板的信息
    public void DisplayMessage()
    {
        if (gateDefine != null)
        {
            name.text = string.Empty + gateDefine.name;
            description.text = string.Empty + gateDefine.description;

            // mapSelect.common picks normal loot. Any other case picks elite loot and adds the hot
            // animation under the title background.
            if (mapSelect.common)
            {
                isElite = false;
                gateLoot = gateDefine.normal;
                listAward = gateDefine.normal.itemList;//奖励物品
            }
            else
            {
                gateLoot = gateDefine.elite;
                listAward = gateDefine.elite.itemList;
                isElite = true;
                NGUITools.AddChild(obj_title_bg, obj_hot_animation);
            }
            IstantiateGoods(isElite);
        }

        //显示星星个数
        siList = UserInstance.instance.PlayerCareer.careerInfo;

        // Each matching entry, in list order, resets and reapplies the stars, so the last match
        // decides what shows.
        foreach (var item in siList)
        {
            if (item.gateId == gateDefine.gateId)
            {
                for (int i = 0; i < starList.Count; i++)
                {
                    starList[i].gameObject.SetActive(false);
                }
                // item.star must not exceed starList.Count; 3 stars need 3 sprites.
                for (int i = 0; i < item.star; i++)
                {
                    starList[i].gameObject.SetActive(true);
                }

                //判断是否达到三星级，来判断是否能够挂机
                if (mapSelect.common)
                {
                    // Normal mode checks star and elite mode checks eliteStar; at 3 or more,
                    // guajiButton appears.
                    guajiButton.gameObject.SetActive(item.star >= 3);
                }
                else
                {
                    guajiButton.gameObject.SetActive(item.eliteStar >= 3);
                }
            }
        }
    }

    //初始化奖励物品

    private void IstantiateGoods(bool isElite)
    {
        //普通和精英消耗

        if (isElite)
        {
            // Only elite mode shows the daily count and its sprite.
            label_Consume.text =
              Global.gameWorldConfig.vitElite + string.Empty;

            label_Times.text = string.Empty + Global.gameWorldConfig.eliteDaily;
            sprite_Times.gameObject.SetActive(true);
            label_Times.gameObject.SetActive(true);
        }
        else
        {
            sprite_Times.gameObject.SetActive(false);
            label_Times.gameObject.SetActive(false);
            label_Consume.text =
               Global.gameWorldConfig.vitNormal + string.Empty;
        }

        label_Gold.text = string.Empty + gateLoot.gold;
        label_Role_Exp.text = string.Empty + gateLoot.roleExp;
        label_Team_Exp.text = string.Empty + gateLoot.exp;
        //奖励
        for (int i = 0; i < listAward.Count; i++)
        {
            sprite_Reward_List[i].gameObject.SetActive(true);

            // The sprite name is the item id as text, e.g. item 1001 gives sprite "1001".
            sprite_Reward_List[i].spriteName = string.Empty + listAward[i].itemId;

            objTemp = sprite_Reward_List[i].gameObject;

            objTemp.AddComponent<UIEventListener>();
            UIEventListener.Get(objTemp).onPress = ShowPorpDetailInfo;
        }
    }

    //显示提示信息
    private void ShowPorpDetailInfo(GameObject go, bool bl)
    {

        // The tip prefab is loaded once and cached. A press spawns a copy under the pressed icon
        // and moves tips near the pointer; a release destroys the copy.
        if (prefabLoadObj == null)
        {
            prefabLoadObj = UIManager.instance.Load("UIPrefab/CommPropTips/Prefab_Comm_Prop_Tips");
        }

        if (bl)
        {
            prefabAddObj = NGUITools.AddChild(go, prefabLoadObj);

            prefabAddObj.SetActive(true);

            RightKeyMouseClick();
        }
        else
        {
            if (prefabAddObj != null)
            {
                prefabAddObj.SetActive(true);
                Destroy(prefabAddObj);
                prefabAddObj = null;
            }
        }
    }

    private void RightKeyMouseClick()
    {
        // The pointer goes from screen to world space through the UI camera, then into this view's
        // local space. It is then raised 80 units so the tip sits above the pointer.
        Vector3 curPos = Input.mousePosition;
        Vector3 mousePos = UICamera.mainCamera.ScreenToWorldPoint(curPos);
        //转换屏幕坐标到物体本地坐标
        Vector3 mouse = transform.InverseTransformPoint(mousePos);
        mouse.y += 80;
        tips.transform.localPosition = mouse;
    }

    public void OnReturnClick()
    {
        ClickBack();
    }

    #region test for war

    //开始挑战
    public void MakeWar()
    {
        ReqBattle reqBattle = new ReqBattle();
    }

    //挂机按钮
    public void HangOn()
    {
        GlobalManager.instance.messageController.Show("敬请期待........!");
    }

    /// <summary>
    /// 1 marks elite and 0 normal. Setting Field lets the controller's DoShow record the star
    /// result when this screen shows again.
    /// </summary>
    public void RequestCallBack(BattleField bf)
    {
        BattleInstance.instance.CURR_BATTLE_GATEID = gateDefine.gateId;
        BattleInstance.instance.CURR_BATTLE_MODEL = isElite ? 1 : 0;
        BattleInstance.Field = bf;

        new BattleBeforeLoadingController() { battleType = RoleExecuteType.PVE_WAR }.TurnBattle();
    }
    /// <summary>
    /// Opens the lineup screen in ATTACK mode as the next module.
    /// </summary>
    public void OnClickBattile()
    {
        LineUpController ctrl = new LineUpController();
        ctrl.lineUpType = LineUpType.ATTACK;
        UIManager.instance.NextMoudle(ctrl);
    }

    #endregion
}
