/*
 * Shows the results of a sweep as a scrolling list. Init stores the gate, round count, title and
 * starting experience and scrolls back to the top. GetSweepRet then starts a coroutine that drops
 * null results and adds one SweepItem row per remaining result every 0.8 seconds, reporting item
 * drops as it goes. It finally adds a finish row and refreshes the experience label and bar.
 * DoHide stops the coroutines, destroys every row, runs the back callback and closes the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AppearEffect(AppearType.SHRINK, true)]
public class SweepView : EasySmallView
{

	public UIScrollView scroll;
	public GameObject wipeItem;
	public UILabel expLabel;
	public UIProgressBar expBar;
	public GameObject finish;
	public GameObject backGround;
	public UILabel title;

	/// <summary>
	/// mRound is the round count from Init and positions the finish row; SweepRet holds the
	/// filtered results.
	/// </summary>
	private int mGateID;
	private int mRound;
	private bool isElite;
	private int curExpValue;

	public Action back;
	private List<BattleField> SweepRet = new List<BattleField>();

	public void Init(Action back, int gateId, bool isElite, int round,string title,int curExpValue)
	{
		mGateID = gateId;
		mRound = round;
		this.isElite = isElite;
		this.back = back;
		this.title.text = title;
		this.curExpValue = curExpValue;
		Debug.LogError("0000");
		//回滚到顶部
		scroll.transform.localPosition = new Vector3(0,0,0);
		scroll.GetComponent<UIPanel>().clipOffset = new Vector2(0,0);
		scroll.verticalScrollBar.value = 0;
		scroll.UpdatePosition();
	}

	public void GetSweepRet(List<BattleField> list)
	{
		StartCoroutine(InitSweepData(list));
	}
	
	/// <summary>
	/// Results that are null or have a null result are skipped, so row numbers count only valid
	/// results. The background is shown only if at least one result remains.
	/// </summary>
	private IEnumerator InitSweepData(List<BattleField> list)
	{
		List<BattleField> bflist = new List<BattleField>();
		foreach (var item in list) 
		{
			if(item == null || item.result==null)
			{
				continue;
			}
			bflist.Add(item);
		}
		SweepRet = bflist;
		if(bflist.Count >0)
		{
			backGround.SetActive(true);
		}
		yield return StartCoroutine(RequestWipe(0.8f));
	}

	/// <summary>
	/// Rows are numbered from 1 and only type 0 awards are reported as items. The wait follows
	/// every row, including the last, before the finish row appears.
	/// </summary>
	private IEnumerator RequestWipe(float time)
	{
		//时间
		for(int i = 0; i < SweepRet.Count; i++)
		{
			AddAwards(i+1, SweepRet[i]);
			for(int j=0; j<SweepRet[i].result.list.Count; j++)
			{
				if(SweepRet[i].result.list[j].type == 0)
				{
					GlobalManager.instance.dataEyeController.ItemGet(SweepRet[i].result.list[j],DataEyeController.ProduceSource.LevelsSweep);
				}
			}
			yield return new WaitForSeconds(time);
		}
		AddFinish();
	}

	/// <summary>
	/// 增加奖励列表
	/// </summary>
	/// <param name="round"></param>
	/// <param name="bf"></param>
	private void AddAwards(int round,BattleField bf)
	{
		int startY = 100;
		int scrollHeight = 400;
		int cellHeight = 180;
		GameObject go = NGUITools.AddChild(scroll.gameObject,wipeItem);
		// Rows step down 180 units from y 100: round 1 sits at 100, round 3 at -260.
		go.transform.localPosition = new Vector3(18,-(round-1)*cellHeight+startY,go.transform.localPosition.z);
		go.GetComponent<SweepItem>().InitItem(round,bf);
		go.SetActive(true);
		float maxY = (round-1)*cellHeight+startY;
		float cur = maxY - scrollHeight;
		// Past 400 units the list jumps to the bottom: round 2 gives 280 and stays, round 3 gives
		// 460 and scrolls.
		if(cur>0)
		{
			scroll.verticalScrollBar.value = 1;
			scroll.UpdatePosition();
		}
	}

	private void AddFinish()
	{
		int startY = 180;
		int scrollHeight = 400;
		int cellHeight = 180;
		UserData data = UserInstance.instance.USER_DATA;
		//刷新经验
		int puls = 10;//每次加10
		int expAnimShowTimes = 6;//翻动6次
		int mCurExp;
		if(data.exp - curExpValue < 0)
		{
			curExpValue = 0;
			if(data.exp <= expAnimShowTimes)
			{
				expAnimShowTimes = data.exp;
				mCurExp = 1;
			}
			else
			{
				mCurExp = data.exp / expAnimShowTimes;
			}
		}
		else
		{
			int addExp = data.exp - curExpValue;
			mCurExp = (int)addExp / expAnimShowTimes;
		}

		UserData userdata = UserInstance.instance.USER_DATA;
		// The bar value is exp over levelMaxExp with a floor of 0.1, so 30 of 500 shows 0.1
		// instead of 0.06.
		expLabel.text = userdata.exp + "/" + userdata.levelMaxExp;
		float exp = (float)userdata.exp*1 / (float)userdata.levelMaxExp*1;
		expBar.value = exp < 0.1f ?0.1f:exp;

		GameObject go = NGUITools.AddChild(scroll.gameObject,finish);
		// The finish row goes below mRound rows: with mRound 3 it sits at -360, and its maxY of
		// 720 passes 400, so the list scrolls.
		go.transform.localPosition = new Vector3(18,-mRound*cellHeight+startY,go.transform.localPosition.z);
		go.SetActive(true);
		float maxY = mRound*cellHeight+startY;
		float cur = maxY - scrollHeight;
		if(cur>0)
		{
			scroll.verticalScrollBar.value = 1;
			scroll.UpdatePosition();
		}
	}

	private IEnumerator	ExpDelayShow(int expAnimShowTimes,int puls,int showTime,int levelMaxExp)
	{
		for(int i=0;i<expAnimShowTimes;i++)
		{
			yield return new WaitForSeconds(showTime / expAnimShowTimes);
			Debug.LogError(curExpValue + i*puls + "xxxxxxxx" + levelMaxExp);
			expLabel.text = curExpValue + i*puls + "/"+ levelMaxExp;
			float tmpValue = ((float)(curExpValue + i*puls)) *1 / (float)levelMaxExp * 1;
			expBar.value = tmpValue < 0.1f ? 0.1f : tmpValue;
		}
	}
	
	private void ClearContent()
	{
		// Every child of the scroll view is destroyed, including rows added by AddAwards and
		// AddFinish.
		foreach (Transform child in scroll.transform) 
		{
			if(child != null)
			{
				Destroy(child.gameObject);
			}
		}
	}

	/***
	 * 由于点击关闭有动画， 第一次打开立刻关闭会导致窗口残留问题
	 */
	public void DoHide()
	{
		// Exceptions from clearing rows or from the back callback are swallowed, so CloseWindow
		// still runs.
		try
		{
			if(isActiveAndEnabled)
			{
				StopAllCoroutines();
			}
			ClearContent();
			if(back != null)
			{
				back();
			}
		}catch(Exception){
		}
		CloseWindow();
	}
	
	
}
