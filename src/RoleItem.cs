/*
 * Drives one card in the role list. RoleView calls Init with the data, and the next LateUpdate
 * builds the labels, head icon and badges once. Owned roles with any pending upgrade also get a
 * red point.
 */
using UnityEngine;

public class RoleItem : MonoBehaviour {
	public RoleView roleView;

	public TempRole tr;
	public UILabel roleName;
	public UILabel roleLevelInfo;
	public UILabel starlabel;
	public UISprite starSprite;
	public UISprite roleTypeIcon;
	public UISprite roleTypeBg;
	public UISprite isInBattle;

	public UISprite clipSp;
	public HeadIconItem headItem;
	private RoleConfig roleConfig;

	/// <summary>
	/// Set by Init and used only for the red point; InitSelf decides owned or not from tr.isHave
	/// instead.
	/// </summary>
	public bool isHave = false;
	private bool inited = false;

	public void Init(TempRole tr, bool isHave)
	{
		this.tr = tr;
		this.isHave = isHave;
	}

	public void LateUpdate()
	{
		// Runs once, after Init has supplied tr; a card created without data stays blank until
		// then.
		if (!inited && tr != null) {
			InitSelf ();
			if (isHave) {
				RoleRedPoint rr = UserInstance.instance.GetRoleRedPoint (tr.roleId);
				if (rr != null) {
					if(rr.isShowPoint)
						GetComponent<UIButton>().SetRedPoint(true);
				}
			}
		}
	}

	public void InitSelf()
	{
		if (inited && tr != null) {
			return;
		}
		int lv = 0;
		int roleType = tr.roleType;
		int drId = 0;
		if (tr.isInBattle)
			isInBattle.gameObject.SetActive (true);
		// Unowned roles show level 1, pass config quality in place of rebirth to the name color,
		// and show the clip mask.
		if (tr.isHave == 0) {
			lv = 0;
			drId = tr.roleConfig.id;
			this.roleLevelInfo.text = LocalizationManager.GetInstance.Get ("role:levels", 1);
			RoleNameRebirthColor.SetDarkColor(roleName, tr.roleConfig.quality, tr.roleConfig.name);
			clipSp.gameObject.SetActive (true);
		} else {
			// Owned roles show at least level 1, even when the stored level is 0.
			lv = tr.level > 0 ? tr.level : 1;
			drId = tr.roleConfig.id;
			int phase = tr.role.rebirth;
			this.roleLevelInfo.text = LocalizationManager.GetInstance.Get ("role:levels", lv);
			RoleNameRebirthColor.SetDarkColor(roleName,tr.role.rebirth,tr.roleConfig.name);
			clipSp.gameObject.SetActive (false);
		}

		headItem.SetHeadIcon (drId);
		this.roleConfig = tr.roleConfig;
		starlabel.text = LocalizationManager.GetInstance.Get ("zodiac:" + roleConfig.starId);
		starSprite.spriteName = "star_" + roleConfig.starId;
		// roleType 1 reads as human and sex 1 as male; any other value falls to fairy and female.
		var typeStr = roleType == 1 ? "human" : "fairy";
		var sexStr = roleConfig.sex == 1 ? "male" : "female";
		roleTypeIcon.spriteName = typeStr + "_" + sexStr;
		roleTypeBg.spriteName = roleConfig.sex == 1 ? "Book clip_blue" : "Book clip";
		clipSp.spriteName = roleType == 1 ? "race_human_mask" : "The elves mask";

		inited = true;
	}

	/// <summary>
	/// Index 0 to 3 picks a fixed color; any other index leaves all components at 0 and yields
	/// black.
	/// </summary>
	public static Color getElementColor(int index)
	{
		float r=0;
		float g=0;
		float b=0;
		switch (index) {
		case 0:
			r = 109f/255;
			g=37f/255;
			b=5f/255;
			break;
		case 1:
			r = 6f/255;
			g=112f/255;
			b=143f/255;
			break;
		case 2:
			r = 167f/255;
			g=37f/255;
			b=12f/255;
			break;
		case 3:
			r = 5f/255;
			g=109f/255;
			b=22f/255;
			break;
		}
		Color color = new Color(r,g,b);
		return color;
	}

	public void OnTouchRole(RoleController.GotoType gotoType = RoleController.GotoType.NON)
	{
		lock (RoleShowController.singletonLock) {
			// The lock plus the type check stop a second touch from stacking another
			// RoleShowController while one is current.
			if (UIManager.instance.getCurrUIController ().GetType () != typeof(RoleShowController)) {
				RoleShowController RSController = new RoleShowController();
				RSController.myOwnRoleList = this.roleView.myOwnRoleList;
				RSController.noMyOwnRoleList = this.roleView.NoOwnRoleList;
				RSController.roleConfig = tr.roleConfig;
				RSController.pr = tr.role;
				RSController.roldType = tr.roleType;
				RSController.gotoType = gotoType;
				UIManager.instance.NextMoudle(RSController);
				StaticModelView.Instance.ClickBack();
			}
		}
	}


}
