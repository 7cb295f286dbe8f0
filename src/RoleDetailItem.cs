/*
 * Component used both for an opponent row and for each hero head inside it. Init fills a head from
 * a TinyPlayerRole. OnClickRob checks counts through RobPlayerView.Instance and queries whether
 * robbing is open; RequestRob then starts either the guide fight or a rob fight against roleID,
 * and StartRob hands the result to the battle loading controller.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Role 详细item
/// </summary>
public class RoleDetailItem : MonoBehaviour
{

    #region ui 资源
    public UISprite sprite_frame;
    public UISprite sprite_bg;

    public UISprite sprite_type;
    public UISprite sprite_class;
    public UITexture texture_icon;
    public UISprite sprite_icon;

    public UILabel label_lv;

    public GameObject button_rob;
    public GameObject hasRob;
    //等级A+ 战斗力
    public UILabel label_tname;
    public UILabel label_tfight;
    public UILabel label_tLv;
    //武将列表
    public List<GameObject> roleList;
    #endregion



    public bool isGuider;
    /// <summary>
    /// 抢夺玩家roleID
    /// </summary>

    public long roleID;

    public PvpFightInfo pvpFightInfo;

    ReqPvpSearch reqSear = new ReqPvpSearch();
    ReqBattleRob reqBattle = new ReqBattleRob();
    //初始化信息
    public void Init(TinyPlayerRole role)
    {
        //RoleConfig = 角色数据
        RoleConfig roleDetail = XmlSysConfig.RoleList.Where(a => a.id == role.roleId).FirstOrDefault();
        // Sprite names are cleared first, so a role missing from RoleList shows no class or
        // element icon instead of values left from an earlier Init.
        sprite_class.spriteName = string.Empty;

        sprite_type.spriteName = string.Empty;

        if (roleDetail != null)
        {
            sprite_class.spriteName = "class_" + roleDetail.roleClass;
            // Reads roleDetail.element only when the config lookup found an entry.
            sprite_type.spriteName = "element_" + roleDetail.element;
        }
        label_lv.text = "Lv." + role.level;

        texture_icon.mainTextureLater = "Icos/BigHeadIco/" + role.roleId;
        if (sprite_frame != null)
        {
            // Frame and background names append the phase index from GetIndexByPhase(roleId,
            // rebirth); the null checks let prefabs without these sprites use this component.
            sprite_frame.spriteName = "sheadframe_0" + HeadIconItem.GetIndexByPhase(role.roleId, role.rebirth);
        }
        if (sprite_bg != null)
        {
            sprite_bg.spriteName = "headframe_bg_0" + HeadIconItem.GetIndexByPhase(role.roleId, role.rebirth);
        }
    }

    /// <summary>
    ///点击抢夺 
    /// </summary>
    public void OnClickRob()
    {
        // Without enough counts a dialog offers GoToVip and no query is sent.
        if (!RobPlayerView.Instance.GetEnoughTimes())
        {
            GlobalManager.instance.messageController.Show("次数不足", "次数不足了! 增加VIP等级来获得抢夺次数!", "VIP", "取消", GoToVip, null);
            return;
        }
        reqSear.Query(RequestRob);
    }

    public void GoToVip()
    {
        UIManager.instance.NextMoudle(new ChargeAndVIPController());
    }
    //验证是否可以去抢夺
    public void RequestRob(bool isOpen,PvpSearch pvpSearch)
    {
        // When robbing is closed, the controller's isOpen is set false and the rob view is
        // redrawn, which shows its no-team container.
        if (!isOpen)
        {
            //如果没开启 
            RobPlayerView.Instance.GetController().isOpen = false;
            RobPlayerView.Instance.UpdateCurRobState();
            return;
        }
        // The guide flag is consumed by one request; later clicks use the normal StartFight
        // against roleID.
        if (isGuider)
        {
            ReqGuide reqGuide = new ReqGuide();
            reqGuide.SetContext(StrictContext.GetDefault());
            reqGuide.RobFight(StartRob);
            isGuider = false;
        }
        else
        {
            reqBattle.StartFight(StartRob, roleID);
        }
    }

    public void StartRob(bool enoughProp, BattlePosInfo bpi)
    {
        // When enoughProp is false only a toast appears; otherwise the battle globals are set
        // before TurnBattle starts a PVP_ROB battle.
        if (enoughProp)
        {
            BattleInstance.PosInfo = bpi;
            BattleInstance.instance.PVP_FIGHT_INFO = pvpFightInfo;
          
            BattleBeforeLoadingController controller=new BattleBeforeLoadingController();
            controller.battleType = RoleExecuteType.PVP_ROB;
            controller.TurnBattle();
            return;
        }
        GlobalManager.instance.msgToastController.Show("该玩家没有足够的道具可以抢夺....");
    }

    public void GuiderRob()
    {
        reqSear.Query(RequestRob);
    }
}
