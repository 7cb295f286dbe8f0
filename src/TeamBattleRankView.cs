/*
 * Shows the team battle ranking list and the player's own rank. InitData subscribes to the scroll
 * view's drag-finished event and requests the ranking. SetData then fills the own-rank row and the
 * first batch of items. Further batches are appended when a drag ends at the bottom, PreCount at a
 * time, up to MaxCount entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamBattleRankView : EasySmallView
{
  /// <summary>
  /// Items added per batch.
  /// </summary>
  private const int PreCount = 10;//预加载个数
  /// <summary>
  /// Upper limit on items ever drawn, whatever the list size.
  /// </summary>
  private const int MaxCount = 50;//中加载个数

  public TeamBattle_RankItem rankItem;
  public UILabel myRankLabel;
  public UILabel myNameLabel;
  public UILabel myScoreLabel;
  public UILabel myLevelLabel;
  public UISprite myFaceTitleSprite;
  public UISprite myRankSprite;
  public UIScrollView scrollView;
  public UIGrid grid;

  /// <summary>
  /// Count of items drawn so far, and the start index of the next batch.
  /// </summary>
  private int curorIndex;//当前光标
  private List<PvpMatchPlayerScoreRank> dataList;
  private int canDrawCount;

  private ReqPvpMatch req = new ReqPvpMatch();

  public override void InitData()
  {
    base.InitData();
    scrollView.onDragFinished += OnDragFinished;
    req.GetPlayerRanking(SetData, UserInstance.instance.USER_DATA.playerId);
  }

  private void SetData(List<PvpMatchPlayerScoreRank> list, PvpMatchPlayerScoreRank myRank)
  {
    dataList = list;
    canDrawCount = list.Count > MaxCount ? MaxCount : list.Count;
    SetMyRankInfo(myRank);
    SetItemInfo(list);
  }

  private void SetItemInfo(List<PvpMatchPlayerScoreRank> list)
  {
    int count = list.Count > PreCount ? PreCount : list.Count;
    AddMutliItem(list.GetRange(0, count), count);//步长
  }

  private void SetMyRankInfo(PvpMatchPlayerScoreRank info)
  {
    // A player id of 0 means no own rank, so only the rank label is set and the other fields are
    // left unset.
    if (info.playerId == 0)
    {
      myRankLabel.text = "未参加";
      return;
    }
    // Ranks below 4 use a sprite named "rank" plus the number.
    if (info.rank < 4)
    {
      myRankSprite.spriteName = "rank" + info.rank;
      myRankSprite.gameObject.SetActive(true);
      myRankLabel.text = "我的排名：";
    }
    else
    {
      myRankLabel.text = "我的排名:[a36e1e]" + info.rank;
    }
    myNameLabel.text = info.playerName;
    myScoreLabel.text = info.score.ToString();
    myLevelLabel.text = info.level.ToString();
    myFaceTitleSprite.spriteName = GameTool.GetFaceTitle(info.sex, info.faceLevel);
    myFaceTitleSprite.gameObject.SetActive(true);
  }

  //添加多个
  private void AddMutliItem(List<PvpMatchPlayerScoreRank> itemList, int count)
  {
    for (int i = 0; i < count; i++)
    {
      AddItem(itemList[i]);
      curorIndex++;
    }
    flushRank();
  }

  //添加单个
  private void AddItem(PvpMatchPlayerScoreRank info)
  {
    GameObject obj = NGUITools.AddChild(grid.gameObject, rankItem.gameObject);
    TeamBattle_RankItem tem = obj.GetComponent<TeamBattle_RankItem>();
    tem.SetItemInfo(info);
    obj.SetActive(true);
  }

  //刷新列表
  private void flushRank()
  {
    grid.Reposition();
    grid.repositionNow = true;
  }

  #region 拖动更新

  private void OnDragFinished()
  {
    scrollView.UpdateScrollbars(true);
    // A y offset of at most 1 is treated as reaching the bottom of the list.
    var constrainOffset = scrollView.panel.CalculateConstrainOffset(scrollView.bounds.min, scrollView.bounds.min);
    //偏移量等于0是在底部
    if (constrainOffset.y <= 1)
    {
      // The batch size is the smaller of PreCount and what remains under the cap. Example with 23
      // entries: 10, then 10, then 3, then nothing.
      var count = canDrawCount - curorIndex >= PreCount ? PreCount : canDrawCount - curorIndex;
      if (count > 0)
      {
        AddMutliItem(dataList.GetRange(curorIndex, count), count);
      }
    }
  }

  #endregion
}
