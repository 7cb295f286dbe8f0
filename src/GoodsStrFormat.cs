using System;


	/// <summary>
	/// 可变奖励格式化对象
	/// </summary>
    public class GoodsStrFormat : ConsoleApplication1.Complex
    {
		/// <summary>
        /// 物品
        /// </summary>
        public const int MAIL_TYPE_ITEM = 0;
		/// <summary>
        /// 钻石
        /// </summary>
        public const int MAIL_TYPE_DIAMOND = 2;
		/// <summary>
        /// 金币
        /// </summary>
        public const int MAIL_TYPE_GOLD = 3;
		/// <summary>
        /// 奖励类型
        /// </summary>
        public Int32 type;
		/// <summary>
        /// 物品id
        /// </summary>
        public Int32 itemId;
		/// <summary>
        /// 数量
        /// </summary>
        public Int32 num;
        /// <summary>
        /// Each entry is three full ints (type, item id, count), and type holds one of the
        /// MAIL_TYPE constants.
        /// </summary>
        public GoodsStrFormat() { }
        /// <summary>
        /// All three fields are sent as four bytes, so the constants above fit without narrowing.
        /// </summary>
        public override void Read(ReceiveMsg rm)
        {
            this.type = rm.ReceiveInt();
            this.itemId = rm.ReceiveInt();
            this.num = rm.ReceiveInt();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.type);
            msg.Send(this.itemId);
            msg.Send(this.num);
        }
    }
