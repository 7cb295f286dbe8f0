/// <summary>
/// Pairs a role config with the player's copy, plus ownership, level, rebirth and team state, for
/// the roster.
/// </summary>
public class TempRole {
	public RoleConfig master;
	public RoleConfig loli;
	public PlayerRole role;
	public RoleConfig roleConfig;
	public PlayerBook book;
	public int weight;
	public int roleType;
	public int level;
	public int roleClass;
	public int roleId;
	public int isHave;
	public int rebirth;
	public bool isInBattle = false;
}
