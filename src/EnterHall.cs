/*
 * Fills the name field with a random nickname on start and, when clicked, sends a create-player
 * request with that name and the username saved under the last-login key. If the field is empty,
 * it shows an error message instead.
 */
using UnityEngine;
using DG.Tweening;

public class EnterHall : BeginGame
{
	public UIInput inputName;

	public void Start()
	{
		this.RandomName();
	}

	public void RandomName()
	{
		StartGameNameFont name = new StartGameNameFont ();

		string playerName = name.getNameByRandom ();

		inputName.value = playerName;
	}

	public void OnClick()
	{
		string playerName = inputName.value;

		if (playerName != string.Empty)
		{
			ReqLogin login = new ReqLogin ();

			string text = AccountModel.LastLoginKey();

			login.CreatePlayer(AfterLoginAccount,playerName,PlayerPrefs.GetString( text + "username" ),1,LoginHelper.publishChannel,
				LoginHelper.imei,Global.terminal,"terminalDetail");
		}
		else 
		{
			GlobalManager.instance.messageController.Show("昵称不能为空！");
		}
	}
}
