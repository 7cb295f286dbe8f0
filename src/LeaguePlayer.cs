/*
 * One guild member record: playerId and joinTime as Int64, title and contribution as Int32, read
 * and written in the order playerId, title, joinTime, contribution. DEFAULT_TITLE is a constant
 * and never goes on the wire.
 */
using System;


    public class LeaguePlayer : ConsoleApplication1.Complex
    {
        /// <summary>
        /// 默认称号:会员
        /// </summary>
        public const int DEFAULT_TITLE = 60;
        /// <summary>
        /// 玩家id
        /// </summary>
        public Int64 playerId;
        /// <summary>
        /// 公会职位
        /// </summary>
        public Int32 title;
        /// <summary>
        /// 申请时间
        /// </summary>
        public Int64 joinTime;
        /// <summary>
        /// 贡献度
        /// </summary>
        public Int32 contribution;
        public LeaguePlayer() { }
        public override void Read(ReceiveMsg rm)
        {
            this.playerId = rm.ReceiveLong();
            // title and contribution share the Int32 type, so only their places in the sequence
            // keep them apart.
            this.title = rm.ReceiveInt();
            this.joinTime = rm.ReceiveLong();
            this.contribution = rm.ReceiveInt();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.playerId);
            msg.Send(this.title);
            msg.Send(this.joinTime);
            msg.Send(this.contribution);
        }
    }
