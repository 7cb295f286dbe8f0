/*
 * Holds six award lists for one section id, three normal and three elite. They are serialized as
 * the id followed by awards1 to awards3, then eliteAwards1 to eliteAwards3, in that fixed order.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// 关卡星星奖励
/// 对应客户端GateStarAward.as类
/// </summary>
    public class GateStarAward : ConsoleApplication1.Complex
    {
        public Int32 sectionId;
        public List<Award> awards1;
        public List<Award> awards2;
        public List<Award> awards3;
        public List<Award> eliteAwards1;
        public List<Award> eliteAwards2;
        public List<Award> eliteAwards3;
        public GateStarAward() { }
        public override void Read(ReceiveMsg rm)
        {
            this.sectionId = rm.ReceiveInt();
            // The six lists share one element type, so nothing on the wire tells them apart except
            // their position. Swapping two reads would silently swap the tiers.
            this.awards1 = rm.ReceiveList(typeof(Award)) as List<Award>;
            this.awards2 = rm.ReceiveList(typeof(Award)) as List<Award>;
            this.awards3 = rm.ReceiveList(typeof(Award)) as List<Award>;
            this.eliteAwards1 = rm.ReceiveList(typeof(Award)) as List<Award>;
            this.eliteAwards2 = rm.ReceiveList(typeof(Award)) as List<Award>;
            this.eliteAwards3 = rm.ReceiveList(typeof(Award)) as List<Award>;
        }
        public override void Write(Message msg)
        {
            msg.Send(this.sectionId);
            msg.Send(this.awards1);
            msg.Send(this.awards2);
            msg.Send(this.awards3);
            msg.Send(this.eliteAwards1);
            msg.Send(this.eliteAwards2);
            msg.Send(this.eliteAwards3);
        }
    }
