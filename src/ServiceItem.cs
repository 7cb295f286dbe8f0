/*
 * Shows one server row: its name, a status label whose text and color follow the status code, and
 * the player's level on that server when one is saved for this account.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using DG.Tweening;
using LitJson;

public class ServiceItem : MonoBehaviour
{
	
	public UILabel label_name;

	public UILabel label_state;

	public UILabel label_level;

	public GameObject obj_lvBg;

	/// <summary>
	/// Status codes are compared as strings with the entry's status field. Any other value keeps
	/// the default fluency text and green color.
	/// </summary>
	const string STATUS_SMOOTH = "10";
	
	const string STATUS_HOT = "20";
	
	const string STATUS_NEW = "30";
	
	const string STATUS_MAINTAIN = "40";

	private JsonData servData;
	
	public string loginId;
	
	public void Init(JsonData data, string tmpId)
	{
		this.loginId = tmpId;
		
		this.servData = data;
		
		this.label_name.text = data["name"].ToString();

		string state = LocalizationManager.GetInstance.Get("fluency");// "流畅";

		Color32 c = new Color32( 39, 229, 74 ,255);

		String status = data["status"].ToString();

		if(status.Equals(ServiceItem.STATUS_HOT))
		{
			c.r = 220;
			c.g = 60;
			c.b = 28;

			state = LocalizationManager.GetInstance.Get("hot");
		}

		if(status.Equals(ServiceItem.STATUS_MAINTAIN))
		{
			c.r = 204;
			c.g = 204;
			c.b = 204;

			state = LocalizationManager.GetInstance.Get("maintain");
		}

		if(status.Equals(ServiceItem.STATUS_NEW))
		{
			c.r = 239;
			c.g = 182;
			c.b = 27;
			
			state = LocalizationManager.GetInstance.Get("new");
		}

		this.label_state.text = state;

		this.label_state.color = c;

		this.SetCurServiceLevl(data["id"].ToString());
	}

	/// <summary>
	/// Reads the text saved under SERVICE_TAG + server id + "_" + account id. The level label and
	/// its background are shown only when that text exists; otherwise they are left as they were.
	/// </summary>
	private void SetCurServiceLevl(string servId)
	{
		string levelText = AccountModel.SERVICE_TAG + servId + "_" + this.loginId;
		
		string url = PlayerPrefs.GetString(levelText);
		
		if(label_level == null || String.IsNullOrEmpty(url))
		{
			return;
		}

		this.label_level.text = url;

		this.obj_lvBg.SetActive(true);
	}
	
}
