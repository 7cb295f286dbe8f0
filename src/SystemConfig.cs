/*
 * Shows and toggles the music and sound effect settings stored in PlayerPrefs under "sysSound" and
 * "sysEVSound". A missing key reads as 0, which is shown as off. Each toggle flips the stored
 * value between 0 and 1, and the music toggle also stops or plays the background music. The other
 * buttons only call the profile view's NoFunctionOnClick.
 */
using UnityEngine;

public class SystemConfig : MonoBehaviour
{
	public UISprite sprite_music;
	public UISprite sprite_musicEff;
	public UISprite sprite_12;
	public UISprite sprite_21;
	public UISprite sprite_18;
	public UISprite sprite_time;

	private string imgOpen = "on";
	private string imgClose = "off";

	public void Init()
	{
		bool state;
		int sysSound = PlayerPrefs.GetInt("sysSound");
		state = sysSound == 0 ? false : true; 
		SetButtonState(sprite_music,state);

		int sysMusicEffSound =	PlayerPrefs.GetInt("sysEVSound");
		state = sysMusicEffSound == 0 ? false : true; 
		SetButtonState(sprite_musicEff,state);
	}

	public void OnClickMusicButton()
	{
		int sysSound = PlayerPrefs.GetInt("sysSound");
		// Any nonzero value counts as on, so flipping stores 0 for it and 1 for 0.
		int inGame = sysSound == 0 ? 1 : 0;
		PlayerPrefs.SetInt("sysSound",inGame);

		bool state = inGame == 0 ? false : true; 
		SetButtonState(sprite_music,state);
		if(state == false)
		{
			Singleton.GetInstance().BGMScurce.Stop( );
		}
		else
		{
			Singleton.GetInstance().BGMScurce.Play( );
		}
	
	}

	public void OnClickMusicEffectButton()
	{
		int sysSound = PlayerPrefs.GetInt("sysEVSound");
		int inGame = sysSound == 0 ? 1 : 0;
		PlayerPrefs.SetInt("sysEVSound",inGame);
		// Only the preference is stored here; nothing playing is changed.
		bool state = inGame == 0 ? false : true; 
		SetButtonState(sprite_musicEff,state);
	}

	public void OnClick12Button()
	{
		ArmyInformationView.Instance.NoFunctionOnClick();
	}

	public void OnClick21Button()
	{
		ArmyInformationView.Instance.NoFunctionOnClick();
	}

	public void OnClick18Button()
	{
		ArmyInformationView.Instance.NoFunctionOnClick();
	}

	public void OnClickTimeButton()
	{
		ArmyInformationView.Instance.NoFunctionOnClick();
	}

	/// <summary>
	/// Clears the button's normalSprite and sets the "on" or "off" sprite and the child label's
	/// text.
	/// </summary>
	void SetButtonState(UISprite sprite, bool state)
	{
		UIButton btn = sprite.GetComponent<UIButton>();
		btn.normalSprite = string.Empty;
		sprite.spriteName = state ? imgOpen : imgClose;

		UILabel label = sprite.transform.FindChild("Label").GetComponent<UILabel>();
		label.text = state ? "关" : "开";
	}

}
