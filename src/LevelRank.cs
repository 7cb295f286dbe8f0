    /// <summary>
    /// Extends BaseRank with level, exp and a guild name. Read and Write run the base part first,
    /// so the BaseRank fields come before these three on the wire, and both sides must keep that
    /// base-first order.
    /// </summary>
    public class LevelRank : BaseRank
    {
        /// <summary>
        /// 等级
        /// </summary>
        public int level;

        /// <summary>
        /// 经验
        /// </summary>
        public int exp;

        /// <summary>
        /// 公会名称
        /// </summary>
        public string leagueName;
        public LevelRank() { }
        public override void Read(ReceiveMsg rm)
        {
            base.Read(rm);
            this.level = rm.ReceiveInt();
            this.exp = rm.ReceiveInt();
            this.leagueName = rm.ReceiveString();
        }
        public override void Write(Message msg)
        {
            base.Write(msg);
            msg.Send(this.level);
            msg.Send(this.exp);
            msg.Send(this.leagueName);
        }
    }
