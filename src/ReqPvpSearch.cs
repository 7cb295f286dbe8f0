/*
 * Wraps PvpSearchHandler routes for search queries and for reading and saving attack and defend
 * role sets. Each method forwards its callback, route string and an argument array built in
 * parameter order to Send, and the array is empty when the method takes no parameters.
 */
#pragma warning disable 162, 219, 414 
using System;
using System.Collections.Generic;
using UnityEngine;
public class ReqPvpSearch:AbsRequest {
  public ReqPvpSearch():base(){
  }
  public  void Query (System.Action<bool,PvpSearch> action ){
    this.Send(action, "G:PvpSearchHandler.query", new object[0]);
  }
  /// <summary>
  /// The attack and defend queries share one four-part callback shape: a PlayerRole list, an int
  /// list, a Pack list and a second int list.
  /// </summary>
  public  void QueryAttackRoles (System.Action<System.Collections.Generic.List<PlayerRole>,System.Collections.Generic.List<int>,System.Collections.Generic.List<Pack>,System.Collections.Generic.List<int>> action ){
    this.Send(action, "G:PvpSearchHandler.queryAttackRoles", new object[0]);
  }
  public  void QueryDefendRoles (System.Action<System.Collections.Generic.List<PlayerRole>,System.Collections.Generic.List<int>,System.Collections.Generic.List<Pack>,System.Collections.Generic.List<int>> action ){
    this.Send(action, "G:PvpSearchHandler.queryDefendRoles", new object[0]);
  }
  /// <summary>
  /// The two lists become two separate array elements, roleIds first and gemIds second.
  /// </summary>
  public  void SaveDefendRoles (System.Action<bool> action , System.Collections.Generic.List<int> roleIds , System.Collections.Generic.List<int> gemIds ){
    this.Send(action, "G:PvpSearchHandler.saveDefendRoles", new object[]{roleIds,gemIds});
  }
  public  void Search (System.Action<bool,PvpSearch> action , int goodsId ){
    this.Send(action, "G:PvpSearchHandler.search", new object[]{goodsId});
  }
}
