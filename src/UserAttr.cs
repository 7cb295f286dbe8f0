/*
 * Helpers for PlayerRoleAttr: Minus gives the per-field change between two roles' attr, and
 * ToString builds a short text of an attribute set.
 */
using UnityEngine;

public class UserAttr
{
	public UserAttr()
	{
	}
	
	public static PlayerRoleAttr Minus(PlayerRole old, PlayerRole current)
	{
		// Each field, fighting included, is current minus old, so a rise gives a positive value:
		// attack going from 120 to 150 gives 30.
		return new PlayerRoleAttr{attack = current.attr.attack - old.attr.attack, 
			defence = current.attr.defence - old.attr.defence, 
			maxhp = current.attr.maxhp - old.attr.maxhp,
			speed = current.attr.speed - old.attr.speed,
			hit = current.attr.hit - old.attr.hit,
			hitRes = current.attr.hitRes - old.attr.hitRes,
			crit = current.attr.crit - old.attr.crit,
			critRes = current.attr.critRes - old.attr.critRes,
			fighting = current.attr.fighting - old.attr.fighting
		};
	}
	

	public static string ToString(PlayerRoleAttr attr)
	{
		// Zero fields are left out and each listed one ends with ", ", while fighting is always
		// appended last. Example: attack 30, fighting 12 and the rest 0 give atk:30, fighting:12.
		string s = string.Empty;
		if (attr.attack != 0)
		{
			s += "atk:" + attr.attack + ", ";
		}
		if (attr.defence != 0)
		{
			s += "defence:" + attr.defence + ", ";
		}
		if (attr.maxhp != 0)
		{
			s += "maxhp:" + attr.maxhp + ", ";
		}
		if (attr.speed != 0)
		{
			s += "speed:" + attr.speed + ", ";
		}
		if (attr.hit != 0)
		{
			s += "hit:" + attr.hit + ", ";
		}
		if (attr.hitRes != 0)
		{
			s += "hitRes:" + attr.hitRes + ", ";
		}
		if (attr.crit != 0)
		{
			s += "crit:" + attr.crit + ", ";
		}
		if (attr.critRes != 0)
		{
			s += "critRes:" + attr.critRes + ", ";
		}
		s += "fighting:" + attr.fighting;
		return s;
	}
}
