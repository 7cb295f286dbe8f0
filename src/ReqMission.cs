/*
 * Mission requests routed to "G:MissionHandler" through the inherited Send.
 */
using System;
using System.Collections.Generic;

public class ReqMission : AbsRequest
{
	public ReqMission()
		: base()
	{
	}

    public void MissionFinishTest(Action<bool> action, Int32 missionId)
    {
        Send(action, "G:MissionHandler.missionFinishTest", missionId);
    }
    public void Query(Action<Mission> action)
    {
        Send(action, "G:MissionHandler.query");
    }

    /// <summary>
    /// The callback takes a Boolean and an Int32 in reply for the given defineId.
    /// </summary>
    public void ReceiveAward(Action<Boolean, Int32> action, Int32 defineId)
    {
        Send(action, "G:MissionHandler.receiveAward", defineId);
    }

    /// <summary>
    /// Sends no values; the callback gets one Award followed by a list of Award.
    /// </summary>
    public void ReceiveBonus(Action<Award, System.Collections.Generic.List<Award>> action)
    {
        Send(action, "G:MissionHandler.receiveBonus");
    }

}
