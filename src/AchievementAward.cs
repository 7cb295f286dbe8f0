/*
 * Carries one achievement reward entry. Read and Write handle the fields in the same order, and
 * the award list goes last as a length-prefixed list of Award objects.
 */
using ConsoleApplication1;
using System.Collections.Generic;
using UnityEngine;

public class AchievementAward : Complex
{
    public int id;

    public int type;

    public string description;

    public int point;

    public List<Award> award;

    public AchievementAward()
    {

    }

    public override void Read(ReceiveMsg rm)
    {
        id = rm.ReceiveInt();
        type = rm.ReceiveInt();
        description = rm.ReceiveString();
        point = rm.ReceiveInt();
        // Each Award element in the list is preceded by its own presence flag.
        award = (List<Award>)(List<Award>)rm.ReceiveList(typeof(Award));
    }

    public override void Write(Message msg)
    {
        msg.Send(id);
        msg.Send(type);
        msg.Send(description);
        msg.Send(point);
        msg.Send(award);
    }
}
