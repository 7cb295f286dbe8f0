/*
 * Data records for the steps of a battle script. Each subclass constructor sets the base type
 * field to its matching ScriptType, so a reader can switch on type and then cast. Attack pairs one
 * attacker with one protecter, Together_Attack pairs several attackers with one, and Skill pairs
 * one dispatcher with a list of protecters. Clear and Stat name a dispatcher and receiver indexes,
 * and Buff holds a list of per-character entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class Script {
	public int id;
	public ScriptType type;
}

public class Script_Attack : Script{
	public SubScript_Attacker attacker;
	public SubScript_Protecter protecter;
	public int attackTeamIndex;
	public int protecterTeamIndex;

	public Script_Attack() {
		type = ScriptType.attack;
	}
}

public class Script_Buff : Script{
	/// <summary>
	/// This list and the other lists below start as null until assigned.
	/// </summary>
	public List<SubScript_Buff> sssb;
	
	public Script_Buff() {
		type = ScriptType.buff;
	}
}
public class Script_Clear : Script{
	public int dispatcherIndex;
	public List<int> reciverIndex;
	public int attackTeamIndex;
	public AnimState state;
	public SkillType clearType;
	
	public Script_Clear() {
		type = ScriptType.clear;
	}
}

public class Script_Skill : Script{
	public SubScript_SkillDispatcher attacker;
	public List<SubScript_Protecter> protecters;
	public int attackTeamIndex;
	public int protecterTeamIndex;
	
	public Script_Skill() {
		type = ScriptType.skill;
	}
}

public class Script_Stat : Script{
	public int dispatcherIndex;
	public List<int> reciverIndex;
	public int attackTeamIndex;
	public AnimState state;
	public SkillType statType;
	public float statValue;
		
	public Script_Stat() {
		type = ScriptType.Stat;
	}
}
public class Script_Together_Attack : Script{

	public List<SubScript_Attacker> attackers;
	public SubScript_Protecter protecter;
	public int attackTeamIndex;
	public int protecterTeamIndex;
	
	public Script_Together_Attack() {
		type = ScriptType.togetherAttack;
	}

}
