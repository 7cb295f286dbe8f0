/*
 * iOS connection hooks: the first connection always counts as success and DoConn runs the ios
 * action.
 */
using System;

public class IOSConnectionStrategy : ConnectionStrategy
{
    public override bool OnFirstConnection(bool connected)
    {
        return true; 
    }


    public override void DoConn(Action android, Action ios)
    {
        ios();
    }
}
