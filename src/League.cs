/*
 * A guild record moved as an Int64 id, the name, two Int32 counts, an Int64 master id, the
 * master's name and an Int64 creation time. Read and Write share this order.
 */
using System;


    public class League : ConsoleApplication1.Complex
    {
        /// <summary>
        /// 公会创建价格(钻石)
        /// </summary>
        public const int LEAGUE_CREATE_PRICE = 10;

        /// <summary>
        /// 公会ID
        /// </summary>
        public Int64 id;
        /// <summary>
        /// 公会名称
        /// </summary>
        public string name;
        /// <summary>
        /// 公会实时人数
        /// </summary>
        public Int32 userCount;
        /// <summary>
        /// 公会等级
        /// </summary>
        public Int32 level;
        /// <summary>
        /// 老大ID
        /// </summary>
        public Int64 masterId;
        /// <summary>
        /// 老大昵称
        /// </summary>
        public string masterName;
        /// <summary>
        /// 创建时间
        /// </summary>
        public Int64 createTime;
        public League() { }
        public override void Read(ReceiveMsg rm)
        {
            this.id = rm.ReceiveLong();
            this.name = rm.ReceiveString();
            this.userCount = rm.ReceiveInt();
            this.level = rm.ReceiveInt();
            // masterId and masterName are read as a pair after level, id before name, just as for
            // the guild itself.
            this.masterId = rm.ReceiveLong();
            this.masterName = rm.ReceiveString();
            // createTime is an Int64 read through ReceiveLong, so it keeps its full width.
            this.createTime = rm.ReceiveLong();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.id);
            msg.Send(this.name);
            msg.Send(this.userCount);
            msg.Send(this.level);
            msg.Send(this.masterId);
            msg.Send(this.masterName);
            msg.Send(this.createTime);
        }
    }
