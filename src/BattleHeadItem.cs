/*
 * Drives one battle head: portrait, health bar and up to four buff icons. Init links it to a
 * Charactor, which keeps it as headState. AddBuff picks the grid by battle type and side, and
 * icons are named by buff id so RemoveBuff can find them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleHeadItem : MonoBehaviour
{
	public UISprite headFrame;
	public UISprite headIco;
	public UISlider bloodBar;
	public GameObject buffIco;
	public GameObject skillIco;
	public UIGrid buffUp;
	public UIGrid buffDown;
	public UIGrid buffRight;
	public UIGrid buffBoss;
	public UIGrid skillBoss;
	public int maxHp = 0;
	int currHp = 0;
	public Charactor chara;
	List<GameObject> buffList = new List<GameObject>(); 
	/// <summary>
	/// The setter stores any value, null included; only the icon update is skipped for null.
	/// </summary>
	BattleTempTinyRole role;
	public BattleTempTinyRole Role
	{
		get{ return role;}
		set
		{ 
				if(value != null)
						headIco.spriteName = value.tinyRole.modelId + "";
						role = value;
		}
	}

	/// <summary>
	/// Sets max and current HP to the character's hpMax, truncated to int; SetHp scales the bar
	/// against that maximum.
	/// </summary>
	public void Init(Charactor chara)
	{
		if (chara == null)
		{
			Debug.LogError("chara is null");
			return;
		}
		
		this.chara = chara;
		this.chara.headState = this;
		
		maxHp = (int)chara.hpMax;				
		currHp = (int)chara.hpMax;
		headIco.spriteName = chara.roleInfo.modelId + "";
	}
	//改变buffpos  改变玩家显示BUFF位置
	public void ChangeBuffPos()
	{
		if(buffList != null)
		{
			for( int i = 0 ; i < buffList.Count; i ++)
			{
				buffList[i].transform.parent = buffRight.transform;
			}
			buffRight.Reposition();
		}
	}
	public void AddBuff(int buffId)
	{
		// Keeps at most four icons: the oldest is removed by parsing its name back to its buff id.
		if(buffList.Count >= 4)
		{
			RemoveBuff(int.Parse(buffList[0].name));
		}
		GameObject buff = null;
		//终极战为Right列表
		if (BattleInstance.Field.terminal)
		{
			if (chara.isLeft)
			{
				buff = NGUITools.AddChild(buffRight.gameObject, buffIco);
			}
			else
			{
				buff = NGUITools.AddChild(buffBoss.gameObject, buffIco);
			}
		}
		else
		{
			//是己方为Down列表
			if (chara.isLeft)
			{
				buff = NGUITools.AddChild(buffDown.gameObject, buffIco);
			}
			else//否为Up列表
			{
				buff = NGUITools.AddChild(buffUp.gameObject, buffIco);
			}
		}
		if (buff != null)
		{
			buff.SetActive(true);
			buff.name = buffId + "";
			buffList.Add(buff);
			// Repositions all grids, since the icon may have gone into any of them.
			buffUp.Reposition();
			buffDown.Reposition();
			buffRight.Reposition();
			if (buffBoss != null)
			{
				buffBoss.Reposition();
			}
		}
	}

	public void RemoveBuff(int buffId)
	{
		// Removes only the first icon with a matching id and only if its grid confirms the
		// removal.
		for (int i = 0; i < buffList.Count; i ++)
		{
			if(buffList[i].name == buffId + "")
			{
				if (buffList[i].transform.parent.GetComponent<UIGrid>().RemoveChild(buffList[i].transform))
				{
					Destroy(buffList[i].gameObject);
					buffList.RemoveAt(i);
				}
				break;
			}
		}
	}
	//改变血量
	public  void SetHp(int v)
	{
		currHp = v;
		// Ratio of the given value to maxHp: 300 of 1200 gives a bar at 0.25.
		float per = v * 1f / maxHp;
		bloodBar.value = per;
	}
}
