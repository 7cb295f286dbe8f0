/*
 * Queries the player's extra data through TestSender; the callback logs a marker and creates a
 * battle request with its own TestSender.
 */
using UnityEngine;

public class TestBeforeBattle : TestServerObject
{
    public static BattleField BF;
    public ScenceInit scencInit;

    public override void TestStart()
    {



        ReqLogin req = new ReqLogin();
        req.GetContext().SetSender(new TestSender(req.GetContext()));
        req.QueryPlayerExtra(dd);
    }

    void dd(PlayerExtra pe)
    {
        Debug.Log("123");
        ReqBattle req = new ReqBattle();
        req.GetContext().SetSender(new TestSender(req.GetContext()));
    }
    void ee(BattleField bf)
    {
        Log.e("");
    }
}
