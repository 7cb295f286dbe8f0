/*
 * Computes a role's attributes and fighting score within a lineup given as a PlayerDefaultRole.
 * Init stores the role and gathers bonus attributes, the key one being RelationAttr: the sum of
 * every RelationConf that names this role and whose other listed roles all appear in the lineup's
 * rIds. FullAttr then scales the role's basicAttr by RelationAttr and derives the fighting score,
 * so Init must run before FullAttr. FindAllFighting repeats this for each role id in the lineup
 * and sums the scores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerRoleInfo
{
	public PlayerRole PlayerRole;
	//角色关系
	public PlayerRoleAttr RelationAttr;
	//脸谱/头饰
	public PlayerRoleAttr FaceAttr;
	//宝石
	public PlayerRoleAttr GemAttr;
	public PlayerRoleInfo()
	{
	}
	#region fighting
	/// <summary>
	/// Ids equal to 0 and ids for which UserInstance.MyRole returns null add nothing. Every other
	/// role gets a fresh PlayerRoleInfo, so its relation bonus is computed against the same lineup.
	/// </summary>
	public static int FindAllFighting(PlayerDefaultRole pdr)
	{
		int res =0;
		foreach(var rid in pdr.rIds)
		{
			if(rid==0)
			{
				continue;
			}else
			{
				PlayerRole pr = UserInstance.MyRole(rid);
				if(pr==null)
				{
					continue;
				}
				PlayerRoleInfo pri = new PlayerRoleInfo();
				pri.Init(pdr, pr);
				PlayerRoleAttr prattr = pri.FullAttr();
				res += prattr.fighting;
			}
		}
		return res;
	}
	#endregion
	#region 获取属性
	//初始化
	public void Init(PlayerDefaultRole pdr,PlayerRole pr)
	{
		this.PlayerRole = pr;
		RelationAttr = FindRelationAttr(pdr);
		GemAttr = FindGemAttr(pdr);
		FaceAttr = FindFaceAttr();
	}
	//角色关系加成
	private PlayerRoleAttr FindRelationAttr(PlayerDefaultRole pdr)
	{
		PlayerRoleAttr prattr = new PlayerRoleAttr();
		List<int> rids = pdr.rIds;
		List<int> gids = pdr.gIds;
		if(rids.Contains(this.PlayerRole.roleId))
		{
			List<RelationConf> relas = ShowRoleConf(this.PlayerRole.roleId);
			foreach(var rela in relas)
			{
				if(isActive(this.PlayerRole, pdr, rela))
				{
					prattr = Add(prattr, rela.attr);
				}
			}
		}
		return prattr;
	}
	
	private PlayerRoleAttr FindFaceAttr()
	{
		//脸谱部分已经通过PlayerRole的basicAttr或者belongAttr计算完毕
		//吉祥物还未开发
		return new PlayerRoleAttr();
	}
	
	private PlayerRoleAttr FindGemAttr(PlayerDefaultRole pdr)
	{
		PlayerRoleAttr prattr = new PlayerRoleAttr();
		if(prattr != null)
			return prattr;
		int rIndex = pdr.rIds.IndexOf(this.PlayerRole.roleId);
		if((rIndex >= 0) && (pdr.gIds.Count > rIndex))
		{
			int gemid = pdr.gIds[rIndex];
			FuncMall gemm = XmlSysConfig.FuncMall["GEM_ATTR-" + gemid];
			if(gemm!=null)
			{
				if(gemm.extra =="ATK")
				{
					prattr.attack = gemm.price;
				}
				if(gemm.extra == "DEF")
				{
					prattr.defence = gemm.price;
				}
				if(gemm.extra == "HEAL")
				{
					prattr.maxhp = gemm.price;
				}
				if(gemm.extra == "SPD")
				{
					prattr.speed = gemm.price;
				}
			}
		}
		return prattr;
	}
	#endregion
	#region method
	//显示角色ID有关的Role配
	public static List<RelationConf> ShowRoleConf(int roleId)
	{
		// A relation matches if the role sits in any of its four slots.
		return XmlSysConfig.RelationConf.FindAll (a=>a.role1 == roleId || a.role2 == roleId || a.role3 == roleId || a.role4 == roleId);
	}
	//需激活
	public static bool isActive(PlayerRole pr, PlayerDefaultRole pdr, RelationConf rc)
	{
		List<int> rids = pdr.rIds;
		if(!rids.Contains(pr.roleId))
		{
			return false;
		}
		//判断是否在上阵角色中
		if(!(rc.role1 == pr.roleId || rc.role2 == pr.roleId || rc.role3 == pr.roleId || rc.role4 == pr.roleId))
		{
			return false;
		}
		
		//1-4中，角色001各不相同，并且在上阵角色中
		if(!(rc.role1 == 0 || rids.Contains(rc.role1)))
		{
			return false;
		}
		
		if(!(rc.role2 == 0 || rids.Contains(rc.role2)))
		{
			return false;
		}
		
		if(!(rc.role3 == 0 || rids.Contains(rc.role3)))
		{
			return false;
		}
		
		if(!(rc.role4 == 0 || rids.Contains(rc.role4)))
		{
			return false;
		}
		
		return true;
	}
	#endregion
	
	public PlayerRoleAttr FullAttr()
	{
		// Multi scales attack, defence, maxhp and speed by the bonus with 10000 as base, and adds
		// hit, hitRes, crit and critRes as they are.
		PlayerRoleAttr one = Multi(PlayerRole.basicAttr, RelationAttr);
		//fighting 只取整数部分
		CheckFighting(one);
		return one;
	}
	//检查fighting，不四舍五入，只取整数
	private void CheckFighting(PlayerRoleAttr pra)
	{
		// Example: attack 800, defence 400, maxhp 3800, speed 100 and the four rates at 0 give 100
		// + 50 + 100 + 25 = 275.
		double f = (double)(pra.attack)/8 + (double)(pra.defence)/8 + (double)(pra.maxhp)/38 
			+ (double)(pra.speed)/4 + pra.hit + pra.hitRes + pra.crit + pra.critRes;
		// Scores under 1 become 1, and the cast then drops any fraction, so 275.9 is stored as
		// 275.
		if(f < 1)
		{
			f = 1;
		}
		pra.fighting = (int)f;
	}
	
	#region math method
	public PlayerRoleAttr Add(PlayerRoleAttr p1, PlayerRoleAttr p2)
	{
		return new PlayerRoleAttr{attack=p1.attack+p2.attack,defence=p1.defence+p2.defence,maxhp=p1.maxhp+p2.maxhp,speed=p1.speed+p2.speed,
			hit=p1.hit+p2.hit,hitRes=p1.hitRes+p2.hitRes,crit=p1.crit+p2.crit,critRes=p1.critRes+p2.critRes};
	}
	
	public PlayerRoleAttr Multi(PlayerRoleAttr p1, PlayerRoleAttr p2)
	{
		// Example: attack 500 with a bonus attack of 1500 gives 500 * 11500 / 10000 = 575; a zero
		// bonus leaves the stat unchanged.
		return new PlayerRoleAttr{attack=(p1.attack*(10000+p2.attack))/10000,defence=(p1.defence*(10000+p2.defence))/10000,maxhp=(p1.maxhp*(10000+p2.maxhp))/10000,speed=(p1.speed*(10000+p2.speed))/10000,
			hit=p1.hit+p2.hit,hitRes=p1.hitRes+p2.hitRes,crit=p1.crit+p2.crit,critRes=p1.critRes+p2.critRes};
	}
	#endregion
}
