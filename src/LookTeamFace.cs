/*
 * Shows the player's face value broken into house, furniture and clothing totals, plus the current
 * title and bonus. Init reads the lists from Global.playerExtra and sums each source. The buttons
 * jump to the doll house scene, the furniture screen or the fashion screen.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class LookTeamFace : MonoBehaviour
{
	public UILabel label_faceValue;
	public UILabel label_title;
	public UILabel label_addProperty;
	public UISprite sprite_title;

	//目前房子和家具以及衣服的总美颜值
	public UILabel	label_houseFaceValue;
	public UILabel	label_furintureFaceValue;
	public UILabel	label_clothFaceValue;

	public List<RoleGarment> roleGarmentList;
	public List<DollHouseItem> houseItemList;
	public List<DollHouse> dollHouseList;

	public void Init()
	{
		roleGarmentList = Global.playerExtra.roleGarmentList;
		houseItemList = Global.playerExtra.houseItemList;
		dollHouseList = Global.playerExtra.dollHouseList;
		
		int faceSum = 0;
		for(int i = 0 ; i < dollHouseList.Count ; i ++)
		{
			HouseConfig config = null;
			if (config != null)
			{
				faceSum += config.face;
			}
		}
		label_houseFaceValue.text = faceSum.ToString();
		
		faceSum = 0;
		for(int i = 0 ; i < houseItemList.Count ; i ++)
		{
			// Item ids below 9000 are skipped; only higher ids count as furniture.
			if (houseItemList[i].itemId < 9000) //玩偶
			{
				continue;
			}
			int face = GameTool.GetFurnitureFace(houseItemList[i].itemId, houseItemList[i].level);
			faceSum += face;
		}
		label_furintureFaceValue.text = faceSum.ToString();
		faceSum = 0;
		for (int i = 0; i < roleGarmentList.Count; i ++ )
		{
			// A garment's face comes from the config entry matching both garment id and role id;
			// unmatched garments add nothing.
			RoleGarmentConf garmentConfig = XmlSysConfig.roleGarment.Find(a => a.garmentId == roleGarmentList[i].garmentId && a.roleId == roleGarmentList[i].roleId);
			if (garmentConfig != null)
			{
				faceSum += garmentConfig.face;
			}
		}
		label_clothFaceValue.text = faceSum.ToString();
		faceSum = 0;
		//添加玩家总的美颜值
		label_faceValue.text = UserInstance.UserData.face.ToString();
		label_addProperty.text = GetCurAddProperty();
		sprite_title.spriteName = GameTool.GetFaceTitle(UserInstance.UserData.sex,UserInstance.UserData.faceLevel);
	}

	/// <summary>
	/// Returns the bonus for the player's face level as a percent string, or "0%" when no level
	/// matches.
	/// </summary>
	public string GetCurAddProperty()
	{
		List<FaceConst> faceList = XmlSysConfig.faceConst;
		for(int i = 0 ; i < faceList.Count ; i ++)
		{
			if(faceList[i].lv == UserInstance.UserData.faceLevel)
			{
				return faceList[i].missionBonusMulti/100f + "%";
			}
		}
		return "0%";
	}

	public void OnClickLookDollHouse()
	{
		// Shows the loading screen first, then the coroutine waits a frame before switching
		// scenes.
		UILoading.Show(1);
		StartCoroutine(MainDollHouse());
	}
	
	private GameObject MangerTeam= null;
	private IEnumerator MainDollHouse()
	{
		yield return new WaitForEndOfFrame();
		
		// Uses the first doll house's address to name the scene, e.g. address 3 loads
		// "DollHouse3"; the list must not be empty.
		int addressId = UserInstance.instance.playerExtra.dollHouseList[0].addressId;
		
		UIManager.instance.CrossScenceLoading((llc) =>
		                                      {
			// XMove steps advance the loading progress while old objects and cached memory are
			// released.
			LoadingManager.instance.XMove(0.1f);
			if(MangerTeam != null)
			{
				Destroy(MangerTeam);
				MangerTeam = null;
			}
			LoadingManager.instance.XMove(0.15f);
			Global.cacheStrategry.ReleaseMemForIntoDollhouse();
			LoadingManager.instance.XMove(0.25f);
 			UIManager.NowTime("CrossScenceLoading start");
			llc.startLoading =   (a) =>
			{
				return;
			};
			
			llc.nextModule = new MainDollHouseController();
			// The loading is left for the next module to finish.
			llc.autoFinish = false;
		}, "DollHouse" + addressId,0.4f);
	}
	
	public void OnClickLookFurniture()
	{
		new GotoHelper(this).OnClick_HouseItem(null);
	}
	
	public void OnClickLookFashion()
	{
		RoleController ctrl = new RoleController();
		ctrl.isAutoSelectRole = true;
		ctrl.gotoType = RoleController.GotoType.FASHION;
		UIManager.instance.NextMoudle(ctrl);
	}
}
