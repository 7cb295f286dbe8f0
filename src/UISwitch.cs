/*
 * Two-state toggle button: each click flips value, shows the true or false sprite, and, when
 * onClick is set, runs its delegates and plays a click sound; presses show the matching pressed
 * sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISwitch : MonoBehaviour {

	public string trueSprite;
	public string truePressedSprite;

	public string falseSprite;
	public string falsePressedSprite;

	UISprite sprite;

	public bool value = true;
	public bool Value{
		get{ return value; }
		// Unlike OnClick, setting Value changes the sprite but fires no delegates or sound.
		set{
			this.value = value;
			sprite.spriteName = value ? trueSprite : falseSprite;
		}
	}

	public List<EventDelegate> onClick = new List<EventDelegate>();


	// Use this for initialization
	void Start () {
		sprite = gameObject.GetComponent<UISprite>();
		// Start resets value to true, the state BattleView starts in, and shows its sprite.
		value = true;
		if(sprite != null) sprite.spriteName = trueSprite;
	}
	
	public void OnClick() {

		value = !value;
		if(sprite != null) sprite.spriteName = value ? trueSprite : falseSprite;
		if(onClick != null) {
			EventDelegate.Execute(onClick);
			GameTool.PlaySoundEffect("uiCommon/Click");
		}
	}

	/// <summary>
	/// flag is true while held down; release restores the unpressed sprite for the current value.
	/// </summary>
	void OnPress(bool flag) {
		if(flag)
			sprite.spriteName = value ? truePressedSprite : falsePressedSprite;
		else  sprite.spriteName = value ? trueSprite : falseSprite;
	}
}
