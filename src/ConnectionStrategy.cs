/*
 * Default connection hooks: the first connection always succeeds and DoConn runs the android
 * action.
 */
using System;

public class ConnectionStrategy
{
    public virtual bool OnFirstConnection(bool connected)
    {
        return true;
    }

    public virtual void DoConn(Action android, Action ios) {
        android();
    }

}
