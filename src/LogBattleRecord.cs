/*
 * A stored battle replay entry: the Int64 id and playerId, then the mark and content strings, then
 * an Int64 createTime, read from a ReceiveMsg and written to a Message in that order. content is
 * kept as one string; Read does not parse or split it.
 */
using System;


    /// <summary>
    /// 战斗录像
    /// </summary>
    public class LogBattleRecord : ConsoleApplication1.Complex
    {
        /// <summary>
        /// 战斗录像ID
        /// </summary>
        public Int64 id;
        /// <summary>
        /// 玩家id
        /// </summary>
        public Int64 playerId;
        /// <summary>
        /// 战斗唯一标识
        /// </summary>
        public string mark;
        /// <summary>
        /// 战斗内容
        /// </summary>
        public string content;
        /// <summary>
        /// 记录时间
        /// </summary>
        public Int64 createTime;
        public LogBattleRecord() { }
        public override void Read(ReceiveMsg rm)
        {
            this.id = rm.ReceiveLong();
            this.playerId = rm.ReceiveLong();
            this.mark = rm.ReceiveString();
            this.content = rm.ReceiveString();
            this.createTime = rm.ReceiveLong();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.id);
            msg.Send(this.playerId);
            msg.Send(this.mark);
            msg.Send(this.content);
            msg.Send(this.createTime);
        }
    }
