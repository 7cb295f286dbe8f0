/// <summary>
/// Per-character entries used by the script records: index picks a character within a team and
/// state names its clip. Protecters also carry damage plus a counter clip and its damage, and buff
/// entries name their team.
/// </summary>
public class SubScript_Attacker {
	public int index;
	public AnimState state;
	public StructorSkill extrSkill;
}
public class SubScript_SkillDispatcher {
	public int index;
	public AnimState state;
	public StructorSkill skill;
}
public class SubScript_Protecter {
	public int index;
	public AnimState state;
	public float damage;
	public AnimState counterState;
	public float counterDamage;
}
public class SubScript_Buff {
	public int charactorIndex;
	public int teamIndex;
	public SkillType buffType;
	public AnimState state;
	public float buffValue;
	public bool isLastRound;
}
