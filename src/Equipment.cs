/*
 * Shows a role's equipment tab. Init asks ReqRoleEquip for the role's equipment, and the callback
 * fills up to six preset EquipmentItem slots and scales eight attribute bars. Pressing a slot
 * starts a one-second timer that OnPress and Tips share through the time and coroutine fields.
 * Holding past the timer fills and positions the tips popup from the matching RoleEquipConf. A
 * shorter press opens the item detail panel instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Equipment : RoleTab, IRoleTab {
	
	public List<GameObject> equipmentItemPosList;
	public EquipmentItem ei;
	public GameObject player;
	public List<RoleEquipConf> roleEquipmentList;
	public List<EquipmentItem> equipmentItemList;
	public GameObject tips;
	public UILabel equiInfo;
	public UISprite equiInfoIco;
	public UILabel equiInfoLevel;
	public UISprite equiInfoBg;
	public List<int> levelList = new List<int>();
	private List<RoleEquip> reTempList;
	ReqRoleEquip rre = new ReqRoleEquip ();
	private PlayerRoleAttr pra;
	public List<UIProgressBar> propertyList;
	public UISprite EquItemProInfo;
	
	float time;
	Coroutine coroutine;

	public void Init(RoleConfig pr, bool isHave, bool flag = true) {
		// With flag true, a repeat call for the same config is ignored; passing false forces a
		// reload.
		if (flag&&playConfig == pr) {
			return;
		}
		playConfig = pr;
		roleEquipmentList = XmlSysConfig.RoleEquipList;

		EquipmentDisplay(pr.id);
	}
	
	public void SetRoleModelShow(RoleModelShow model){}

	// ------- 查询装备列表

	void EquipmentDisplay(int _roleId)
	{
		// GetEquipmentDisplay is passed as the callback and receives the list, the role's
		// attributes and a fighting number.
		rre.QueryAllForDetail(GetEquipmentDisplay,_roleId);
	}
	
	// ------- 将查询到的装备列表实例化
	
	void GetEquipmentDisplay(List<RoleEquip> reList, PlayerRoleAttr pra,int fightingNum)
	{
		// Hides every slot first, so slots left over from a role with more equipment stay hidden.
		Clear();
		levelList.Clear();

		for(int i=0;i<reList.Count;i++)
		{
			CreateEquipmentItem(reList[i], i);
		}

		//能力值分条，按照最大值缩放，例如：攻击 = 2000, 防御 = 1800, 速度 = 1000, 生命 = 900，攻击、防御、速度、生命的进度为 1 ，0.9，0.5，0.375
		int maxNum = pra.attack;
		if(maxNum < pra.defence)
			maxNum = pra.defence;
		if(maxNum < pra.maxhp)
			maxNum = pra.maxhp;
		if(maxNum < pra.speed)
			maxNum = pra.speed;

		propertyList[0].value = (float)pra.attack / maxNum;
		propertyList[1].value = (float)pra.defence / maxNum;
		propertyList[2].value = (float)pra.speed / maxNum;
		propertyList[3].value = (float)pra.maxhp / maxNum;

		maxNum = pra.hit;
		if(maxNum < pra.hitRes)
			maxNum = pra.hitRes;
		if(maxNum < pra.crit)
			maxNum = pra.crit;
		if(maxNum < pra.critRes)
			maxNum = pra.critRes;
		// If hit, hitRes, crit and critRes are all 0, the divisor becomes 1, so each of these bars
		// is set to 0.
		if(maxNum == 0)
			maxNum = 1;

		propertyList[4].value = (float)pra.hit / maxNum;
		propertyList[5].value = (float)pra.hitRes / maxNum;
		propertyList[6].value = (float)pra.crit / maxNum;
		propertyList[7].value = (float)pra.critRes / maxNum;
	}
	
	void CreateEquipmentItem(RoleEquip re, int index)
	{
		// Only indices 0 to 5 have slots; extra entries are logged and skipped, so levelList holds
		// only the levels of shown items.
		if (index > 5) {
			Debug.LogError("数组越界");
			return ;
		}

		levelList.Add(re.level);

		EquipmentItem equipment = equipmentItemList[index];
		equipment.Init(re, this);

		// Assigning onPress replaces the previous handler on each refresh instead of adding
		// another.
		UIEventListener.Get (equipment.gameObject).onPress = OnPress;
		equipment.gameObject.SetActive (true);
	}
	
	void OnPress(GameObject o, bool b) {
		if (b) {
			time = Time.time;
			coroutine = StartCoroutine (Tips(1, o));
		}
		else {
			if (coroutine != null) {
				StopCoroutine(coroutine);
			}
			// A release within one second counts as a tap and opens the detail panel; the tips are
			// hidden on release either way.
			if (Time.time - time < 1) {
				ShowEquipmentItemInfo();
			}
			tips.SetActive(false);
			time = 0;
			coroutine = null;
		}
	}
	
	IEnumerator Tips(float _time, GameObject o) 
	{
		yield return new WaitForSeconds(_time);

		EquipmentItem tempEi =o.GetComponent<EquipmentItem> ();
		// Matches the config by both type and level; if none matches, equiInfo keeps its previous
		// text while the level and icon still update.
		RoleEquipConf recm = roleEquipmentList.Where (a => a.type == tempEi.reTemp.type && a.level == tempEi.reTemp.level).FirstOrDefault ();
		if (recm != null) {
			equiInfo.text = GetEquipmentInfo(recm);
		}
		equiInfoLevel.text = "LV." + tempEi.reTemp.level;
		equiInfoIco.spriteName = "e"+tempEi.reTemp.type;
		RightKeyMouseClick(tempEi.reTemp.type, o);
		tips.SetActive(true);
	}
	
	//--------------------------------------------
	//click equipment tips
	//--------------------------------------------
	
	public void ShowEquipmentItemInfo()
	{
		EquItemProInfo.gameObject.SetActive (true);
	}
	
	public void CloseEquipmentInfo()
	{
		EquItemProInfo.gameObject.SetActive (false);
	}
	
	void RightKeyMouseClick(int typeId, GameObject go)
	{
		UIWidget r = equiInfoBg.GetComponent<UIWidget> ();
		UIWidget rr = go.GetComponent<UIWidget> ();
		Vector3 v = go.transform.localPosition;
		// Types above 3 place the tip left of the slot, others right. The vertical shift is (slot
		// height/2 - tip height/2) times Judge, e.g. tip 200 and slot 100 move it by -50 for types
		// 1 and 4, by 0 for 2 and 5, and by +50 for 3 and 6.
		if(typeId>3)
			tips.transform.localPosition = v - equiInfoBg.transform.localPosition + new Vector3(-rr.width/2-r.width/2,(-r.height/2+rr.height/2)*EquipmentItem.Judge(typeId),0);
		else
			tips.transform.localPosition = v - equiInfoBg.transform.localPosition + new Vector3( rr.width/2+r.width/2,(-r.height/2+rr.height/2)*EquipmentItem.Judge(typeId),0);
	}
	
	bool IsZero(int num)
	{
		// Returns true only for positive values, so zero and negative stats are left out of the
		// tip text.
		if(num>0)
			return true;
		else 
			return false;
	}
	
	string GetEquipmentInfo(RoleEquipConf recm)
	{
		int num = 0;
		
		string str = string.Empty;
		
		if (IsZero(recm.attack))
		{
			str = "攻击：" + recm.attack + "\n";
			num++;
		}
		if (IsZero(recm.defence))
		{
			str = str + "防御：" + recm.defence + "\n";
			num++;
		}
		if (IsZero(recm.hp))
		{
			str = str + "血量：" + recm.hp + "\n";
			num++;
		}
		if (IsZero(recm.speed))
		{
			str = str + "速度：" + recm.speed + "\n";
			num++;
		}
		if (IsZero(recm.hit))
		{
			str = str + "命中：" + recm.hit + "\n";
			num++;
		}
		if (IsZero(recm.hitRes))
		{
			str = str + "闪避：" + recm.hitRes + "\n";
			num++;
		}
		if (IsZero(recm.crit))
		{
			str = str + "暴击：" + recm.crit + "\n";
			num++;
		}
		if (IsZero(recm.critRes))
		{
			// The last stat gets no trailing newline.
			str = str + "免暴：" + recm.critRes;
			num++;
		}
		// Pads to at least three lines; e.g. only attack and hp give num = 2, so one extra newline
		// is added.
		if(num<3)
		{
			for (int i=0;i<3 -num;i++)
			{
				str += "\n";
			}
		}
		return str;
	}
	
	void Clear()
	{
		foreach(var i in equipmentItemList)
		{
			i.gameObject.SetActive(false);
		}
	}
}
