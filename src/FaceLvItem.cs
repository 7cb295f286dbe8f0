/*
 * Fills one row of the face level list built by TitleInfor, highlighting the row for the player's
 * current face level.
 */
using UnityEngine;
using System.Collections.Generic;

class FaceLvItem : MonoBehaviour
{
	public UILabel label_avoid; 	//免战时间
	public UILabel label_faceLv;		//美颜值等级
	public UILabel label_property;		//获得物品
	public List<GameObject> awardList;//获得装饰
	public GameObject button_get;		//领取按钮
	public GameObject obj_getState;		//已经领取
	public UISprite sprite_title;
	public UILabel label_title;
	public UILabel label_faceV;
	public UILabel label_addProperty;
	public GameObject selectItem;

	Color32 colorDefault = new Color32(255,255,255,255);
	Color32 colorTarget = new Color32(47,33,27,255);

	/// <summary>
	/// value is the face amount shown for rows other than the current one; TitleInfor passes the
	/// previous level's threshold.
	/// </summary>
	public void Init(FaceConst faceConst,int value)
	{
		// missionBonusMulti is kept in hundredths of a percent: 250 shows "2.5%".
		label_addProperty.text = (faceConst.missionBonusMulti / 100f) + "%";
		label_avoid.text = faceConst.missionBonusMulti / 100f + "%";
		label_faceLv.text = faceConst.lv.ToString();
		sprite_title.spriteName =GameTool.GetFaceTitle(UserInstance.UserData.sex, faceConst.lv);
		// Only the row whose level equals the player's faceLevel is selected; it shows the
		// player's actual face value in the dark target color.
		bool state = UserInstance.UserData.faceLevel ==  faceConst.lv? true : false;
		selectItem.SetActive(state);
		label_faceV.text = state ? UserInstance.UserData.face.ToString() : value.ToString();
		label_faceV.color = state ? colorTarget : colorDefault;
		label_addProperty.color = state ? colorTarget : colorDefault;
		label_avoid.color = state ? colorTarget : colorDefault;
		label_faceLv.color = state ? colorTarget : colorDefault;
	}
}
