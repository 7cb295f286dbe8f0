/*
 * Wraps QuestHandler routes for listing quests, daily quests and quest details, and for claiming
 * their awards. Every call forwards its callback, route string and argument array to Send. Most
 * claim calls expect an Award list and an int back.
 */
#pragma warning disable 162, 219, 414 
using System;
using System.Collections.Generic;
using UnityEngine;
public class ReqQuest:AbsRequest {
  public ReqQuest():base(){
  }
  /// <summary>
  /// Both list queries pair their definition list with an AchievementAward list in the same
  /// callback.
  /// </summary>
  public  void QueryDailyQuest (System.Action<System.Collections.Generic.List<DailyQuestDefine>,System.Collections.Generic.List<AchievementAward>> action ){
    this.Send(action, "G:QuestHandler.queryDailyQuest", new object[0]);
  }
  public  void QueryQuest (System.Action<System.Collections.Generic.List<QuestDefine>,System.Collections.Generic.List<AchievementAward>> action ){
    this.Send(action, "G:QuestHandler.queryQuest", new object[0]);
  }
  public  void QueryQuestDetail (System.Action<System.Collections.Generic.List<QuestDetail>> action ){
    this.Send(action, "G:QuestHandler.queryQuestDetail", new object[0]);
  }
  public  void ReceiveAchievementAward (System.Action<System.Collections.Generic.List<Award>,int> action , int id ){
    this.Send(action, "G:QuestHandler.receiveAchievementAward", new object[]{id});
  }
  /// <summary>
  /// The claim-all variants take no id, and their callback carries an extra string list beyond the
  /// Award list and int given to single claims.
  /// </summary>
  public  void ReceiveAllDailyQuestAward (System.Action<System.Collections.Generic.List<Award>,int,System.Collections.Generic.List<string>> action ){
    this.Send(action, "G:QuestHandler.receiveAllDailyQuestAward", new object[0]);
  }
  public  void ReceiveAllQuestAward (System.Action<System.Collections.Generic.List<Award>,int,System.Collections.Generic.List<string>> action ){
    this.Send(action, "G:QuestHandler.receiveAllQuestAward", new object[0]);
  }
  public  void ReceiveDailyQuestAward (System.Action<System.Collections.Generic.List<Award>,int> action , int id ){
    this.Send(action, "G:QuestHandler.receiveDailyQuestAward", new object[]{id});
  }
  /// <summary>
  /// Takes no id, yet its callback has the same Award list and int shape as the single-id claims.
  /// </summary>
  public  void ReceiveEnerty (System.Action<System.Collections.Generic.List<Award>,int> action ){
    this.Send(action, "G:QuestHandler.receiveEnerty", new object[0]);
  }
  /// <summary>
  /// Unlike the other claim calls, this one expects a LastingInfo rather than an Award list.
  /// </summary>
  public  void ReceiveHouseItemGroupSet (System.Action<LastingInfo> action , int id ){
    this.Send(action, "G:QuestHandler.receiveHouseItemGroupSet", new object[]{id});
  }
  public  void ReceiveQuestAward (System.Action<System.Collections.Generic.List<Award>,int> action , int id ){
    this.Send(action, "G:QuestHandler.receiveQuestAward", new object[]{id});
  }
}
