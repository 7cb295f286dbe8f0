/*
 * Fills one leaderboard row from a RankListItem. Column labels are positioned by column count, and
 * the rank shows as a medal sprite or a number. It also sets the head texture, an optional face
 * title and, for role ranks, a frame, element and class taken from the role config. Clicking the
 * row opens the info of the player whose uid Init stored.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankItem : MonoBehaviour
{
	public UITexture HeadIcon;

	public UISprite headIconFraem;

	public UISprite headIcoBg;

	public UISprite headIconClass;

	public UISprite headIconStar;

	public UISprite rankIndex;

	public UILabel rankLabel;

	public UISprite faceTitle;

	/// <summary>
	/// Column labels; this list must hold at least as many entries as the longest paramList passed
	/// in.
	/// </summary>
	public List<UILabel> ViewItems = new List<UILabel>();

	public long uid;

	/// <summary>
	/// InitData hides faceTitle first, so the title set afterwards stays visible only for items
	/// that have one. Only ROLE ranks parse headIcon as a role id for the frame; every other type
	/// hides the frame parts.
	/// </summary>
	public void Init(RankListItem item, RankListView.RankType currRankType)
	{
		this.uid = item.uId;
		this.InitData(item.paramList);
		if (item.faceStr != null)
		{
			this.faceTitle.spriteName = item.faceStr;
			this.faceTitle.gameObject.SetActive(true);
		}
		this.SetRankNum(item.rank);
		this.HeadIcon.mainTextureLater = "Icos/BigHeadIco/" + item.headIcon;
		if (currRankType == RankListView.RankType.ROLE)
		{
			this.SetHeadBg(item.rebirth, int.Parse(item.headIcon));
		}
		else
		{
			this.SetHeadBg(-1, 1);
		}
	}

	/// <summary>
	/// The layout is chosen by column count: exactly 2, then up to 3, up to 4 and up to 5. Counts
	/// below 2 also take the three-column positions, which touches ViewItems[2].
	/// </summary>
	private void InitData(string[] paramlist)
	{
		int num = paramlist.Length;
		for (int i = 0; i < num; i++)
		{
			this.ViewItems[i].gameObject.SetActive(true);
			this.ViewItems[i].text = paramlist[i];
		}
		this.faceTitle.gameObject.SetActive(false);
		if (num == 2)
		{
			this.ViewItems[0].transform.localPosition = new Vector3(-60f, 0f, 0f);
			this.ViewItems[1].transform.localPosition = new Vector3(220f, 0f, 0f);
		}
		else if (num <= 3)
		{
			this.ViewItems[0].transform.localPosition = new Vector3(-93f, 0f, 0f);
			this.ViewItems[1].transform.localPosition = new Vector3(90f, 0f, 0f);
			this.ViewItems[2].transform.localPosition = new Vector3(268f, 0f, 0f);
		}
		else if (num <= 4)
		{
			this.ViewItems[0].transform.localPosition = new Vector3(-119f, 0f, 0f);
			this.ViewItems[1].transform.localPosition = new Vector3(5f, 0f, 0f);
			this.ViewItems[2].transform.localPosition = new Vector3(137f, 0f, 0f);
			this.ViewItems[3].transform.localPosition = new Vector3(268f, 0f, 0f);
		}
		else if (num <= 5)
		{
			this.ViewItems[0].transform.localPosition = new Vector3(-121f, 0f, 0f);
			this.ViewItems[1].transform.localPosition = new Vector3(-11f, 0f, 0f);
			this.ViewItems[2].transform.localPosition = new Vector3(72f, 0f, 0f);
			this.ViewItems[3].transform.localPosition = new Vector3(161f, 0f, 0f);
			this.ViewItems[4].transform.localPosition = new Vector3(268f, 0f, 0f);
		}
	}

	/// <summary>
	/// Ranks 1 to 3 use sprites rank1 to rank3 and hide the number label. Ranks 4 to 49 show the
	/// number. Zero, negatives and 50 or more change nothing.
	/// </summary>
	private void SetRankNum(int rank)
	{
		if (rank <= 0)
		{
			return;
		}
		if (rank < 4)
		{
			this.rankIndex.spriteName = "rank" + rank;
			this.rankIndex.gameObject.SetActive(true);
			this.rankLabel.gameObject.SetActive(false);
		}
		else if (rank < 50)
		{
			this.rankLabel.text = rank.ToString();
			this.rankLabel.gameObject.SetActive(true);
		}
	}

	public void SetViewState(bool b)
	{
		for (int i = 0; i < this.ViewItems.Count; i++)
		{
			this.ViewItems[i].gameObject.SetActive(b);
		}
	}

	/// <summary>
	/// A negative i hides the frame, background, class and element sprites. A roleid of -1 returns
	/// without touching their visibility. Otherwise the frame sprites come from the phase index for
	/// rebirth i with role 1, and element and class come from the config whose id equals roleid.
	/// </summary>
	public void SetHeadBg(int i, int roleid = 1)
	{
		if (i < 0)
		{
			this.headIconFraem.gameObject.SetActive(false);
			this.headIcoBg.gameObject.SetActive(false);
			this.headIconClass.gameObject.SetActive(false);
			this.headIconStar.gameObject.SetActive(false);
			return;
		}
		if (roleid == -1)
		{
			return;
		}
		RoleConfig roleConfig = XmlSysConfig.RoleList.Find((RoleConfig a) => a.id == roleid);
		this.headIconFraem.gameObject.SetActive(true);
		this.headIcoBg.gameObject.SetActive(true);
		this.headIconClass.gameObject.SetActive(true);
		this.headIconStar.gameObject.SetActive(true);
		this.headIcoBg.spriteName = "headframe_bg_0" + HeadIconItem.GetIndexByPhase(1, i);
		this.headIconFraem.spriteName = "sheadframe_0" + HeadIconItem.GetIndexByPhase(1, i);
		if (this.headIconStar != null)
		{
			string spriteName = "element_" + roleConfig.element;
			this.headIconStar.spriteName = spriteName;
		}
		if (this.headIconClass != null)
		{
			this.headIconClass.spriteName = "class_" + roleConfig.roleClass;
		}
	}

	/// <summary>
	/// Uses the uid stored by Init.
	/// </summary>
	public void OnClickItem()
	{
		GlobalManager.instance.otherPlyerInfoController.ShowOtherPlayerInfo(this.uid);
	}
}
