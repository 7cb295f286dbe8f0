/*
 * One ranking row: SetItemInfo fills rank, head icon, name, score, level and face title, and keeps
 * the player id so a click opens that player's info.
 */
using UnityEngine;

/// <summary>
/// 组队战排行榜
/// </summary>
public class TeamBattle_RankItem : MonoBehaviour
{
  public UILabel rankLabel;
  public UISprite rankSprite;
  public UITexture headIcon;
  public UILabel teamNameLabel;
  public UILabel scoreLabel;
  public UILabel levelLabel;
  public UISprite faceTitleSprite;

  private long uid;

  //设置信息
  public void SetItemInfo(PvpMatchPlayerScoreRank info)
  {
    uid = info.playerId;
    // Ranks below 4 show a sprite; others show the number as text.
    if (info.rank < 4)
    {
      rankSprite.spriteName = "rank" + info.rank;
      rankSprite.gameObject.SetActive(true);
    }
    else
    {
      rankLabel.text = info.rank.ToString();
      rankLabel.gameObject.SetActive(true);
    }
    // The head icon path is built from the head field.
    headIcon.mainTextureLater = "Icos/BigHeadIco/" + info.head;
    teamNameLabel.text = info.playerName;
    scoreLabel.text = info.score.ToString();
    levelLabel.text = info.level.ToString();
    faceTitleSprite.spriteName = GameTool.GetFaceTitle(info.sex, info.faceLevel);
  }

  //点击查看玩家信息
  public void OnClickItem()
  {
    GlobalManager.instance.otherPlyerInfoController.ShowOtherPlayerInfo(uid);
  }
}
