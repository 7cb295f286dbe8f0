/// <summary>
/// One entry of end-of-battle statistics; type holds one of the three constants below.
/// </summary>
public class BattleEndData
{
    public const int BATTLE_DATA_TYPE_DAMAGE = 1;
    public const int BATTLE_DATA_TYPE_HATRED = 2;
    public const int BATTLE_DATA_TYPE_TREATMENT = 3;

    public BattleTempTinyRole role;
    public int value;
    public int type;
}
