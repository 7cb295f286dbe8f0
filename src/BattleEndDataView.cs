/*
 * Shows the end-of-battle statistics as two ranked bar columns, left and right, for one stat type
 * at a time. InitView picks up the shared global entry list and opens on damage. Each tab click
 * sets type and calls InitData, which splits matching entries by their role's side, sorts each
 * side by value from highest to lowest, and rebuilds both grids from the item template. The right
 * column is mirrored by a negative x scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗结束后座位攻击力 恨 治疗 的统计类
/// </summary>
public class BattleEndDataView : EasyBaseView<BattleEndDataControl>
{
	public UISprite attact;
	public UISprite hatred;
	public UISprite treat;

	public GameObject item;
	public UILabel leftName;
	public UILabel rightName;

	public GameObject leftgrid;
	public GameObject reghtgrid;

	//1攻击力  2仇恨     3治疗
	private int type = 0;
	/// <summary>
	/// Points at Global.BATTLE_END_DATA after InitView; entries are read here, never added or
	/// removed.
	/// </summary>
	private List<BattleEndData> list = new List<BattleEndData>();

	private List<BattleEndData> curLeftData = new List<BattleEndData>();
	private List<BattleEndData> curRightData = new List<BattleEndData>();

	/// <summary>
	/// Stays true when the global list is null, so later tab clicks return from InitData without
	/// touching the grids.
	/// </summary>
	private bool isEmptyData = true;

	public override void InitView()
	{
		list = Global.BATTLE_END_DATA;
		isEmptyData = true;
		if (list != null)
		{
			isEmptyData = false;
			Debug.LogError("当前的数据个数是 " + list.Count);
			// Damage is the tab shown first.
			onAttactClicked();
		}
		else
		{
			Debug.LogError("list数据没有初始化");
		}
    }

	//查找当前需要展示的左右队的数据
	private void InitData()
	{
		if (isEmptyData)
			return;
		//清除数据
		if (curLeftData.Count > 0)
			curLeftData.Clear();
		if (curRightData.Count > 0)
			curRightData.Clear();

		//查找数据
		if (list.Count <= 0)
			Debug.LogError("当前战斗数据是空的············");

		for (int i = 0; i < list.Count; i++)
		{
			if (type == list[i].type)
			{
				// Each matching entry needs its role set; isLeft picks the column it joins.
				if (list[i].role.isLeft)
				{
					curLeftData.Add(list[i]);
				}
				else
				{
					curRightData.Add(list[i]);
				}
			}
		}
		// Sorting must come first, because the render reads the largest value from index 0.
		RevetOrderData();
		updateBattleEndDate();
	}

	/// <summary>
	/// 根据数值排序的比较方法
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	int CompareByValueDesc(BattleEndData a, BattleEndData b)
	{
		// Returns a negative number when a is larger, so larger values sort to the front.
		if (a.value > b.value)
		{
			return -1;
		}
		else if (a.value == b.value)
		{
			return 0;
		}
		else
		{
			return 1;
		}

	}
	/// <summary>
	/// 根据数值倒序排序
	/// </summary>
	private void RevetOrderData()
	{
		curLeftData.Sort(CompareByValueDesc);
		curRightData.Sort(CompareByValueDesc);	
	}

	void updateBattleEndDate()
	{
		// Old rows are removed first so switching tabs does not stack rows from the previous type.
		GameTool.DeleteGridChild(leftgrid.gameObject);
		GameTool.DeleteGridChild(reghtgrid.gameObject);

		Debug.LogError(" rightName  " + rightName);
		leftName.text = UserInstance.UserData.name;

		rightName.text = BattleInstance.instance.PVP_FIGHT_INFO.name;
		// After the descending sort the first entry is the largest; an empty side gives 0.
		int maxValue = curLeftData.Count > 0 ? curLeftData[0].value : 0;
		for (int i = 0; i < curLeftData.Count; i++)
		{
			GameObject itemGo = NGUITools.AddChild(leftgrid, item);
			itemGo.GetComponent<HtredItem>().label_htredValue.text = curLeftData[i].value + string.Empty;
			// Colour follows rank, starting at 1 for the top entry.
			itemGo.GetComponent<HtredItem>().SetBarColor(i + 1);
			itemGo.transform.localScale = Vector3.one * 0.64f;
			itemGo.GetComponent<HtredItem>().die.gameObject.SetActive(false);
			// Bars scale by square root, so small values stay visible: with a max of 400, a value
			// of 100 gives 10/20 = 0.5 instead of 0.25. A max of 0 leaves the bar empty.
			itemGo.GetComponent<HtredItem>().htredBar.value = maxValue > 0 ? Mathf.Sqrt(curLeftData[i].value * 1.0f) / Mathf.Sqrt(maxValue * 1.0f) : 0f;
			itemGo.SetActive(true);
		}
		leftgrid.GetComponent<UIGrid>().Reposition();

		maxValue = curRightData.Count > 0 ? curRightData[0].value : 0;
		for (int i = 0; i < curRightData.Count; i++)
		{
			GameObject itemGo = NGUITools.AddChild(reghtgrid, item);
			itemGo.GetComponent<HtredItem>().label_htredValue.text = curRightData[i].value + string.Empty;
			// The label is flipped here and flipped again by the row flip below, so its text reads
			// normally while the bar grows right to left.
			Vector3 tv = itemGo.GetComponent<HtredItem>().label_htredValue.transform.localScale;
			tv.x *= -1;
			itemGo.GetComponent<HtredItem>().label_htredValue.transform.localScale = tv;
			itemGo.GetComponent<HtredItem>().SetBarColor(i + 1);
			itemGo.transform.localScale = Vector3.one * 0.65f;
			itemGo.GetComponent<HtredItem>().die.gameObject.SetActive(false);
			Vector3 v3 = itemGo.transform.localScale;
			v3.x *= -1;
			itemGo.transform.localScale = v3;
			itemGo.GetComponent<HtredItem>().htredBar.value = maxValue > 0 ? Mathf.Sqrt(curRightData[i].value * 1.0f) / Mathf.Sqrt(maxValue * 1.0f) : 0f;
			itemGo.SetActive(true);
		}
		reghtgrid.GetComponent<UIGrid>().Reposition();
	}

	#region
	public void onAttactClicked()
	{
		// 1, 2 and 3 match the BattleEndData type constants.
		type = 1;
		InitData();
	}

	public void onHatredClicked()
	{
		type = 2;
		InitData();
	}

	public void onTreatClicked()
	{
		type = 3;
		InitData();
	}
	public void onCloseClicked()
	{
		ClickBack();
	}
	#endregion
}
