/// <summary>
/// The kind of battle being fought (BattleInstance.BATTLE_TYPE): it picks the battle driver
/// (ScenceInit.GetLive), the screen to return to afterwards and the result screens' handling.
/// No number or server value names a member, so the values only follow the declaration order;
/// NONE is first because a fresh BattleInstance (type 0) is treated as no battle.
/// </summary>
public enum RoleExecuteType
{
    NONE,
    PVE_WAR,
    PVP_WAR,
    PVE_HANGING,
    PVE_PROP,
    PVE_PRO_REPAY,
    PVP_DEF,
    PVP_PROP_DEF,
    PVP_REV,
    PVP_REPLAY,
    PVE_STARPVE,
    PVE_CHALLENGE,
    PVP_PK,
    PVP_PK_REPLAY,
    PVP_FREND_PK,
    PVP_ROB,
    PVP_MATCH,
    TEST
}
