/// <summary>
/// 战斗结束后攻击力 恨 治疗 的统计类
/// </summary>
/// <summary>
/// One entry of end-of-battle statistics; type holds one of the three constants below.
/// </summary>
public partial class BattleEndData
{
    public const int BATTLE_DATA_TYPE_DAMAGE = 1;
    public const int BATTLE_DATA_TYPE_HATRED = 2;
    public const int BATTLE_DATA_TYPE_TREATMENT = 3;

    public int roleID;
    public int value;
    /// <summary>
    /// 1 attack, 2 hatred, 3 healing, matching the type values set by the view's buttons.
    /// </summary>
    public int type;
    public BattleTempTinyRole role;
}
