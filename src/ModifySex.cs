/*
 * Lets the player pick a sex and send it to the server. tmpSex holds the pending choice (1 male, 0
 * female) and only reaches user data after the server confirms.
 */
using UnityEngine;

public class ModifySex : MonoBehaviour
{
	private int tmpSex;

	public UISprite sprite_male;
	public UISprite sprite_female;

	public void Init()
	{
		tmpSex = UserInstance.UserData.sex;
		UpdateSelectState();
	}

	private void UpdateSelectState()
	{
		// The female sprite always shows the opposite of the male one, so exactly one reads
		// "selected".
		string tmpMale = tmpSex == 1 ? "selected" : "not selected";
		sprite_male.spriteName = tmpMale;
		sprite_male.GetComponent<UIButton>().normalSprite = string.Empty;

		tmpMale = (tmpMale == "selected") ? "not selected" : "selected";
		sprite_female.spriteName = tmpMale;
		sprite_female.GetComponent<UIButton>().normalSprite = string.Empty;
	}

	public void OnClickConfirmButton()
	{
		// Choosing the current sex closes the panel without a request.
		if(tmpSex == UserInstance.UserData.sex)
		{
			ArmyInformationView.Instance.CloseModifySexUI();
			return;
		}

		ReqLogin req = new ReqLogin();
		req.ChangeSex(ModifySexCallBack,tmpSex);
	}

	void ModifySexCallBack(bool isSuccess)
	{
		if(isSuccess)
		{
			GlobalManager.instance.msgToastController.Show("Modify Succeeded");
			// The local sex is updated before closing, so the profile's InitView shows the new
			// value.
			UserInstance.instance.USER_DATA.sex = tmpSex;
			ArmyInformationView.Instance.CloseModifySexUI();
			// The title sprite depends on sex, so the main game view's title is redrawn too.
			UIMainGameView.Instance.sprite_title.spriteName = GameTool.GetFaceTitle(UserInstance.UserData.sex, UserInstance.UserData.faceLevel);
		}
		else
		{
			GlobalManager.instance.msgToastController.Show("修改失败");
		}
	}

	public void OnClickMaleButton()
	{
		// Re-clicking the current choice does nothing.
		if(tmpSex == 1)
		{
			return;
		}
		tmpSex = 1;
		UpdateSelectState();
	}

	public void OnClickFeMaleButton()
	{
		if(tmpSex == 0)
		{
			return;
		}
		tmpSex = 0;
		UpdateSelectState();
	}
}
