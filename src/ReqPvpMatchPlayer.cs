/*
 * Sends the argument-free PVP match join request, handing Send a callback that takes one bool.
 */
#pragma warning disable 162, 219, 414 
using System;
using UnityEngine;
public class ReqPvpMatchPlayer:AbsRequest {
  public ReqPvpMatchPlayer():base(){
  }
  public  void Join (System.Action<bool> action ){
    this.Send(action, "G:PvpMatchPlayerHandler.join", new object[0]);
  }
}
