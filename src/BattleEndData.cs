/// <summary>
/// 战斗结束后攻击力 恨 治疗 的统计类
/// </summary>
public class BattleEndData
{
    public int roleID;
    public int value;
    /// <summary>
    /// 1 attack, 2 hatred, 3 healing, matching the type values set by the view's buttons.
    /// </summary>
    public int type;
    public RoleInfo role;
}
