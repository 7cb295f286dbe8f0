/*
 * Fills a head portrait from a TinyPlayerRole. It sets the icon sprite, a frame and frame
 * background chosen by role and rebirth phase, the level text, element and class sprites from the
 * matching role config, and a large head texture. UpdateBlood separately reveals the health bar
 * and sets its value.
 */
using UnityEngine;

public class HeadInfo : MonoBehaviour
{
	public UISprite spFrame;

	public UISprite spFrameBg;

	public UISprite spIcon;

	public UILabel lbLevel;

	public UISprite star;

	public UISprite occupation;

	public UITexture textureIcon;

	public UISprite bloodBlokSprite;

	public UIProgressBar bloodBar;

	public void Init(TinyPlayerRole tpr)
	{
		// A null role, or a negative rebirth or level, leaves every widget as it was.
		if (tpr == null || tpr.rebirth < 0 || tpr.level < 0)
		{
			return;
		}
		if (this.spIcon != null)
		{
			this.spIcon.spriteName = tpr.roleId.ToString();
		}
		if (this.spFrame != null)
		{
			this.spFrame.spriteName = "sheadframe_0" + HeadIconItem.GetIndexByPhase(tpr.roleId, tpr.rebirth);
		}
		if (this.spFrameBg != null)
		{
			this.spFrameBg.spriteName = "headframe_bg_0" + HeadIconItem.GetIndexByPhase(tpr.roleId, tpr.rebirth);
		}
		if (this.lbLevel != null)
		{
			this.lbLevel.text = "Lv." + tpr.level;
		}
		RoleConfig roleConfig = XmlSysConfig.RoleList.Find((RoleConfig a) => a.id == tpr.roleId);
		if (roleConfig != null)
		{
			this.star.spriteName = "element_" + roleConfig.element;
			this.occupation.spriteName = "class_" + roleConfig.roleClass;
		}
		// This replaces the icon name set above with the fallback que when no sprite of that name
		// exists.
		this.SetTextureIcon(tpr.roleId);
	}

	public void UpdateBlood(float blood)
	{
		// The bar and block sprite only become visible once a value arrives. The blood value is
		// assigned straight to the progress bar.
		this.bloodBlokSprite.gameObject.SetActive(true);
		this.bloodBar.value = blood;
		this.bloodBar.gameObject.SetActive(true);
	}

	private void SetTextureIcon(int roleId)
	{
		if (this.spIcon != null)
		{
			this.spIcon.spriteName = ((!GameTool.ExistenceSprite(this.spIcon, roleId.ToString())) ? "que" : roleId.ToString());
		}
		if (this.textureIcon != null)
		{
			string mainTextureLater = "Icos/BigHeadIco/" + roleId;
			this.textureIcon.mainTextureLater = mainTextureLater;
		}
	}
}
