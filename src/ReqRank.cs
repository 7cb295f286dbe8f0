/*
 * Wraps RankHandler routes for several leaderboards and for looking up another player. The
 * leaderboard calls send an empty argument array, while the two lookups send a single long player
 * id.
 */
#pragma warning disable 162, 219, 414 
using System;
using System.Collections.Generic;
using UnityEngine;
public class ReqRank:AbsRequest {
  public ReqRank():base(){
  }
  /// <summary>
  /// Most leaderboard callbacks take the ranked list first and a single entry of the same type
  /// second.
  /// </summary>
  public  void ArenaRank (System.Action<System.Collections.Generic.List<ArenaRank>,ArenaRank> action ){
    this.Send(action, "G:RankHandler.arenaRank", new object[0]);
  }
  public  void ArenaRankTop3 (System.Action<System.Collections.Generic.List<ArenaTopInfo>> action ){
    this.Send(action, "G:RankHandler.arenaRankTop3", new object[0]);
  }
  public  void DiamondRank (System.Action<System.Collections.Generic.List<DiamondRank>,DiamondRank> action ){
    this.Send(action, "G:RankHandler.diamondRank", new object[0]);
  }
  public  void FaceRank (System.Action<System.Collections.Generic.List<FaceRank>,FaceRank> action ){
    this.Send(action, "G:RankHandler.faceRank", new object[0]);
  }
  /// <summary>
  /// Here the order is reversed: the single FightingRank comes before the list, so a callback
  /// written for the other rank calls cannot be reused unchanged.
  /// </summary>
  public  void FightingRank (System.Action<FightingRank,System.Collections.Generic.List<FightingRank>> action ){
    this.Send(action, "G:RankHandler.fightingRank", new object[0]);
  }
  public  void LevelRank (System.Action<System.Collections.Generic.List<LevelRank>,LevelRank> action ){
    this.Send(action, "G:RankHandler.levelRank", new object[0]);
  }
  /// <summary>
  /// The route is named playerCareerRank, but its callback delivers PVERank values.
  /// </summary>
  public  void PlayerCareerRank (System.Action<System.Collections.Generic.List<PVERank>,PVERank> action ){
    this.Send(action, "G:RankHandler.playerCareerRank", new object[0]);
  }
  public  void PlayerRoleRank (System.Action<System.Collections.Generic.List<PlayerRoleRank>,PlayerRoleRank> action ){
    this.Send(action, "G:RankHandler.playerRoleRank", new object[0]);
  }
  public  void QueryInfo (System.Action<OtherPlayer> action , long playerId ){
    this.Send(action, "G:RankHandler.queryInfo", new object[]{playerId});
  }
  public  void QueryOtherPlayerAndFriend (System.Action<OtherPlayerAndFriend> action , long otherPlayerId ){
    this.Send(action, "G:RankHandler.queryOtherPlayerAndFriend", new object[]{otherPlayerId});
  }
}
