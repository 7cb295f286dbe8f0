/*
 * Carries one achievement's progress, reading and writing achId, goal, now and status as four ints
 * in the same order, so Read and Write stay mirror images.
 */
using ConsoleApplication1;
using UnityEngine;

public class Ach : Complex
{
    //成就id
    public int achId;
    public int goal;
    //当前状态
    public int now;
    //status == 1 可以领取状态 2 已经领取过了
    public int status;

    public Ach()
    {

    }

    public override void Read(ReceiveMsg rm)
    {
        achId = rm.ReceiveInt();
        goal = rm.ReceiveInt();
        now = rm.ReceiveInt();
        status = rm.ReceiveInt();
    }

    public override void Write(Message msg)
    {
        msg.Send(achId);
        msg.Send(goal);
        msg.Send(now);
        msg.Send(status);
    }
}
