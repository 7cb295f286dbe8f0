/*
 * Shows the four experience bottles (goods ids 12 to 15) with their counts and sends one-level or
 * five-level level-up requests. Counts are read from the global pack list into NumList. InitPanel
 * binds each bottle to goodsDetailsController when owned and to goodsDetailsGotController when
 * not. The level-up callback flashes effects on owned bottles, refreshes counts, plays the role's
 * level-up animation and then shows RoleLevelUpPanel outside the guide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ExperiencebottlePanel : MonoBehaviour {
	public GameObject btnLevelUp;
	public GameObject btnLevelUpFive; //五倍升级按钮
	public List<UILabel> bottleNum;
	public List<GameObject> bottleMask;
	public List<GameObject> bottleItem;
	public List<GameObject> LevelUpEff;
	public List<GameObject> LevelUpEff1; //五倍特效
	public GameObject LevelUpEffPanel;
	public List<UITexture> iconList;
	public GameObject LevelUpPanel;
	private int roleId;
	private RoleModelShow roleModel;
	private List<int> NumList = new List<int>();

	//背包数量变化事件绑定
	void Start()
	{
		// Subscribed in Start and removed in OnDestroy, so the panel keeps refreshing while it is
		// hidden.
		GlobalManager.instance.eventController.PushPackUpdateEvent += UpdatePanel;
	}

	//重新显示时关闭残留的特效
	void OnEnable()
	{
		if (LevelUpEffPanel.activeSelf)
		{
			LevelUpEffPanel.SetActive(false);
		}
		for (int i = 0; i < LevelUpEff.Count; i++)
		{
			if (LevelUpEff[i].activeSelf)
			{
				LevelUpEff[i].SetActive(false);
			}
		}
		for (int i = 0; i < LevelUpEff1.Count; i++)
		{
			if (LevelUpEff1[i].activeSelf)
			{
				LevelUpEff1[i].SetActive(false);
			}
		}
	}

	//--------------------------------------------
	//public interface
	//--------------------------------------------

	//初始化界面
	public void Init(RoleModelShow roleModel, int roleId)
	{
		this.roleId = roleId;
		this.roleModel = roleModel;
		SetBottleIcon();
		GetBottleNumList();
		InitPanel ();
		// Assigning replaces earlier handlers, so repeated Init calls do not stack clicks.
		UIEventListener.Get(btnLevelUp).onClick = OnClickLevelUp;
		UIEventListener.Get(btnLevelUpFive).onClick = OnClickLevelUpFive;
	}

	//--------------------------------------------
	//public interface
	//--------------------------------------------

	public void OnClickLevelUp(GameObject go)
	{
		new ReqRole().LevelUpBy(CallBackLevlUp, roleId, 1);
	}

	//单击五倍升级按钮的响应事件
	public void OnClickLevelUpFive(GameObject go)
	{
		new ReqRole().LevelUpBy(CallBackLevlUp, roleId, 5);
	}

	//--------------------------------------------
	//upgrade bottle
	//--------------------------------------------

	//更新界面
	void UpdatePanel(List<Pack> list)
	{
		GetBottleNumList();
		InitPanel ();
	}

	//响应升级请求的回调
	void CallBackLevlUp(List<Award> list,int level, PlayerRoleAttr attr)
	{
		// Two passes: the first shows the effects, and the second hides them one second later and
		// triggers the model animation and the result panel.
		StartCoroutine(SetLevelUpEff(true, 0f, level, attr));
		StartCoroutine(SetLevelUpEff(false, 1.0f, level, attr));
		// Runs before either coroutine resumes from its wait, so the effect loop sees the counts
		// after the bottles were consumed.
		UpdatePanel (null);
		GameTool.PlaySoundEffect("uiCommon/RoleLevelUp");
		GlobalManager.instance.dataEyeController.ItemConsume(list, DataEyeController.ProduceSource.RoleUpgrade);
	}

	//获取waitTime时间的特效协程
	IEnumerator SetLevelUpEff(bool isShow, float s, int level, PlayerRoleAttr attr)
	{
		yield return new WaitForSeconds(s);
		//闪光和箭头特效的打开于关闭
		for (int i = 0; i < NumList.Count; i ++)
		{
			// Bottles whose count is now 0 or -1 get no effect; LevelUpEff and LevelUpEff1 need as
			// many entries as NumList.
			if(NumList[i] > 0)
			{
				LevelUpEff[i].SetActive(isShow);
				LevelUpEff1[i].SetActive(isShow);
			}
		}
		//上升特效
		if (isShow==false)
		{
			//动画全部播放完播放上升特效
			StartCoroutine(roleModel.PlayUpLevelSkill());
		}
		yield return new WaitForSeconds(0.3f);
		LevelUpEffPanel.SetActive(isShow);

		// Only the hiding pass shows the level-up result, and never while the guide is running.
		if (isShow==false && UserInstance.Guider.IsNotInGuide())
		{
			LevelUpPanel.GetComponent<RoleLevelUpPanel>().InitPanel(level, attr);
		}
	}
	//--------------------------------------------
	//初始化背包星宝物相关的信息
	//--------------------------------------------
	void SetBottleIcon()
	{
		for(int i=0; i<iconList.Count; i++)
		{
			if (iconList[i] != null)
			{
				// Slot i shows item id i + 12, matching the ids read in GetBottleNumList.
				iconList[i].mainTextureLater = GameTool.GetTextureByItemId(i + 12, false);
			}
		}
	}

	//读取背包表中星宝物的信息
	void GetBottleNumList()
	{
		NumList.Clear();
		List<Pack> pList = Global.playerExtra.packList;

		//根据星宝物id（12 - 15）查找其拥有的数量
		for(int i=0; i<4; i++)
		{
			Pack p = pList.Find(a => a.goodsId == i+12);
			if (p != null)
			{
				NumList.Add(p.goodsCount);
			}
			else
			{
				// -1 marks a bottle absent from the pack; InitPanel treats it like a count of 0.
				NumList.Add(-1);
			}
		}
	}

	//初始化星宝物对应的组件控件
	void InitPanel()
	{
		// NumList has four entries, so bottleNum must not have more, and bottleItem and bottleMask
		// are indexed in step with it.
		for (int i = 0; i < bottleNum.Count; i ++)
		{
			UIEventListener.Get(bottleItem[i]).parameter = i + 12;
			if (NumList[i] > 0)
			{
				bottleNum[i].text = NumList[i].ToString();
				bottleMask[i].SetActive(false);
				// Each branch clears the other handler, so a bottle that switches between owned
				// and not owned keeps only one action.
				UIEventListener.Get(bottleItem[i]).onPress = GlobalManager.instance.goodsDetailsController.ShowDetails;
				UIEventListener.Get(bottleItem[i]).onClick = null;
			}
			else
			{
				bottleNum[i].text = string.Empty;
				bottleMask[i].SetActive(true);
				UIEventListener.Get(bottleItem[i]).onClick = GlobalManager._instance.goodsDetailsGotController.ShowDetails;
				UIEventListener.Get(bottleItem[i]).onPress = null;
			}
		}
	}

	void OnDestroy()
	{
		GlobalManager.instance.eventController.PushPackUpdateEvent -= UpdatePanel;
		StopAllCoroutines ();
	}
}
