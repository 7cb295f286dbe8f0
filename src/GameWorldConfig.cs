/*
 * Carries world settings over the message stream. Read fills the fields from a ReceiveMsg, and
 * Write sends them to a Message in the same order and with the same widths, so the two methods
 * must stay in step field for field.
 */
using System;
using System.Collections.Generic;


    /// <summary>
    /// 世界壹相关配置·
    /// 对应客户端GameWorldConfig.as类
    /// </summary>
    public class GameWorldConfig : ConsoleApplication1.Complex
    {
        public Int32 vitNormal;
        public Int32 vitElite;
        public Int32 eliteDaily;
        public List<Award> worldLootAward;
        public string dailyQuestionStart;
        public string dailyQuestionEnd;
        public GameWorldConfig() { }
        public override void Read(ReceiveMsg rm)
        {
            this.vitNormal = rm.ReceiveByte();
            this.vitElite = rm.ReceiveByte();
            this.eliteDaily = rm.ReceiveByte();
            this.worldLootAward = rm.ReceiveList(typeof(Award)) as List<Award>;
            this.dailyQuestionStart = rm.ReceiveString();
            this.dailyQuestionEnd = rm.ReceiveString();
        }
        public override void Write(Message msg)
        {
            // The three counters travel as single bytes. The Byte cast keeps only the low 8 bits,
            // so a value of 260 would arrive as 4.
            msg.Send((Byte)this.vitNormal);
            msg.Send((Byte)this.vitElite);
            msg.Send((Byte)this.eliteDaily);
            msg.Send(this.worldLootAward);
            msg.Send(this.dailyQuestionStart);
            msg.Send(this.dailyQuestionEnd);
        }
    }
