/*
 * Chains two PVE battle requests: the first goes through TestSender, and kk saves its result
 * locally under 2 and sends a second request whose result ff saves under 3.
 */
using UnityEngine;

public class TestBattleField : TestServerObject
{
    public static BattleField BF;
    public ScenceInit scencInit;

    public override void TestStart()
    {
        

        ReqBattle req = new ReqBattle();
        req.GetContext().SetSender(new TestSender(req.GetContext()));
        req.PveNext(kk, 7863L, 2, 0);
    }

    void kk(BattleField bf)
    {
        new ReqBattleLocal().Save(bf,2);



        ReqBattle req = new ReqBattle();
        req.PveNext(ff, 7863L, 3, 0);
    }
    void ff(BattleField bf)
    {
        new ReqBattleLocal().Save(bf,3);

    }
    public void ffff(bool list)
    {
        UnityEngine.Debug.Log("OOOOKKKKK");
    }
}
