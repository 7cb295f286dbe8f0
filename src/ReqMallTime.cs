/*
 * One call that sends an id to "G:MallTimeLimitHandler.buy" and expects a bool.
 */
using System;

public class ReqMallTime : AbsRequest
{
	public ReqMallTime()
		: base()
	{
	}

    public void Buy(Action<bool> action, Int32 id)
    {
        Send(action, "G:MallTimeLimitHandler.buy", id);
    }

}
