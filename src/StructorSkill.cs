/*
 * Skill payloads keyed by skillType: Stat adds one value, Buff adds a round count and a value, and
 * Damage adds nothing.
 */
using UnityEngine;

public class StructorSkill {
	public SkillType skillType;

}

public class StructorDamage : StructorSkill {

}

public class StructorStat : StructorSkill {
	public float statValue;
}

public class StructorBuff : StructorSkill {
	public int rounds;
	public float buffValue;
}
