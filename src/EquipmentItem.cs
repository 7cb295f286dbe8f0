/*
 * Fills one equipment slot with its icon and level, and on a long press clones a tip prefab beside
 * the slot. Init must run before a press, since Tips and the positioning read typeId and reTemp. A
 * press shorter than one second opens the intensify module instead, and release destroys the
 * cloned tip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipmentItem : MonoBehaviour {

	public UILabel levelLabel;
	public List<GameObject> masonryList;
	public Equipment equipment;
	public UISprite equipmentIco;
	public GameObject masonry;
	private int typeId;
	public RoleEquip reTemp;
	public GameObject tips;
	List<RoleEquipConf> listTemp;
	public UILabel label;
	public GameObject playerIcon;
	GameObject go;
	
	float time;
	Coroutine coroutine;
	int index = 0;
	string str;
	
	public List<GameObject> objPos;
	EuipmentIntensifyController intensifyController = new EuipmentIntensifyController();
	
	public void Init(RoleEquip re, Equipment equipment)
	{
		this.typeId = re.type;
		this.reTemp = re;
		this.equipment = equipment;
		this.equipmentIco.spriteName = "e" + re.type;
		levelLabel.text = "LV：" + re.level;
	}
	
	IEnumerator Tips(float _time, GameObject obj) 
	{
		yield return new WaitForSeconds(_time);
		go = NGUITools.AddChild(transform.gameObject, tips);
		go.gameObject.SetActive(true);
		go.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "e" + typeId;
		RightKeyMouseClick();

		for (int i = 0; i < listTemp.Count; i++) 
		{
			if (typeId.Equals(listTemp[i].type) && reTemp.level.Equals(listTemp[i].level)) 
			{
				// With index reset to 0 here, AdjustTipHeight leaves the tip height unchanged.
				index = 0;
				go.GetComponentInChildren<UILabel>().text = str;
				AdjustTipHeight(index);
				label.text = "LV：" + listTemp[i].level;
			}
		}
	}
	
	void ff(GameObject obj, bool b) {
		if(b) {

			time = Time.time;
			coroutine = StartCoroutine (Tips(1, obj));
		}
		else {
			if (coroutine != null)
				StopCoroutine(coroutine);
			if(Time.time - time < 1)
				UIManager.instance.NextMoudle(intensifyController);
			time = 0;
			coroutine = null;
			DestroyImmediate( go);
		}
	}
	
	void AdjustTipHeight(int _index)
	{
		if(_index>4)
		{
			// Adds 10 units per step past 4, e.g. index 6 gives 150 + 20 = 170.
			go.GetComponent<UIWidget>().height =150+10*(_index-4);
		}
	}
	
	void RightKeyMouseClick()
	{
		// The tip is a child of this slot, so the offset is added to its local position, using the
		// same left/right and vertical rule as Equipment's positioning.
		if(typeId>3)
			go.transform.localPosition += new Vector3(-this.gameObject.GetComponent<UISprite>().width/2- go.GetComponent<UIWidget>().width/2,
			                                          -go.GetComponent<UIWidget>().height/2*Judge(typeId)+this.gameObject.GetComponent<UIWidget>().height/2*Judge(typeId),0);
		else 
			go.transform.localPosition +=  new Vector3(this.gameObject.GetComponent<UISprite>().width/2+ go.GetComponent<UIWidget>().width/2,
			                                           -go.GetComponent<UIWidget>().height/2*Judge(typeId)+this.gameObject.GetComponent<UIWidget>().height/2*Judge(typeId),0);
	}
	
	/// <summary>
	/// Maps types 1 to 6 onto a vertical factor: 1 and 4 give 1, 2 and 5 give 0, 3 and 6 give -1,
	/// and any other value gives 0. Equipment also uses it.
	/// </summary>
	public static int Judge(int i)
	{
		if(i>3)
			i -=3;
		switch(i)
		{
		case 1 :
			return 1;
		case 2 :
			return 0;
		case 3 :
			return -1;
		}
		return 0;
	}

	public void OnEquipmentClick()
	{
	}
}
