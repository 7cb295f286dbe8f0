using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the state of the current battle as a lazily created singleton; Reset throws it away and
/// starts a fresh one.
/// </summary>
public class BattleInstance
{
    #region member properties
    public long BattleId = 0;
    private static BattleInstance _instance = null;

    /// <summary>
    /// 当前战斗场景ID
    /// </summary>
    public string BATTLE_SCENE_ID = "1";//背景专用 
    public  string  BATTLE_SCENE_BGM=string.Empty;
    /// <summary>
    /// 是否是指引进入战斗,默认不是
    /// </summary>
    public bool IsGuideLoading = false;
    /// <summary>
    /// 当前战斗场景关卡ID
    /// </summary>
    public int CURR_BATTLE_GATEID = -1;//关卡序号
    /// <summary>
    /// 战斗模型字段
    /// 1为单人 2为3v3 3为 3v3 4为6v3 5为boss战模型 6 为 3Vs3TestMode 测试
    /// </summary>
    public int CURR_BATTLE_MODEL;
 
	public int PVP_LEVEL = 10;
    /// <summary>
    /// 战斗战场快照
    /// </summary>
    public BattleField BATTLE_FIELD;
    /// <summary>
    /// 战场站位的第一支精灵
    /// </summary>
    public BattlePosInfo BATTLE_POSINFO;
    /// <summary>
    /// 战斗类型 PVE，PVP...主要是不同的战斗场景下
    /// 需要统一修改队伍站位,目前在BattlePosController
    /// </summary>
    private RoleExecuteType _battle_type;
    /// <summary>
    /// PVP信息
    /// </summary>
    public PvpFightInfo PVP_FIGHT_INFO;
    #endregion




    #region public properties
    /// <summary>
    /// 获得战前单例
    /// </summary>
    public static BattleInstance instance
    {
        get
        {
            // Created on first access, so instance is never null to the caller.
            if (_instance == null)
            {
                _instance = new BattleInstance();
            }

            return _instance;
        }
    }
    
    /// <summary>
    /// 重置当前Instance
    /// </summary>
    /// <returns>The reset.</returns>
    public static BattleInstance Reset()
    {
        _instance = null;

        return instance;
    }
    /// <summary>
    /// 获得／设置战场快照
    /// </summary>
    /// <value>The field.</value>
    public static BattleField Field
    {
        get
        {
            return instance.BATTLE_FIELD;
        }

        set
        {
            instance.BATTLE_FIELD = value;
        }
    }
    /// <summary>
    /// 获得／设置战场左右队站位 
    /// </summary>
    /// <value>The position info.</value>
    public static BattlePosInfo PosInfo
    {
        get
        {
            return instance.BATTLE_POSINFO ;
        }

        set
        {
            instance.BATTLE_POSINFO = value;
        }
    }
    /// <summary>
    /// 设置战斗类型（pve，pvp）这里进行相关逻辑处理
    /// </summary>
    /// <value>The battle type.</value>
    public RoleExecuteType SET_BATTLE_TYPE
    {
        set
        {
            _battle_type = value;
        }
    }
    /// <summary>
    /// 获取战斗类型
    /// </summary>
    /// <value>The type of the battle.</value>
    public RoleExecuteType BATTLE_TYPE
    {
        get
        {
            return _battle_type;
        }
    }
    #endregion

    /// <summary>
    /// 检查是否在PVE
    /// </summary>
    /// <returns><c>true</c>, if PV was ised, <c>false</c> otherwise.</returns>
    public bool IsPVE()
    {
        if (instance.BATTLE_TYPE == RoleExecuteType.PVE_WAR || instance.BATTLE_TYPE == RoleExecuteType.PVE_PROP || 
            instance.BATTLE_TYPE == RoleExecuteType.PVE_PRO_REPAY || instance.BATTLE_TYPE == RoleExecuteType.PVE_CHALLENGE
            || instance.BATTLE_TYPE == RoleExecuteType.PVE_STARPVE)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检查是否是PVP
    /// </summary>
    /// <returns><c>true</c>, if PV was ised, <c>false</c> otherwise.</returns>
    public bool IsPVP()
    {
        if (instance.BATTLE_TYPE == RoleExecuteType.PVP_WAR || instance.BATTLE_TYPE == RoleExecuteType.PVP_REV || instance.BATTLE_TYPE == RoleExecuteType.PVP_REPLAY
            || instance.BATTLE_TYPE == RoleExecuteType.PVP_PK || instance.BATTLE_TYPE == RoleExecuteType.PVP_PK_REPLAY || instance.BATTLE_TYPE == RoleExecuteType.PVP_MATCH || instance.BATTLE_TYPE == RoleExecuteType.PVP_FREND_PK || instance.BATTLE_TYPE == RoleExecuteType.PVP_ROB)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 是否观看战斗录影
    /// </summary>
    /// <returns><c>true</c>, if replay was ised, <c>false</c> otherwise.</returns>
    public bool IsRePlay()
    {
        if (instance.BATTLE_TYPE == RoleExecuteType.PVP_REPLAY || instance.BATTLE_TYPE == RoleExecuteType.PVP_MATCH || instance.BATTLE_TYPE == RoleExecuteType.PVP_ROB || instance.BATTLE_TYPE == RoleExecuteType.PVP_PK_REPLAY)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 创建一个默认集合坐标点BattlePosInfo
    /// </summary>
    public static BattlePosInfo CreatBattlePosInfo(BattleField bf)
    {
        BattlePosInfo bpi = new BattlePosInfo();
        bpi.left = new List<TeamPosInfo>();
        bpi.right = new List<TeamPosInfo>();

        //我方的精灵快照
        TeamPosInfo tpi1 = new TeamPosInfo();
        bpi.left.Add(tpi1);
        tpi1.attackers = new List<Attacker>();

        foreach (Attacker atc in bf.left.attackerSnap)
        {
            tpi1.attackers.Add(atc);
        }


        //敌方精灵快照
        TeamPosInfo tpi2 = new TeamPosInfo();
        bpi.right.Add(tpi2);
        tpi2.attackers = new List<Attacker>();

        foreach (Attacker atc in bf.right.attackerSnap)
        {
            tpi2.attackers.Add(atc);
        }

        if (bf.right != null)
        {
            if (bf.right.pet != null)
            {
                bpi.enemyPetId = bf.right.pet.roleId;//把敌人出战精灵id记录下来，如果是式神就显示式神
            }
        }

        return bpi;
    }
}
