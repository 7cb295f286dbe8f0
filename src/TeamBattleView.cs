/*
 * Team battle entry screen. It lays out the schedule text from the player's extra data, shows
 * either the join button or the joined mark, and counts down to the match start. When the
 * countdown reaches zero it moves applied players to the matching screen. Its buttons open the
 * rule, award, exchange, rank and lineup screens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 组队战界面
/// </summary>
public class TeamBattleView : EasyBaseView<TeamBattleController>
{
  public static TeamBattleView _isntance;
  public UIButton joinBtn; //加入按钮
  public UILabel timeLabel;
  public UILabel labelJoinTime;
  public UILabel labelMatchingTime;
  public UILabel labelTip;
  public UITexture bgTexture;
  public UISprite joinedSprite;
  public UITexture bottomTexture;

  private ReqPvpMatch req = new ReqPvpMatch();
  /// <summary>
  /// Seconds left, updated by UpdateTime; it stays long.MaxValue until a countdown runs.
  /// </summary>
  private long restTime = long.MaxValue;

  public override void InitView()
  {
    _isntance = this;
    Layout();
    CountDown();
    SetJoinButtonState(UserInstance.instance.playerExtra.isApply);
  }

  //布局
  private void Layout()
  {
    labelJoinTime.text = "报名时间：每日" + UserInstance.instance.playerExtra.pvpMatchApplyEnd + "前";
    labelMatchingTime.text = "战斗时间：每日" + UserInstance.instance.playerExtra.pvpMatchStartTime + "-" + UserInstance.instance.playerExtra.pvpMatchEndTime;
    labelTip.text = "开战后无法更改战斗阵容";
    bgTexture.mainTextureLater = "UI/TeamBattle/bg";
    bottomTexture.mainTextureLater = "UI/TeamBattle/vsiconbg";
    GameTool.GravityBottom(bottomTexture.gameObject, 2);
  }

  //倒计时
  private IEnumerator UpdateTime(long tmpTime)
  {
    // Runs once per second and restarts itself; reaching 0 shows the start text and triggers the
    // handover.
    yield return new WaitForSeconds(1);
    restTime = --tmpTime;
    if (tmpTime > 0)
    {
      SetTime(tmpTime);
      StartCoroutine(UpdateTime(tmpTime));
    }
    else
    {
      timeLabel.text = "比赛已开始";
      NofityIntoPvpMatch();
    }
  }

  private void CountDown()
  {//开始倒计时
    // The countdown only starts while server time lies inside the join window.
    if (TimeConfig.IsInTime(TimeConfig.StartJoinDateTime.TimeOfDay, TimeConfig.EndJoinDateTime.TimeOfDay))
    { //自动进入规则:开赛后再加30秒
      // The target is 30 seconds after the matching start. Example: start 20:00 and now 19:58:00
      // give 120 + 30 = 150 seconds.
      restTime = (long)(TimeConfig.StartMatchingDateTime - TimeConfig.GetServerTime()).TotalSeconds + 30;
      // If the matching end time of day has already passed today, one day (86400 s) is added.
      if (TimeConfig.EndMatchingDateTime.TimeOfDay.Ticks < TimeConfig.GetServerTime().TimeOfDay.Ticks)
      {
        restTime += (long)(new TimeSpan(1, 0, 0, 0).TotalSeconds);//跨天
      }
      timeLabel.gameObject.SetActive(true);
      // A non-positive result leaves the label active but unchanged and starts no countdown.
      if (restTime > 0)
      {
        SetTime(restTime);
        StartCoroutine(UpdateTime(restTime));
      }
      else
      {
        Debug.Log("OpenCountDown.time<=0");
      }
    }
  }

  //设置倒计时
  private void SetTime(long restTime)
  {
    // Example: 3725 s gives 1 hour, 2 minutes, 5 seconds.
    var h = restTime / (60 * 60);
    var m = restTime % (60 * 60) / 60;
    var s = (restTime % (60 * 60)) % 60;
    timeLabel.text = "距离比赛开始还有 " + h + "小时" + m + "分" + s + "秒";
  }

  private void SetJoinButtonState(bool flag)
  {
    // Only one of the two objects is activated here; the other keeps its current state.
    if (flag)
    {
      joinedSprite.gameObject.SetActive(true);
    }
    else
    {
      joinBtn.gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// 通知进入比赛界面
  /// </summary>
  public void NofityIntoPvpMatch()
  {
    // Only players who applied move on.
    if (UserInstance.instance.playerExtra.isApply)
      UIManager.instance.NextMoudle(new TeamBattleMatchingController());
  }

  //报名
  public void OnClick_Join()
  {
    if (!UserInstance.instance.playerExtra.isApply)
    {
      // On success the flag is set locally and the button is swapped for the joined sprite; on
      // failure a toast is shown.
      req.Join(
        delegate(bool result)
        {
          if (result)
          {
            UserInstance.instance.playerExtra.isApply = true;
            joinedSprite.gameObject.SetActive(true);
            joinBtn.gameObject.SetActive(false);
            GlobalManager.instance.messageController.Show("Tips", "比赛开始后阵容不能再做调整，请在比赛开始前布置好你的参赛阵容哦！", null);
          }
          else
          {
            GlobalManager.instance.msgToastController.Show("服务器异常，请稍后再试！");
          }
        });
    }
    else
    {
      GlobalManager.instance.msgToastController.Show("你已经报名成功！");
    }
  }

  //规则
  public void OnClick_Rule()
  {
    TeamBattleRuleController ctrl = new TeamBattleRuleController();
    ctrl.Show();
  }

  //积分奖励
  public void OnClick_Award()
  {
    TeamBattleAwardController ctrl = new TeamBattleAwardController();
    ctrl.Show();
  }

  //兑换精元
  public void OnClick_Exchange()
  {
    TeamBattleExchangeController ctrl = new TeamBattleExchangeController();
    ctrl.Show();
  }

  //排行榜
  public void OnClick_Rank()
  {
    TeamBattleRankController ctrl = new TeamBattleRankController();
    ctrl.Show();
  }

  //战斗部署
  public void OnClick_BattleArray()
  {
    UIManager.instance.NextMoudle(new PreFightController());
  }
}
