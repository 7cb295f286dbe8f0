/*
 * Holds the rob screen's state: opponent list, open flag, searched goods id and the compound type
 * and index to restore on close; after the init callback it refreshes the view and starts a
 * search.
 */
using System;using System.Linq;
using System.Collections.Generic;


[PrefabAttr("RobPlayer/Prefab_RobDebirs")]
public class RobPlayerController : EasyBaseController<RobPlayerView>
{
    // 可以抢夺玩家的列表 PvpFightInfo

    public bool hasTeam = true;
    public bool isOpen = true;

    public List<PvpFightInfo> playerList;

    public int goodsId;
    //合成装备的index
    public int index;
    public int type;

    /// <summary>
    /// 初始化之后
    /// </summary>
    /// <param name="model"></param>
    public override void DoinitBack(BaseModel model)
    {
        base.DoinitBack(model);
        view.UpdateCurRobState();
        view.OnClickUpdate();
    }
}
