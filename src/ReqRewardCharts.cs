/*
 * Fetches reward charts as a string list through the PvpMatchHandler route, sending no arguments.
 */
#pragma warning disable 162, 219, 414 
using System;
using System.Collections.Generic;
using UnityEngine;
public class ReqRewardCharts:AbsRequest {
  public ReqRewardCharts():base(){
  }
  public  void GetRewardCharts (System.Action<System.Collections.Generic.List<string>> action ){
    this.Send(action, "G:PvpMatchHandler.getRewardCharts", new object[0]);
  }
}
