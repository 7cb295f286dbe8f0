/*
 * Drives one gem slot of the lineup screen. Setting Item switches the slot between an empty add
 * state and a filled state that shows the gem's name and sprite. Add and remove clicks are sent
 * back to the owning LineUpView.
 */
using UnityEngine;

public class LineUpGemPos : MonoBehaviour
{
	public bool choose;

	public UILabel label_gemInfo;

	public UILabel label_gemValue;

	public UILabel label_gemEffect;

	public UISprite add;

	public UISprite gem;

	public GameObject hideGo;

	public GameObject titleGo;

	public GameObject lineGo;

	public LineUpView lineUpView;

	private ItemBase item;

	void Start ()
	{
		// Click handlers are wired only in edit mode, so a slot with choose set only displays.
		if (!choose) {
			UIEventListener.Get (gem.gameObject).onClick = OnClick_RemoveGem;
			UIEventListener.Get (add.gameObject).onClick = OnClick_AddGem;
		}

	}

	public ItemBase Item {
		get {
			return item;
		}
		set {
			// A null item and an item with id 0 both count as empty: SetHide(false) shows the add
			// sprite and the no-gem text.
			if (null == value || value.id == 0) {
				SetHide (false);
			} else {
				SetHide (true);
				if (null != value) {
					label_gemInfo.text = value.name;
				}
				// The sprite name is the item id as text; for example, id 301 selects sprite
				// "301".
				gem.spriteName = value.id.ToString ();
			}
			item = value;
		}
	}

	public void OnClick_AddGem (GameObject go)
	{
		// The slot finds its own index by reference in the view's list and passes it with false,
		// while LineUpRolePos opens the same chooser with true.
		for (int i = 0; i < lineUpView.gemPosList.Count; i++) {
			if (lineUpView.gemPosList [i] == this) {
				lineUpView.lineUpChooseRoleOrGem.Init (false, i);
				break;
			}
		}
	}

	public void OnClick_RemoveGem (GameObject go)
	{
		// Removing goes through the view so the slot is cleared and the gem id at this index
		// becomes 0.
		lineUpView.AddGem (this, null);
	}

	private void SetHide (bool v)
	{
		if (choose) {
			titleGo.SetActive (false);
			lineGo.SetActive (false);
		} else {
			titleGo.SetActive (true);
			lineGo.SetActive (true);
		}
		hideGo.SetActive (v);
		add.gameObject.SetActive (!v);
		gem.gameObject.SetActive (v);
		if (!v) {
			label_gemInfo.text = "没有宝石";
		}
	}
}
