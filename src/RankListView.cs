/*
 * Shows five leaderboards as tabs, each a scrolling grid of RankItem rows plus a row for the
 * player's own rank. Opening starts a coroutine that selects the controller's tab and requests
 * data. Each ReqRank callback converts its records into RankListItem rows, caches them per
 * RankType in RankDict and MyRankDict, and calls UpdatePanel. UpdatePanel fills the first ten
 * rows, and each finished drag near the bottom appends up to ten more from the cache, stopping at
 * fifty. Tab clicks reuse a cached list when one exists and otherwise request it; their handlers
 * are wired by the first level or arena response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AppearEffect(AppearType.FADE, 0.5f, 0.3f)]
public class RankListView : EasyBaseView<RankListController>
{
	public enum RankType
	{
		LEVEl,
		ROLE,
		PVP,
		PVE,
		FACE
	}

	/// <summary>
	/// Upper bound on row indexes that AddTenItem will add while scrolling.
	/// </summary>
	private const int RANKCOUNT = 50;

	public List<UISprite> spNum = new List<UISprite>();

	public List<UIToggle> TabButtonList = new List<UIToggle>();

	public List<GameObject> TitleList = new List<GameObject>();

	public GameObject goGrid;

	public UIScrollView scrollView;

	public GameObject goRankItem;

	public List<UILabel> MyRankList = new List<UILabel>();

	public List<GameObject> RankItemList = new List<GameObject>();

	public UISprite faceTitle;

	public UILabel laMyRank;

	/// <summary>
	/// Indexed by the same number as RankType, so the panel index passed to UpdatePanel picks the
	/// heading: 0 LEVEl, 1 ROLE, 2 PVP, 3 PVE, 4 FACE.
	/// </summary>
	private string[] titles = new string[]
	{
		"Team Rank",
		"Char Rank",
		"Tournament Rank",
		"Dungeon Rank",
		"Face Rank"
	};

	public UILabel rankTitle;

	/// <summary>
	/// Position, in the current tab's cached list, of the next row to add. It is reset to 0
	/// whenever the grid is emptied.
	/// </summary>
	private int indexx;

	/// <summary>
	/// Latest converted list per tab. Whether a key is present decides whether InitData redraws
	/// from cache or sends a new request.
	/// </summary>
	private Dictionary<RankListView.RankType, List<RankListItem>> RankDict = new Dictionary<RankListView.RankType, List<RankListItem>>();

	/// <summary>
	/// The player's own row per tab, written in every callback right after the RankDict entry of
	/// the same type.
	/// </summary>
	private Dictionary<RankListView.RankType, RankListItem> MyRankDict = new Dictionary<RankListView.RankType, RankListItem>();

	private ReqRank rr = new ReqRank();

	/// <summary>
	/// Number of rows added per batch, both on first display and on each drag-triggered load.
	/// </summary>
	private int preCount = 10;

	public RankListView.RankType curClickType;

	/// <summary>
	/// Holds RegistOnClickEvent until the first level or arena response runs it. It is then set to
	/// null, so tab handlers are registered only once.
	/// </summary>
	private Action AddEvent;

	private bool isArena;

	/// <summary>
	/// Subscribes drag loading, which OnClickCloseButton removes again, and defers the first
	/// request to a coroutine.
	/// </summary>
	public override void InitView()
	{
		this.scrollView.onDragFinished += new UIScrollView.OnDragNotification(this.OnDragFinished);
		this.AddEvent = new Action(this.RegistOnClickEvent);
		base.StartCoroutine(this.RequestData((RankListView.RankType)base.GetController().tabIndex));
	}

	/// <summary>
	/// Waits for the end of the frame before marking the tab toggle as selected. Only LEVEl and PVP
	/// send a request from here.
	/// </summary>
	private IEnumerator RequestData(RankListView.RankType type)
	{
		yield return new WaitForEndOfFrame();
		this.curClickType = type;
		this.TabButtonList[(int)type].value = true;
		Debug.LogError("RequestData:" + type);
		if (type != RankListView.RankType.LEVEl)
		{
			if (type == RankListView.RankType.PVP)
			{
				this.rr.ArenaRank(new Action<List<ArenaRank>, ArenaRank>(this.GetArenaRankList));
			}
		}
		else
		{
			this.rr.LevelRank(new Action<List<LevelRank>, LevelRank>(this.GetLevelRankList));
		}
		yield break;
	}

	/// <summary>
	/// Runs when the level request returns. It first wires tab clicks if they are still pending,
	/// then maps each record to the columns name, level and exp, replaces the LEVEl cache and the
	/// player's own row, and shows panel 0.
	/// </summary>
	private void GetLevelRankList(List<LevelRank> list, LevelRank lr)
	{
		if (this.AddEvent != null)
		{
			this.AddEvent();
			this.AddEvent = null;
		}
		Debug.LogError("GetLevelRankList");
		List<RankListItem> list2 = new List<RankListItem>();
		for (int i = 0; i < list.Count; i++)
		{
			RankListItem item = new RankListItem();
			item.uId = list[i].uid;
			item.rank = list[i].rank;
			item.headIcon = list[i].head.ToString();
			item.paramList = new string[3];
			item.paramList[0] = list[i].name;
			item.paramList[1] = list[i].level.ToString();
			item.paramList[2] = list[i].exp.ToString();
			list2.Add(item);
		}
		// Checking ContainsKey before assigning or adding keeps one entry per type, so a repeated
		// response replaces the old list.
		if (this.RankDict.ContainsKey(RankListView.RankType.LEVEl))
		{
			this.RankDict[RankListView.RankType.LEVEl] = list2;
		}
		else
		{
			this.RankDict.Add(RankListView.RankType.LEVEl, list2);
		}
		RankListItem item2 = new RankListItem();
		item2.uId = lr.uid;
		item2.rank = lr.rank;
		item2.headIcon = lr.head.ToString();
		item2.paramList = new string[3];
		item2.paramList[0] = lr.name;
		item2.paramList[1] = lr.level.ToString();
		item2.paramList[2] = lr.exp.ToString();
		if (this.MyRankDict.ContainsKey(RankListView.RankType.LEVEl))
		{
			this.MyRankDict[RankListView.RankType.LEVEl] = item2;
		}
		else
		{
			this.MyRankDict.Add(RankListView.RankType.LEVEl, item2);
		}
		this.UpdatePanel(0, this.MyRankDict[RankListView.RankType.LEVEl], this.RankDict[RankListView.RankType.LEVEl]);
	}

	/// <summary>
	/// Bubble sort by level, highest first. Each pass walks from the end down to i and swaps
	/// neighbours when the later level is strictly greater, so equal levels keep their order.
	/// Example: levels 3, 7, 7, 5 become 7, 7, 5, 3. Null or empty lists return untouched.
	/// </summary>
	private void SortLevelRank(List<LevelRank> list)
	{
		if (list == null || list.Count <= 0)
		{
			return;
		}
		int num = list.Count - 1;
		for (int i = 0; i < num; i++)
		{
			for (int j = num; j > i; j--)
			{
				if (list[j].level > list[j - 1].level)
				{
					LevelRank value = list[j];
					list[j] = list[j - 1];
					list[j - 1] = value;
				}
			}
		}
	}

	/// <summary>
	/// Role-ranking columns are role name, player name and level. Rebirth is copied into the list
	/// rows, where RankItem uses it for the head frame.
	/// </summary>
	private void GetPlayerRoleRankList(List<PlayerRoleRank> list, PlayerRoleRank prr)
	{
		Debug.LogError("GetPlayerRoleRankList");
		List<RankListItem> list2 = new List<RankListItem>();
		for (int i = 0; i < list.Count; i++)
		{
			RankListItem item = new RankListItem();
			item.uId = list[i].uid;
			item.rank = list[i].rank;
			item.headIcon = list[i].head.ToString();
			item.paramList = new string[3];
			item.paramList[0] = list[i].roleName;
			item.paramList[1] = list[i].name;
			item.paramList[2] = list[i].level.ToString();
			item.rebirth = list[i].rebirth;
			list2.Add(item);
		}
		if (this.RankDict.ContainsKey(RankListView.RankType.ROLE))
		{
			this.RankDict[RankListView.RankType.ROLE] = list2;
		}
		else
		{
			this.RankDict.Add(RankListView.RankType.ROLE, list2);
		}
		RankListItem item2 = new RankListItem();
		item2.uId = prr.uid;
		item2.rank = prr.rank;
		item2.headIcon = prr.head.ToString();
		item2.paramList = new string[3];
		item2.paramList[0] = prr.roleName;
		item2.paramList[1] = prr.name.ToString();
		item2.paramList[2] = prr.level.ToString();
		if (this.MyRankDict.ContainsKey(RankListView.RankType.ROLE))
		{
			this.MyRankDict[RankListView.RankType.ROLE] = item2;
		}
		else
		{
			this.MyRankDict.Add(RankListView.RankType.ROLE, item2);
		}
		this.UpdatePanel(1, this.MyRankDict[RankListView.RankType.ROLE], this.RankDict[RankListView.RankType.ROLE]);
	}

	/// <summary>
	/// Face ranking leaves the middle column empty and puts the face value third. The faceStr from
	/// GameTool.GetFaceTitle shows as a title sprite on each row and on the own-rank row.
	/// </summary>
	private void GetFaceRankList(List<FaceRank> list, FaceRank fr)
	{
		Debug.LogError("GetFaceRankList");
		List<RankListItem> list2 = new List<RankListItem>();
		for (int i = 0; i < list.Count; i++)
		{
			RankListItem item = new RankListItem();
			item.uId = list[i].uid;
			item.rank = list[i].rank;
			item.headIcon = list[i].head.ToString();
			item.paramList = new string[3];
			item.paramList[0] = list[i].name;
			item.paramList[1] = string.Empty;
			item.paramList[2] = list[i].face.ToString();
			item.faceStr = GameTool.GetFaceTitle(list[i].sex, list[i].faceLevel);
			list2.Add(item);
		}
		if (this.RankDict.ContainsKey(RankListView.RankType.FACE))
		{
			this.RankDict[RankListView.RankType.FACE] = list2;
		}
		else
		{
			this.RankDict.Add(RankListView.RankType.FACE, list2);
		}
		RankListItem item2 = new RankListItem();
		item2.uId = fr.uid;
		item2.rank = fr.rank;
		item2.headIcon = fr.head.ToString();
		item2.paramList = new string[3];
		item2.paramList[0] = fr.name;
		item2.paramList[1] = string.Empty;
		item2.paramList[2] = fr.face.ToString();
		item2.faceStr = GameTool.GetFaceTitle(fr.sex, fr.faceLevel);
		if (this.MyRankDict.ContainsKey(RankListView.RankType.FACE))
		{
			this.MyRankDict[RankListView.RankType.FACE] = item2;
		}
		else
		{
			this.MyRankDict.Add(RankListView.RankType.FACE, item2);
		}
		this.UpdatePanel(4, this.MyRankDict[RankListView.RankType.FACE], this.RankDict[RankListView.RankType.FACE]);
	}

	/// <summary>
	/// Pending tab clicks are wired before the empty check. An empty list then returns at once, so
	/// the panel keeps what it showed and nothing is cached for PVP; a later PVP tab click
	/// therefore requests again.
	/// </summary>
	private void GetArenaRankList(List<ArenaRank> list, ArenaRank ar)
	{
		if (this.AddEvent != null)
		{
			this.AddEvent();
			this.AddEvent = null;
		}
		this.isArena = true;
		if (list.Count == 0)
		{
			return;
		}
		Debug.LogError("GetArenaRankList  竞技榜");
		List<RankListItem> list2 = new List<RankListItem>();
		for (int i = 0; i < list.Count; i++)
		{
			RankListItem item = new RankListItem();
			item.uId = list[i].uid;
			item.rank = list[i].rank;
			item.headIcon = list[i].head.ToString();
			item.paramList = new string[3];
			item.paramList[0] = list[i].name;
			item.paramList[1] = list[i].level.ToString();
			item.paramList[2] = list[i].fighting.ToString();
			list2.Add(item);
		}
		if (this.RankDict.ContainsKey(RankListView.RankType.PVP))
		{
			this.RankDict[RankListView.RankType.PVP] = list2;
		}
		else
		{
			this.RankDict.Add(RankListView.RankType.PVP, list2);
		}
		RankListItem item2 = new RankListItem();
		item2.uId = ar.uid;
		item2.rank = ar.rank;
		item2.headIcon = ar.head.ToString();
		item2.paramList = new string[3];
		item2.paramList[0] = ar.name;
		item2.paramList[1] = ar.level.ToString();
		item2.paramList[2] = ar.fighting.ToString();
		if (this.MyRankDict.ContainsKey(RankListView.RankType.PVP))
		{
			this.MyRankDict[RankListView.RankType.PVP] = item2;
		}
		else
		{
			this.MyRankDict.Add(RankListView.RankType.PVP, item2);
		}
		this.UpdatePanel(2, this.MyRankDict[RankListView.RankType.PVP], this.RankDict[RankListView.RankType.PVP]);
	}

	/// <summary>
	/// PVE rows have two columns, name and star count, which selects the two-column layout in both
	/// RankItem and InitMyRankData.
	/// </summary>
	private void GetPVERankList(List<PVERank> list, PVERank pver)
	{
		Debug.LogError("GetPVERankList");
		List<RankListItem> list2 = new List<RankListItem>();
		for (int i = 0; i < list.Count; i++)
		{
			RankListItem item = new RankListItem();
			item.uId = list[i].uid;
			item.rank = list[i].rank;
			item.headIcon = list[i].head.ToString();
			item.paramList = new string[2];
			item.paramList[0] = list[i].name;
			item.paramList[1] = list[i].star.ToString();
			list2.Add(item);
		}
		if (this.RankDict.ContainsKey(RankListView.RankType.PVE))
		{
			this.RankDict[RankListView.RankType.PVE] = list2;
		}
		else
		{
			this.RankDict.Add(RankListView.RankType.PVE, list2);
		}
		RankListItem item2 = new RankListItem();
		item2.uId = pver.uid;
		item2.rank = pver.rank;
		item2.headIcon = pver.head.ToString();
		item2.paramList = new string[2];
		item2.paramList[0] = pver.name;
		item2.paramList[1] = pver.star.ToString();
		if (this.MyRankDict.ContainsKey(RankListView.RankType.PVE))
		{
			this.MyRankDict[RankListView.RankType.PVE] = item2;
		}
		else
		{
			this.MyRankDict.Add(RankListView.RankType.PVE, item2);
		}
		this.UpdatePanel(3, this.MyRankDict[RankListView.RankType.PVE], this.RankDict[RankListView.RankType.PVE]);
	}

	/// <summary>
	/// Every tab switch rewinds the scroll view, empties the grid and hides the own-rank labels. It
	/// then either requests data or redraws from cache, and the cached path uses the enum value as
	/// the panel index.
	/// </summary>
	private void InitData(RankListView.RankType type)
	{
		this.scrollView.ResetPosition();
		GameTool.DeleteGridChild(this.goGrid);
		this.indexx = 0;
		this.SetMyRankActiveFalse();
		if (!this.RankDict.ContainsKey(type))
		{
			switch (type)
			{
			case RankListView.RankType.LEVEl:
				this.rr.LevelRank(new Action<List<LevelRank>, LevelRank>(this.GetLevelRankList));
				break;
			case RankListView.RankType.ROLE:
				this.rr.PlayerRoleRank(new Action<List<PlayerRoleRank>, PlayerRoleRank>(this.GetPlayerRoleRankList));
				break;
			case RankListView.RankType.PVP:
				this.rr.ArenaRank(new Action<List<ArenaRank>, ArenaRank>(this.GetArenaRankList));
				break;
			case RankListView.RankType.PVE:
				this.rr.PlayerCareerRank(new Action<List<PVERank>, PVERank>(this.GetPVERankList));
				break;
			case RankListView.RankType.FACE:
				this.rr.FaceRank(new Action<List<FaceRank>, FaceRank>(this.GetFaceRankList));
				break;
			}
		}
		else
		{
			this.UpdatePanel((int)type, this.MyRankDict[type], this.RankDict[type]);
		}
	}

	/// <summary>
	/// Shows only the header object whose position equals index, so TitleList order must follow
	/// RankType.
	/// </summary>
	private void SetTitle(int index)
	{
		this.rankTitle.text = this.titles[index];
		for (int i = 0; i < this.TitleList.Count; i++)
		{
			this.TitleList[i].SetActive((i != index) ? false : true);
		}
	}

	private void SetMyRankActiveFalse()
	{
		for (int i = 0; i < this.MyRankList.Count; i++)
		{
			this.MyRankList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Turns on one label per column and picks x positions by exact column count; counts outside 2
	/// to 5 keep their earlier positions. MyRankList needs at least as many labels as there are
	/// columns. This hides faceTitle, so UpdatePanel must set the face title after this call.
	/// </summary>
	private void InitMyRankData(string[] paramlist)
	{
		int num = paramlist.Length;
		for (int i = 0; i < num; i++)
		{
			this.MyRankList[i].gameObject.SetActive(true);
			this.MyRankList[i].text = paramlist[i];
		}
		this.faceTitle.gameObject.SetActive(false);
		if (num == 2)
		{
			this.MyRankList[0].transform.localPosition = new Vector3(-80f, 0f, 0f);
			this.MyRankList[1].transform.localPosition = new Vector3(200f, 0f, 0f);
		}
		else if (num == 3)
		{
			this.MyRankList[0].transform.localPosition = new Vector3(-117f, 0f, 0f);
			this.MyRankList[1].transform.localPosition = new Vector3(69f, 0f, 0f);
			this.MyRankList[2].transform.localPosition = new Vector3(251f, 0f, 0f);
		}
		else if (num == 4)
		{
			this.MyRankList[0].transform.localPosition = new Vector3(-127f, 0f, 0f);
			this.MyRankList[1].transform.localPosition = new Vector3(-4f, 0f, 0f);
			this.MyRankList[2].transform.localPosition = new Vector3(126f, 0f, 0f);
			this.MyRankList[3].transform.localPosition = new Vector3(251f, 0f, 0f);
		}
		else if (num == 5)
		{
			this.MyRankList[0].transform.localPosition = new Vector3(-136f, 0f, 0f);
			this.MyRankList[1].transform.localPosition = new Vector3(-26f, 0f, 0f);
			this.MyRankList[2].transform.localPosition = new Vector3(58f, 0f, 0f);
			this.MyRankList[3].transform.localPosition = new Vector3(143f, 0f, 0f);
			this.MyRankList[4].transform.localPosition = new Vector3(251f, 0f, 0f);
		}
	}

	/// <summary>
	/// Redraws a whole tab: the heading, the own rank number and columns, then the grid. The grid
	/// is emptied and the first min(10, count) rows are added, e.g. 4 rows for a 4-entry list,
	/// leaving indexx at the next row to load.
	/// </summary>
	private void UpdatePanel(int index, RankListItem myRank, List<RankListItem> itemList)
	{
		this.SetTitle(index);
		this.laMyRank.text = myRank.rank.ToString();
		this.InitMyRankData(myRank.paramList);
		if (myRank.faceStr != null)
		{
			this.faceTitle.spriteName = myRank.faceStr;
			this.faceTitle.gameObject.SetActive(true);
		}
		GameTool.DeleteGridChild(this.goGrid);
		this.indexx = 0;
		int count = Math.Min(this.preCount, itemList.Count);
		int num = 0;
		while (num < count)
		{
			this.AddItem(itemList[this.indexx]);
			num++;
			this.indexx++;
		}
		this.flushRank();
	}

	/// <summary>
	/// Recomputes the scrollbars, then asks the panel for the offset needed to constrain the
	/// content's lower bound. When that offset's y is at most 1 and the current tab has a cached
	/// list, the next batch is appended.
	/// </summary>
	private void OnDragFinished()
	{
		this.scrollView.UpdateScrollbars(true);
		Vector3 vector = this.scrollView.panel.CalculateConstrainOffset(this.scrollView.bounds.min, this.scrollView.bounds.min);
		if (vector.y <= 1f && this.RankDict.ContainsKey(this.curClickType))
		{
			this.AddTenItem(this.RankDict[this.curClickType], this.preCount);
		}
	}

	/// <summary>
	/// Appends up to count rows starting at indexx, stopping at the list end or at RANKCOUNT.
	/// Example: with 37 entries, after the first 10 the drags add 10, 10 and then 7, and later
	/// drags add nothing.
	/// </summary>
	private void AddTenItem(List<RankListItem> itemList, int count)
	{
		int num = 0;
		while (num < count && this.indexx < itemList.Count && this.indexx < RANKCOUNT)
		{
			this.AddItem(itemList[this.indexx]);
			num++;
			this.indexx++;
		}
		this.flushRank();
	}

	/// <summary>
	/// Repositions the grid at once, flags it for another reposition, and marks its widgets dirty
	/// so the new rows get laid out.
	/// </summary>
	private void flushRank()
	{
		this.goGrid.GetComponent<UIGrid>().Reposition();
		this.goGrid.GetComponent<UIGrid>().repositionNow = true;
		NGUITools.SetDirty(this.goGrid);
	}

	/// <summary>
	/// Instantiates the row template under the grid and hides all its column labels. Init then
	/// turns on only as many as the item has columns, and curClickType decides whether the role
	/// head frame is drawn.
	/// </summary>
	private void AddItem(RankListItem item)
	{
		GameObject gameObject = NGUITools.AddChild(this.goGrid, this.goRankItem);
		RankItem component = gameObject.GetComponent<RankItem>();
		component.SetViewState(false);
		component.Init(item, this.curClickType);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Each tab's listener parameter is its list position cast to RankType, so TabButtonList order
	/// must match the enum.
	/// </summary>
	private void RegistOnClickEvent()
	{
		for (int i = 0; i < this.TabButtonList.Count; i++)
		{
			UIEventListener.Get(this.TabButtonList[i].gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickTabButton);
			UIEventListener.Get(this.TabButtonList[i].gameObject).parameter = (RankListView.RankType)i;
		}
	}

	/// <summary>
	/// Reads back the stored enum and makes it current before InitData, so new rows and drag
	/// loading use the new tab.
	/// </summary>
	private void OnClickTabButton(GameObject go)
	{
		this.curClickType = (RankListView.RankType)((int)UIEventListener.Get(go).parameter);
		this.InitData(this.curClickType);
	}

	/// <summary>
	/// Removes the drag handler added in InitView before leaving the view.
	/// </summary>
	public void OnClickCloseButton()
	{
		this.scrollView.onDragFinished -= new UIScrollView.OnDragNotification(this.OnDragFinished);
		base.ClickBack();
	}
}
