/*
 * Shows a level-up popup with the new level and eight attribute gains, and hides itself after 1.5
 * seconds or when closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoleLevelUpPanel : MonoBehaviour {
	public UILabel lbTitle;
	public List<UILabel> lbAttribute;

	private List<int> attributeData = new List<int> ();

	public void InitPanel(int level, PlayerRoleAttr attr)
	{
		lbTitle.text = "Level up to " + level + "";

		GetAttrDataFromRole (attr);

		// Writes the smaller of the label count and 8 values, so any extra labels keep their old
		// text.
		for (int i = 0; i < lbAttribute.Count && i < attributeData.Count; i++) {
			lbAttribute[i].text = "+" + attributeData[i];
		}

		gameObject.SetActive (true);
		// Deactivating the object in delay or OnClickClose also stops the coroutines running on
		// it.
		StartCoroutine (delay ());
	}

	//获取角色属性
	void GetAttrDataFromRole(PlayerRoleAttr attr)
	{
		if (attributeData == null)
		{
			attributeData = new List<int>();
		}
		attributeData.Clear();
		// Order: attack, defence, speed, maxhp, hit, hitRes, crit, critRes, matching the attribute
		// labels.
		attributeData.Add(attr.attack);
		attributeData.Add(attr.defence);
		attributeData.Add(attr.speed);
		attributeData.Add(attr.maxhp);
		attributeData.Add(attr.hit);
		attributeData.Add(attr.hitRes);
		attributeData.Add(attr.crit);
		attributeData.Add(attr.critRes);
	}


	IEnumerator delay () {
		yield return new WaitForSeconds (1.5f);
		gameObject.SetActive (false);
		StopAllCoroutines ();
	}

	public void OnClickClose()
	{
		gameObject.SetActive (false);
		StopAllCoroutines ();
	}
}
