/*
 * Lets the player change their nickname: validates the input, asks for confirmation, sends the
 * request and handles the reply. The pending name is kept in nickName between the confirmation and
 * the server reply.
 */
using UnityEngine;
using LitJson;

public class ModifyNickName : MonoBehaviour
{
	public UILabel label_diamond; //费用
	public UIInput label_inputNickName;
	public string nickName = string.Empty;
	private ReqLogin reqLogin = new ReqLogin();

	public void UpdateDiamond()
	{
		// The first change costs 0; once hasChangeName is nonzero the cost shows as 100.
		int v = Global.playerExtra.lastingInfo.hasChangeName == 0 ? 0 : 100;
		label_diamond.text = "" + v;
	}

	//确定修改昵称的按钮
	public void OnClickStartModifyNickName()
	{
		string str = label_inputNickName.value;
		if(string.IsNullOrEmpty(str) == true)
		{
			GlobalManager.instance.msgToastController.Show("The nickname input can not be empty. Please enter a nickname to modify!!!");
			return;
		}
		else if (str.Length > 36)
		{
			GlobalManager.instance.msgToastController.Show("Nicknames should not exceed 36 words.");
			return;
		}
		string str1 = "Changing nicknames needs " + 100 + "Gold Coin, do you want to modify it?";
		// The confirmation text matches the cost UpdateDiamond shows.
		str1 = Global.playerExtra.lastingInfo.hasChangeName  == 0 ? "First change the nickname for free for the first time, do you want to modify it?" : str1;
		nickName = str;

		GlobalManager.instance.messageController.Show(string.Empty,str1, ConfirmMidifyNickName , null);
	}

	private void ConfirmMidifyNickName()
	{
		reqLogin.ChangeName(ModifyNickNameResult , nickName);
	}

	//昵称修改结果返回
	public void ModifyNickNameResult(bool success)
	{
		// Cleared on every reply so a later confirmation cannot resend an old name.
		nickName = string.Empty;
		if (success)
		{
			GlobalManager.instance.msgToastController.Show("Nickname modification succeeded");
			UpdateDiamond();
			label_inputNickName.value = string.Empty;
			// Closes through the profile view, which re-runs InitView to show the new name.
			ArmyInformationView.Instance.OnClickCloseModifyNickNameButton();
			GlobalManager.instance.dataEyeController.DiamondLost(DataEyeController.ProduceSource.ChangeName,100);
		}
		else
		{
			GlobalManager.instance.msgToastController.Show("Nickname modification failed");
		}
	}

	public void OnClickRandNameButton()
	{
		StartGameNameFont font = new StartGameNameFont();
		string str = font.getNameByRandom();
		label_inputNickName.value = str;
	}
}
