/*
 * Shows the team level-up popup. Init loads the OpenLevelDefine entries with id 110 or above that
 * open at the new level or later, sorts them by level, and sizes the layout for how many there
 * are. After a two-second wait, ShowPanel fills the level and energy labels, adds up to three
 * entries, enables the mask button and runs the optional callback. Close stops the wait and
 * destroys the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class TeamLevelUpView : EasySmallView
{
	//⭐️⭐️/*经验值或者其他数值组件*/⭐️⭐️
	public UILabel levelFrom;
	public UILabel levelTo;
	public UILabel energyFrom;
	public UILabel energyTo;
	public UISprite spBg;
	//⭐️⭐️/*经验值或者其他数值组件结束*/⭐️⭐️
	//⭐️⭐️/*魔法阵*/⭐️⭐️
	public GameObject topFx; //改用UI级别大于LevelUpPanel的特效
	//⭐️⭐️/*动画结束后显示的内容*/⭐️⭐️
	public GameObject LevelUpPanel;

	public GameObject prefabItem;
	public GameObject grid;
	public GameObject funcPanel;
	public UIButton maskBtn;
	
	/// <summary>
	/// Set by InitData from the entry count and applied to spBg only when ShowPanel runs.
	/// </summary>
	private int bgPanelHeight;
	private Player oldPlayer;
	private Player curPlayer;
	private Action callBack;
	private List<OpenLevelDefine> item = new List<OpenLevelDefine>();
	public void Init(Player old, Player player, Action callBack = null)
	{
		oldPlayer = old;
		curPlayer = player;
		this.callBack = callBack;
		// Kept disabled until ShowPanel enables it after the wait.
		maskBtn.enabled = false;
		item = XmlSysConfig.GetXmlListByName<OpenLevelDefine> ().Where (a=>a.id >= 110 && (!(a.level < player.level))).ToList();
		SortList();
		InitData();
		StartCoroutine(ShowPanel());

		//sound
		GameTool.PlaySoundEffect("uiCommon/TeamUp");
	}

	private IEnumerator daleyPlaySoundEff(float s)
	{
		yield return new WaitForSeconds(s);
		GameTool.PlaySoundEffect("uiCommon/TeamUp");
	}

	public void InitData()
	{
		int count = item.Count;
		int offpos = 0;
		int bgoffpos = 0;
		// Three or more entries share one layout because SetItem shows at most three; zero entries
		// give height 217 and no offsets.
		if(count <= 0)
		{
			bgPanelHeight = 217;
			offpos = 0;
			bgoffpos = 0;
		}
		if(count == 1) 
		{
			bgPanelHeight = 285;
			offpos = -204;
			bgoffpos = 75;
		}
		if(count == 2) 
		{
			bgPanelHeight = 371;
			offpos = -205;
			bgoffpos = -9;
		}
		if(count >= 3) 
		{
			bgPanelHeight = 456;
			offpos = -207;
			bgoffpos = -91;
		}
		grid.transform.localPosition = new Vector3(0,bgoffpos,0);
		funcPanel.transform.localPosition = new Vector3(0,offpos,0);
	}

	private IEnumerator ShowPanel()
	{
		yield return new WaitForSeconds(2);
		levelFrom.text = oldPlayer.level.ToString();
		levelTo.text = curPlayer.level.ToString();
		// The starting energy is estimated as 100 less per level gained, never below 0: energy 150
		// after going from level 10 to 12 shows 0.
		energyFrom.text = Math.Max(0,curPlayer.energy-(curPlayer.level-oldPlayer.level)*100).ToString();
		energyTo.text = curPlayer.energy.ToString();
		spBg.height = bgPanelHeight;
		SetItem();
		maskBtn.enabled = true;
		LevelUpPanel.SetActive(true);
		//暂时放这，以点击全屏来操作
		topFx.SetActive(true);
		GameTool.SetTeamLevel(curPlayer.level);
		if(callBack != null)
		{
			callBack();
		}
	}

	private void SetItem()
	{
		for(int i=0;i<item.Count && i<3;i++)
		{
			GameObject go = NGUITools.AddChild(grid,prefabItem);
			go.transform.FindChild("TitleLabel").GetComponent<UILabel>().text = item[i].name;
			// Entries whose icon is gold or experience use the challenge sprite.
			string icon = (item[i].ico == "gold" || item[i].ico == "experience")?"challenge":item[i].ico;
			go.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = icon;
			go.transform.FindChild("ContentLabel").GetComponent<UILabel>().text = item[i].description;
			int level = item[i].level;
			// An entry opening at exactly the new level shows the Opened marker. Others show a
			// label: "Comming" from level 29 upward, otherwise the open level, such as Opened at
			// Lv 25 for level 25.
			if(level == curPlayer.level)
			{
				go.transform.FindChild("Opened").gameObject.SetActive(true);
			}else
			{
				string openMes = level>= 29 ? "Comming":"Opened at Lv " + level;
				go.transform.FindChild("OpenLevelLabel").GetComponent<UILabel>().text = openMes;
				go.transform.FindChild("OpenLevelLabel").gameObject.SetActive(true);
			}
			
			go.SetActive(true);
		}

		grid.GetComponent<UIGrid>().Reposition();
	}
	
	public void Close()
	{
		StopAllCoroutines();
		CloseWindow();
		Destroy(gameObject);
	}
	
	//tmp 排序
	private void SortList()
	{
		// Bubble sort, ascending by level. Entries with equal levels keep their order because only
		// strictly lower levels are swapped.
		int len = item.Count;
		for(int i=0;i<len-1; i++)
		{
			for(int j=len-1;j>i;j--)
			{
				if(item[j].level< item[j-1].level)
				{
					OpenLevelDefine open = item[j];
					item[j] = item[j-1];
					item[j-1] = open;
				}
			}
		}
	}
}
