/*
 * Drives the team battle matching screen, which shows both three-player sides, the state text, the
 * line linking the two fighters and a countdown between fights. Room snapshots and fight results
 * arrive through PutRoomInfos and PutPairFightInfo and are buffered in two queues. Two coroutines
 * drain those queues: GetRoomInfoByQueue reads room state and GetFightInfoByQueue reads single
 * fights. Update runs a per-second countdown that, when it ends, hands control to one of the two
 * coroutines depending on hasNextFight. Each coroutine then either reschedules itself or arms the
 * countdown again. CheckSelfPos swaps the room's groups when the player is found in the second
 * group, so the player's own side ends up in groupOne and teamList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


/// <summary>
/// 组队战匹配选择队伍界面
/// </summary>
public class TeamBattleMatchingView : EasyBaseView<TeamBattleMatchingController>
{
  /// <summary>
  /// Seconds for the between-fight countdown in Update, and also the retry delay of both queue
  /// coroutines.
  /// </summary>
  private const int BattleTime = 10; //战斗时间
  /// <summary>
  /// Assigned in InitView to the active view instance.
  /// </summary>
  public static TeamBattleMatchingView _instance;
  /// <summary>
  /// Connection line objects: indices 0-2 mark own slots, 3-5 opponent slots, and 6 and 7 are extra
  /// segments lit by SetConnectLine, so at least eight are needed.
  /// </summary>
  public List<GameObject> lineList; //线段
  /// <summary>
  /// Own side's three slots, filled from groupOne after CheckSelfPos may have swapped the groups.
  /// </summary>
  public List<TeamBattleMatchingItem> teamList; //我方阵营
  public List<TeamBattleMatchingItem> enemyList; //对方阵营
  public GameObject watchBtn; //观战按钮
  public UILabel middleLabel; //中间匹配状态文字
  public UILabel matchTimeLabel; //比赛时间文字
  public UITexture bg;

  #region 所需参数

  /// <summary>
  /// Stays false until PutRoomInfos receives type 0; until then PutPairFightInfo drops fight data.
  /// </summary>
  private bool canPut; //是否允许填充战斗消息
  /// <summary>
  /// Last drawn fight pair as "left:right" with 1-based slots; UpdateFightInfo reads it when the
  /// next result arrives, and it is null once a room's fights run out.
  /// </summary>
  private string lastFightPos; //上一场战斗位置

  /// <summary>
  /// Indexed by roomState: 0 and 1 are the two matching phases and 2 is fighting. Update also uses
  /// index 2 for the countdown text.
  /// </summary>
  private readonly string[] stateText = { "匹配\n队友中", "匹配\n对手中", "战斗中" };
  /// <summary>
  /// Decides where the countdown hands over: true goes to the fight queue, false to the room queue.
  /// </summary>
  private bool hasNextFight = false; //是否有下一场战斗
  /// <summary>
  /// Update counts down only while this is true.
  /// </summary>
  private bool countFlag; //倒计时开关
  /// <summary>
  /// Accumulates frame time; each whole second subtracts 1, so the fraction carries over and ticks
  /// do not drift.
  /// </summary>
  private float timer; //倒计时计数器

  private ReqPvpMatch req = new ReqPvpMatch();
  private Queue<PvpMatchRoom> queueRoom = new Queue<PvpMatchRoom>(); //队伍信息
  private Queue<PvpMatchInfo> queueFight = new Queue<PvpMatchInfo>(); //战斗信息
  private bool isSelfInLeft = true; //自己是否是操作方
  /// <summary>
  /// Seconds left in the countdown, reset to BattleTime whenever it stops or a new room arrives.
  /// </summary>
  private int time = BattleTime;

  #endregion

  /// <summary>
  /// Formats one player's fields for the debug logs in Play.
  /// </summary>
  public static string ToString(int i, PvpMatchPlayer info)
  {
    return "i=" + i + ",Id=" + info.playerId + ",积分=" + info.score + ",dead=" + info.dead +
           ",Hp=" + info.rolesHpStr + ",MaxHp=" + info.rolesMaxHpStr + ",名字=" + info.name + ",战斗力=" +
           info.combatPower;
  }

  /// <summary>
  /// The match-time timer starts first, then the initial snapshot is requested, and the room queue
  /// poll begins after two seconds whether or not that response has come.
  /// </summary>
  public override void InitView()
  {
    _instance = this;
    bg.mainTextureLater = "UI/TeamBattle/bg2";
    CountDownRestMatchTime();
    //进入界面请求数据
    req.GetBattleInfo(ShowRequestData);
    //启动回调协程
    StartCoroutine(GetRoomInfoByQueue(2));
    UIManager.instance.LoadAudioSoundEffect("SceneBGM/Scene_3",true);
  }

  //展示请求数据
  private void ShowRequestData(PvpMatchRoom roomInfo)
  {
    // Uses a local flag, so the isSelfInLeft field keeps its default until the room queue runs;
    // the call still swaps groups inside roomInfo before SetEnemyInfo reads them.
    bool iSelfInLeft = CheckSelfPos(roomInfo);
    middleLabel.text = stateText[roomInfo.roomState];
    if (roomInfo.roomState == 2)
    {
      if (!string.IsNullOrEmpty(roomInfo.fightState))
        DrawLine(roomInfo.fightState, iSelfInLeft);
      watchBtn.SetActive(true);
      SetEnemyInfo(roomInfo);
      // A fight already in progress starts the countdown with hasNextFight false, so when the
      // countdown ends Update polls the room queue rather than the fight queue.
      countFlag = true; //开启倒计时开关
      time = BattleTime; //设置战斗时间10秒
      hasNextFight = false; //避免开始时刷新战斗信息
    }
    else
    {
      Play(roomInfo);
    }
  }


  /// <summary>
  /// 填充队伍房间信息到缓存队列
  /// </summary>
  /// <param name="roomInfo">Room info.</param>
  public void PutRoomInfos(PvpMatchRoom roomInfo, int type = -1)
  {
    if (roomInfo == null)
    {
      Debug.LogError("PutRoomInfos.PvpMatchRoom=null");
      return;
    }
    // Only type 0 opens the fight queue; rooms of any type are queued.
    if (type == 0)
    {
      canPut = true;
    }
    Debug.LogError("PutRoomInfos." + type);
    queueRoom.Enqueue(roomInfo);
  }

  /// <summary>
  /// 填充战斗信息到缓存队列
  /// </summary>
  /// <param name="twoPlayerInfo">Two player info.</param>
  public void PutPairFightInfo(PvpMatchInfo twoPlayerInfo)
  {//逐个填坑
    if (twoPlayerInfo == null)
    {
      Debug.LogError("PutPairFightInfo.FightInfo=null");
      return;
    }
    // Fight data arriving before a type 0 room is discarded, not buffered.
    if (!canPut) return;
    Debug.LogError("PutFightInfos");
    queueFight.Enqueue(twoPlayerInfo);
  }



  //从Server获得队伍信息
  private IEnumerator GetRoomInfoByQueue(int time)
  {
    // The delay is 2 at start, 0 when the countdown or a finished fight hands over, and BattleTime
    // for retries.
    yield return new WaitForSeconds(time);
    if (queueRoom.Count > 0)
    {
      Debug.LogError("GetRoom");
      PvpMatchRoom roomInfo = queueRoom.Dequeue();
      // CheckData only offers a reload dialog; the null check below is what stops processing and
      // retries in BattleTime seconds.
      CheckData(roomInfo);
      if (roomInfo.groupOne == null || roomInfo.groupSecond == null)
      {
        StartCoroutine(GetRoomInfoByQueue(BattleTime));
        yield break;
      }
      // Stored in the field so Fight and DrawLine later orient positions the same way.
      isSelfInLeft = CheckSelfPos(roomInfo);
      Debug.LogError("GetRoomInfoByQueue.isSelfInLeft=" + isSelfInLeft);
      // A new room cancels a running countdown so it cannot fire a second handover.
      if (countFlag)
      {  //判断是否是重新显示下一场战斗数据
        countFlag = false; //关闭倒计时
        this.time = BattleTime;
      }
      middleLabel.text = stateText[roomInfo.roomState];
      if (roomInfo.roomState == 2)
      {
        // A zero id keeps the previous FightID.
        SetFightID(roomInfo.fightProgressId);
        Debug.LogError("当前可战斗房间：" + LJSDKController.ins.FightID);
        watchBtn.SetActive(true);
        SetEnemyInfo(roomInfo);
        hasNextFight = !string.IsNullOrEmpty(roomInfo.fightState);
        // With a pending fight this loop stops rescheduling itself and the armed countdown
        // restarts work through Update; without one it polls again in BattleTime seconds.
        if (hasNextFight)
        { //有战斗
          countFlag = true; //首场战斗秒回
          DrawLine(roomInfo.fightState, isSelfInLeft);
          lastFightPos = roomInfo.fightState;
        }
        else
        {
          StartCoroutine(GetRoomInfoByQueue(BattleTime));
        }
      }
      else
      { //进入匹配中界面
        Debug.LogError("当前匹配状态：");
        // States 0 and 1 only refresh the slots, and polling continues.
        Play(roomInfo);
        StartCoroutine(GetRoomInfoByQueue(BattleTime));
      }
    }
    else
    {
      StartCoroutine(GetRoomInfoByQueue(BattleTime));
    }
  }

  //从Server获得战斗信息
  private IEnumerator GetFightInfoByQueue(int time)
  {
    yield return new WaitForSeconds(time);
    // Takes one result per run. The next run is started by the countdown that Fight arms, or by
    // this retry when the queue is empty.
    if (queueFight.Count > 0)
    {
      Debug.LogError("GetFight");
      PvpMatchInfo info = queueFight.Dequeue();
      Fight(info);
    }
    else
    {
      StartCoroutine(GetFightInfoByQueue(BattleTime));
    }
  }

  //进行赛事
  private void Play(PvpMatchRoom roomInfo)
  {
    Debug.Log("===id=" + roomInfo.fightProgressId + "=====roomState." + stateText[roomInfo.roomState] + ",pos=" + roomInfo.fightState);
    Debug.Log(ToString(1, roomInfo.groupOne.firstPlayer));
    Debug.Log(ToString(2, roomInfo.groupOne.secondPlayer));
    Debug.Log(ToString(3, roomInfo.groupOne.thirdPlayer));
    Debug.Log(ToString(4, roomInfo.groupSecond.firstPlayer));
    Debug.Log(ToString(5, roomInfo.groupSecond.secondPlayer));
    Debug.Log(ToString(6, roomInfo.groupSecond.thirdPlayer));
    // State 2 has no case here; callers handle fighting rooms before calling Play.
    switch (roomInfo.roomState)
    {
      case 0: //自己队伍
        SetConnectLineHide();
        watchBtn.SetActive(false);
        SetTeamInfo(roomInfo);
        break;
      case 1: //对手队伍
        SetConnectLineHide();
        watchBtn.SetActive(false);
        SetEnemyInfo(roomInfo);
        break;
    }
  }

  //战斗
  private void Fight(PvpMatchInfo info)
  {
    Debug.LogError("fight.ID=" + info.battleProgressId + ",Fight.=" + info.fightStat);
    // Total remaining HP per side is summed only for the log line.
    int leftCount = 0;
    foreach (var i in info.leftRolesHp)
    {
      leftCount += i;
    }
    int rightCount = 0;
    foreach (var i in info.rightRolesHp)
    {
      rightCount += i;
    }
    Debug.LogError("fight.iLeftWin=" + info.isLeftWin + ",Hp.=" + leftCount + ",right Hp.=" + rightCount);
    SetFightID(info.battleProgressId); //设置战斗ID
    watchBtn.SetActive(true);
    // Uses lastFightPos, the pair drawn before this result, so the result lands on the slots that
    // fought; lastFightPos has to be set here.
    UpdateFightInfo(info, lastFightPos, isSelfInLeft);
    hasNextFight = !string.IsNullOrEmpty(info.fightStat);
    // A non-empty fightStat names the next pair: its line is drawn, it becomes lastFightPos, and
    // the countdown is re-armed to later call GetFightInfoByQueue.
    if (hasNextFight)
    {
      Debug.LogError("Fight.NextFight,lastPos=" + lastFightPos);
      DrawLine(info.fightStat, isSelfInLeft);
      lastFightPos = info.fightStat;
      countFlag = true;
    }
    else
    {
      Debug.LogError("Fight.NoNextFight");
      SetConnectLineHide();
      lastFightPos = null;
      // With no further pair, the lines are cleared and the room queue is read immediately.
      StartCoroutine(GetRoomInfoByQueue(0));
    }
  }

  //倒计时
  private void Update()
  {
    // Trace with time 10: each second shows 9 down to 0. On the eleventh second time == 0 is hit,
    // so the countdown stops, time is reset and the chosen coroutine starts with no delay.
    if (!countFlag) return;
    timer += Time.deltaTime;
    if (timer >= 1)
    {
      timer -= 1;
      if (time == 0)
      {
        countFlag = false;
        time = BattleTime;
        middleLabel.text = stateText[2] + "\n0秒";
        if (hasNextFight)
        {
          StartCoroutine(GetFightInfoByQueue(0));
        }
        else
        {
          StartCoroutine(GetRoomInfoByQueue(0));
        }
      }
      else
      {
        middleLabel.text = stateText[2] + "\n" + --time + "秒";
        if (time == 5)
        {
          Debug.Log("战斗中..." + time); //打印日志表明是否正常
        }
      }
    }
  }

  /// <summary>
  /// 更新战斗信息
  /// </summary>
  /// <param name="info">战斗信息</param>
  /// <param name="fightPos">上次战斗位置</param>
  /// <param name="isLeft">自己是否是左方</param>
  private void UpdateFightInfo(PvpMatchInfo info, string fightPos, bool isLeft)
  {
    // fightPos is "left:right" with 1-based slots. When the player is on the right, the pair is
    // swapped so pos0 indexes own slots. Example: "1:3" with the player on the right updates
    // teamList[2] and enemyList[0].
    string[] posInfo = fightPos.Split(':');
    var pos0 = Convert.ToInt32(posInfo[0]) - 1;
    var pos1 = Convert.ToInt32(posInfo[1]) - 1;
    if (!isLeft)
    { //自己是右方
      var tmpInt = pos0;
      pos0 = pos1;
      pos1 = tmpInt;
    }
    teamList[pos0].UpdateInfo(info, isLeft);
    enemyList[pos1].UpdateInfo(info, !isLeft);
  }

  //设置自己队伍信息
  private void SetTeamInfo(PvpMatchRoom info)
  {
    Debug.LogError("SetTeamInfo");
    // Used in state 0, where only own slots are known, so opponent slots are cleared.
    teamList[0].InitItemInfo(info.groupOne.firstPlayer);
    teamList[1].InitItemInfo(info.groupOne.secondPlayer);
    teamList[2].InitItemInfo(info.groupOne.thirdPlayer);
    enemyList[0].EmptyState();
    enemyList[1].EmptyState();
    enemyList[2].EmptyState();
  }

  //设置对手队伍信息
  private void SetEnemyInfo(PvpMatchRoom info)
  {
    Debug.LogError("SetEnemyInfo");
    teamList[0].InitItemInfo(info.groupOne.firstPlayer);
    teamList[1].InitItemInfo(info.groupOne.secondPlayer);
    teamList[2].InitItemInfo(info.groupOne.thirdPlayer);
    enemyList[0].InitItemInfo(info.groupSecond.firstPlayer);
    enemyList[1].InitItemInfo(info.groupSecond.secondPlayer);
    enemyList[2].InitItemInfo(info.groupSecond.thirdPlayer);
  }

  /// <summary>
  /// 判断自己是否在左方
  /// </summary>
  /// <returns><c>true</c>, if self position was checked, <c>false</c> otherwise.</returns>
  private bool CheckSelfPos(PvpMatchRoom roomInfo)
  {
    // With a missing group the groups are left as they are and the player is taken to be on the
    // left.
    if (roomInfo == null || roomInfo.groupOne == null || roomInfo.groupSecond == null)
    {
      Debug.LogError("CheckSelfPos.roomInfo=" + roomInfo + ",groupOne=" + roomInfo.groupOne + ",groupSecond=" + roomInfo.groupSecond);
      return true;
    }
    var players = new[] {
      roomInfo.groupOne.firstPlayer,
      roomInfo.groupOne.secondPlayer,
      roomInfo.groupOne.thirdPlayer,
      roomInfo.groupSecond.firstPlayer,
      roomInfo.groupSecond.secondPlayer,
      roomInfo.groupSecond.thirdPlayer
    };
    for (int i = 0; i < players.Length; i++)
    {
      // Id 0 marks an empty slot and is skipped.
      if (players[i].playerId == 0)
      {
        continue;
      }
      // Finding the player at index 3-5 means the player is in groupSecond. The groups are then
      // swapped in place on roomInfo, which callers go on to use. A match in groupOne does not
      // stop the loop, and that case ends with true.
      if (players[i].playerId == UserInstance.UserData.playerId && i >= 3)
      {
        //对调队伍信息
        var tmpPlayer = roomInfo.groupOne;
        roomInfo.groupOne = roomInfo.groupSecond;
        roomInfo.groupSecond = tmpPlayer;
        return false;
      }
    }
    return true;
  }

  /// <summary>
  /// 画线
  /// </summary>
  /// <param name="fightPos">战斗位置1:1</param>
  /// <param name="isLeftPos">是否是左方操作</param>
  private void DrawLine(string fightPos, bool isLeftPos)
  {
    // Parses "left:right" the same way as UpdateFightInfo, then reorders so SetConnectLine gets
    // the own slot first. Example: "2:1" with isLeftPos false calls SetConnectLine(0, 1).
    string[] posInfo = fightPos.Split(':');
    int[] pos = new int[2];
    pos[0] = Convert.ToInt32(posInfo[0]) - 1;
    pos[1] = Convert.ToInt32(posInfo[1]) - 1;
    if (isLeftPos)
    {
      Debug.Log("DrawLine=" + (pos[0] + 1) + ":" + (pos[1] + 1));
      SetConnectLine(pos[0], pos[1]);
    }
    else
    {
      Debug.Log("DrawLine=" + (pos[1] + 1) + ":" + (pos[0] + 1));
      SetConnectLine(pos[1], pos[0]);
    }
  }

  //设置战斗ID
  private void SetFightID(long progressID)
  {
    // Zero is ignored, so FightID keeps the last real id; OnClick_Watching treats zero as not yet
    // available.
    if (progressID != 0)
    {
      LJSDKController.ins.FightID = progressID;
    }
  }

  #region 线条设置

  //设置不同色的连线(己方位置，对方位置)
  private void SetConnectLine(int selfPos, int otherPos)
  {
    SetConnectLineHide();
    lineList[selfPos].SetActive(true);
    lineList[otherPos + 3].SetActive(true);
    if (selfPos == 0 || otherPos == 0)
    {
      lineList[6].SetActive(true);
    }
    if (selfPos == 2 || otherPos == 2)
    {
      lineList[7].SetActive(true);
    }
  }

  //设置线段隐藏
  private void SetConnectLineHide()
  {
    foreach (GameObject self in lineList)
    {
      self.SetActive(false);
    }
  }

  #endregion

  //剩余匹配时间
  private void CountDownRestMatchTime()
  {
    // Seconds until the matching end time, measured from server time; the timer component is
    // reused if present, otherwise added.
    var restTime = (int)(TimeConfig.EndMatchingDateTime - TimeConfig.GetServerTime()).TotalSeconds;
    var timer = matchTimeLabel.gameObject.GetComponent<TimerCountDown>();
    timer = timer ?? matchTimeLabel.gameObject.AddComponent<TimerCountDown>();
    timer.totalSeconds = restTime;
    timer.OnChange = (t, total) =>
    {
      StringBuilder sb = new StringBuilder("比赛时间:");
      // Hours appear only when non-zero; minutes and seconds are always shown.
      if (t.Hours > 0)
      {
        sb.Append(t.Hours + "小时");
      }
      sb.Append(t.Minutes + "分");
      sb.Append(t.Seconds + "秒");
      matchTimeLabel.text = sb.ToString();
    };
    timer.OnOver = () =>
    {
      // ShowMatchEnd reads isApply, so it runs before the flag is cleared; in the reverse order
      // the end dialog would never show.
      ShowMatchEnd();
      UserInstance.instance.playerExtra.isApply = false;
    };
  }

  private void OnPlayerLeaveView(string ss)
  {//退出房间回调，无剩余房间则无回调
  }

  //显示排行
  public void OnClick_Rank()
  {
    var ctrl = new TeamBattleRankController();
    ctrl.Show();
  }

  //显示积分奖励
  public void OnClick_Award()
  {
    var ctrl = new TeamBattleAwardController();
    ctrl.Show();
  }

  //查看详情
  public void OnClick_Item()
  {
    GlobalManager.instance.otherPlyerInfoController.ShowOtherPlayerInfo(LJSDKController.ins.FightID);
  }

  //观看录像
  public void OnClick_Watching()
  {
    // Zero means no fight id has arrived yet, so a toast is shown instead of requesting playback.
    if (LJSDKController.ins.FightID != 0)
    {
      Debug.Log("watch.fightID." + LJSDKController.ins.FightID);
      new ReqPvpRecord().PvpMatchPlayback(Replay, (int)LJSDKController.ins.FightID);
    }
    else
    {
      GlobalManager.instance.msgToastController.Show("稍等一下，战斗录像为您传输中！");
    }
  }

  //观看录像回调
  private void Replay(BattleField bf)
  {
    // Gate id 0 and the field and position info are stored in BattleInstance before the loading
    // controller starts the battle as a PVP match.
    BattlePosInfo posInfo = BattleInstance.CreatBattlePosInfo(bf);
    BattleInstance.instance.CURR_BATTLE_GATEID = 0;
    BattleInstance.Field = bf;
    BattleInstance.PosInfo = posInfo;
    BattleBeforeLoadingController battleLoad = new BattleBeforeLoadingController();
    battleLoad.battleType = RoleExecuteType.PVP_MATCH;
    battleLoad.TurnBattle();
  }

  //退出组队
  public override void ClickBack()
  {
    // Both exits tell the server the player left, after the base navigation.
    base.ClickBack();
    Debug.Log("=====PlayerLeave.playerID." + UserInstance.UserData.playerId);
    req.PlayerLeave(OnPlayerLeaveView, UserInstance.UserData.playerId);
  }

  public override void ClickHome()
  {
    base.ClickHome();
    Debug.Log("=====PlayerLeave.playerID." + UserInstance.UserData.playerId);
    req.PlayerLeave(OnPlayerLeaveView, UserInstance.UserData.playerId);
  }

  //比赛结束
  public void ShowMatchEnd()
  {
    // Only players who applied get the end dialog, and confirming it opens the team battle screen.
    if (UserInstance.instance.playerExtra.isApply)
    {
      GlobalManager.instance.messageController.Show("Tips",
      "本场组队战已结束，请等待奖励发放，也可报名参与明天的战斗哦！",
      delegate
      {
          UIManager.instance.NextMoudle(new TeamBattleController());
      });
    }
  }

  private void CheckData(PvpMatchRoom roomInfo)
  {
    // Only warns and offers a reload of the matching screen; it does not stop the caller.
    if (roomInfo == null || roomInfo.groupOne == null || roomInfo.groupSecond == null)
    {//刷新
      GlobalManager.instance.messageController.Show("Tips", "您观看比较久了。亲，刷新一下数据吧！", () =>
      {
          UIManager.instance.NextMoudle(new TeamBattleMatchingController());
      });
      Debug.LogError("Warnning.PVPMatch.PutRoomInfos.roomInfo=" + roomInfo + ",groupOne=" + roomInfo.groupOne + ",groupSecond=" + roomInfo.groupSecond);
    }
  }
}
