/*
 * End-of-battle screen for PVP. InitView reads BattleInstance's battle result and the stored
 * opponent info to fill in win/lose labels, names, head sprites and one reward item per award. A
 * click on the screen registers a return scene chosen by battle type, then loads the Main level.
 */
using UnityEngine;

[PrefabAttr("PVPEnd/Prefab_PVPEnd")]
public class PVPEndController : EasyBaseController<PVPEndView>
{

}
public class PVPEndView : EasyBaseView<PVPEndController>
{
    public UISprite slefHead;//自己头像
    public UISprite rivalHead;//对手头像

    public UILabel labSlefName;//自己名字
    public UILabel labRivalName;//对手名字
    public UILabel labSelfLabel;//自己胜负标签
    public UILabel labRivalLabel;//对手胜负标签
    public UILabel labInfo;//提示信息
    public UIGrid propGrid;//奖励
    public GameObject good;

    public override void InitView()
    {
        BattleField bf = BattleInstance.Field;

        //胜负标签显示控制
        if (bf.result.leftWin)
        {
            labSelfLabel.text = "胜利";
            labRivalLabel.text = "失败";
        }
        else
        {
            labSelfLabel.text = "失败";
            labRivalLabel.text = "胜利";
        }
        //显示姓名
        labSlefName.text = UserInstance.UserData.name;
        // With no opponent info, the rival's name and head sprite are set to empty strings.
        labRivalName.text = BattleInstance.instance.PVP_FIGHT_INFO != null ? BattleInstance.instance.PVP_FIGHT_INFO.name : string.Empty;
        //显示头像
        slefHead.spriteName = bf.result.mvpRoleId.ToString();
        rivalHead.spriteName = BattleInstance.instance.PVP_FIGHT_INFO != null ? 
            BattleInstance.instance.PVP_FIGHT_INFO.playerId.ToString() : string.Empty;
        //显示奖励物品
        foreach (Award aw in bf.result.list)
        {
            // Each award gets its own copy of the good prefab, and its GoodsOnClick holds that
            // award.
            GameObject goo = NGUITools.AddChild(propGrid.gameObject, good);
            GoodsOnClick gc = goo.GetComponent<GoodsOnClick>();
            gc.aw = aw;
        }
    }
    /// <summary>
    /// 点击屏幕回到对应场景
    /// </summary>
    public void OnClick()
    {
        Debug.Log("onclick ang other");
        TurnBack();
        ABHleper.LoadLevel("Main");
    }
    /// <summary>
    /// PVP_WAR returns to the search screen, while PVP_REV and PVP_REPLAY both return to the email
    /// screen. Any other battle type registers no return scene.
    /// </summary>
    private void TurnBack()
    {
        switch (BattleInstance.instance.BATTLE_TYPE)
        {
            case RoleExecuteType.PVP_WAR:
                UIManager.TurnBackScene(typeof(PVPSearchController).Name, null);
                break;
            case RoleExecuteType.PVP_REV:
                UIManager.TurnBackScene(typeof(EmailController).Name, null);
                break;
            case RoleExecuteType.PVP_REPLAY:
                UIManager.TurnBackScene(typeof(EmailController).Name, null);
                break;
        }
    }
}
