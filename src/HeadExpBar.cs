/*
 * Animates a head's exp bar across level-ups. Start shows the old fill and queues targets: 1.0 for
 * each level gained, then the final fraction. After one second, iTween moves through the queue,
 * and OnOver resets the bar to 0 between levels.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HeadExpBar : MonoBehaviour 
{
	public UISprite head;
	public UIProgressBar expBar;
	public UILabel label_exp;

	public LevelAndExp lae;

	List<float> list = new List<float>();
	float speed = 10.5f;
	// Use this for initialization
	void Start () 
	{
		if (lae != null)
		{
			// Role ids above 8 use head sprite "1".
			int  id = lae.roleId>8?1: lae.roleId;
			head.spriteName = id.ToString();
	
			expBar.value = lae.oldExp/(lae.oldFullExp * 1.0f);

			float lastLevelExp = lae.newExp/(lae.newFullExp * 1.0f);

			list.Add(lastLevelExp);
			int minus = lae.newLevel - lae.oldLevel;
			for (int i = 0; i < minus; ++i)
			{
				list.Add(1.0f);
			}

			// For example, old level 3, new level 5 and a new fraction of 0.4 give [0.4,1,1],
			// which reverses to [1,1,0.4].
			list.Reverse();
			Invoke("StartAnim",1);
		}
		Debug.Log("explist:" + list.Count + "currExp:" + expBar.value + "addExp:" + list[0]);
	}

	void StartAnim()
	{
		float from = expBar.value;
		float to = list[0];
		
		iTween.ValueTo(gameObject,iTween.Hash("from", from, "to", to, "speed", speed, "onupdate","updateBar","oncomplete","OnOver"));
	}


	void updateBar(float v)
	{
		expBar.value = v;
	}

	void OnOver()
	{
		list.RemoveAt(0);
		
		if(list.Count > 0)
		{
			Debug.Log("升级了！");
			expBar.value = 0;
			StartAnim();
		}
	}
}
