/*
 * Wraps four PvpRecordHandler routes; each method passes Send its callback, the route string and a
 * one-element argument array, and three of them expect a BattleField back.
 */
#pragma warning disable 162, 219, 414 
using System;
using System.Collections.Generic;
using UnityEngine;
public class ReqPvpRecord:AbsRequest {
  public ReqPvpRecord():base(){
  }
  public  void Playback (System.Action<BattleField> action , int pvpRecordId ){
    this.Send(action, "G:PvpRecordHandler.playback", new object[]{pvpRecordId});
  }
  public  void PvpMatchPlayback (System.Action<BattleField> action , int pvpRecordId ){
    this.Send(action, "G:PvpRecordHandler.pvpMatchPlayback", new object[]{pvpRecordId});
  }
  public  void QueryArenaRecord (System.Action<System.Collections.Generic.List<PvpArenaRecord>> action , int type ){
    this.Send(action, "G:PvpRecordHandler.queryArenaRecord", new object[]{type});
  }
  /// <summary>
  /// Unlike the other three calls, this identifier is a long, so it is boxed as a long in the
  /// argument array.
  /// </summary>
  public  void Quest (System.Action<BattleField> action , long id ){
    this.Send(action, "G:PvpRecordHandler.quest", new object[]{id});
  }
}
