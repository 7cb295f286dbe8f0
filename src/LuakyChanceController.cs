
/// <summary>
/// Controller for the relation screen, holding the joined team whose bonuses it lists.
/// </summary>
[PrefabAttr("LuckyChance/Prefab_luckyChance")]
public class LuakyChanceController : EasyBaseController<LuckyChanceView>
{
	public PlayerDefaultRole joinRoles;

	public LuakyChanceController ()
	{
	}
}
