/*
 * One house help event between two players. It carries the helper's id and name, the helped
 * player's id and name, an award list for each side, then the event type, log time and info text.
 * Read and Write use the same order.
 */
using System;
using System.Collections.Generic;


    /// <summary>
    /// 小屋事件
    /// </summary>
    public class LogDollHouseEventInfo : ConsoleApplication1.Complex
    {
        public Int64 helpPlayerId;
        public string helpPlayerName;
        public Int64 helpedPlayerId;
        public string helpedPlayerName;
        public List<Award > helpAward;
        public List<Award > helpedAward;
        public Int32 eventType;
        public Int64 logTime;
        public string info;
        public LogDollHouseEventInfo() { }
        public override void Read(ReceiveMsg rm)
        {
            this.helpPlayerId = rm.ReceiveLong();
            this.helpPlayerName = rm.ReceiveString();
            this.helpedPlayerId = rm.ReceiveLong();
            this.helpedPlayerName = rm.ReceiveString();
            // Both award lists share the Award type, so only their order separates the helper's
            // award from the helped player's. The as cast leaves a field null on a type mismatch.
            this.helpAward = rm.ReceiveList(typeof(Award)) as List<Award>;
            this.helpedAward = rm.ReceiveList(typeof(Award)) as List<Award>;
            this.eventType = rm.ReceiveInt();
            this.logTime = rm.ReceiveLong();
            this.info = rm.ReceiveString();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.helpPlayerId);
            msg.Send(this.helpPlayerName);
            msg.Send(this.helpedPlayerId);
            msg.Send(this.helpedPlayerName);
            msg.Send(this.helpAward);
            msg.Send(this.helpedAward);
            msg.Send(this.eventType);
            msg.Send(this.logTime);
            msg.Send(this.info);
        }
    }
