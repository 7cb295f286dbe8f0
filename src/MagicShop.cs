using System;

    /// <summary>
    /// 魔法商店
    /// </summary>
    public class MagicShop : ConsoleApplication1.Complex
    {
        /// <summary>
        /// 普通召唤1次价格
        /// </summary>
        public const int NORMAL_ONE_PRICE = 100;
        /// <summary>
        /// 普通召唤10次价格
        /// </summary>
        public const int NORMAL_TEN_PRICE = 800;
        /// <summary>
        /// 高级召唤1次价格
        /// </summary>
        public const int PREMIUM_ONE_PRICE = 270;
        /// <summary>
        /// 高级召唤10次价格
        /// </summary>
        public const int PREMIUM_TEN_PRICE = 2500;
        /// <summary>
        /// 普通召唤1次
        /// </summary>
        public const int NORMAL_ONE = 1;
        /// <summary>
        /// 普通召唤10次
        /// </summary>
        public const int NORMAL_TEN = 2;
        /// <summary>
        /// 高级召唤1次
        /// </summary>
        public const int PREMIUM_ONE = 3;
        /// <summary>
        /// 高级召唤10次
        /// </summary>
        public const int PREMIUM_TEN = 4;
        /// <summary>
        /// 普通购买
        /// </summary>
        public const int NORMAL_BUY = 1;
        /// <summary>
        /// 免费购买
        /// </summary>
        public const int FREE_BUY = 2;
        /// <summary>
        /// 兑换购买
        /// </summary>
        public const int EXCHANGE_BUY = 3;
        /// <summary>
        /// 普通召唤1次最大次数
        /// </summary>
        public const int NORMAL_ONE_MAX_TIMES = 5;
        /// <summary>
        /// 普通召唤倒计时
        /// </summary>
        public Int64 normalCountdown;
        /// <summary>
        /// 普通召唤免费次数
        /// </summary>
        public Int32 normalTimes;
        /// <summary>
        /// 普通召唤总次数
        /// </summary>
        public Int32 normalTotal;
        /// <summary>
        /// 高级召唤倒计时
        /// </summary>
        public Int64 premiumCountdown;
        /// <summary>
        /// 普通召唤兑换次数
        /// </summary>
        public Int32 normalExchange;
        /// <summary>
        /// 高级召唤兑换次数
        /// </summary>
        public Int32 premiumExchange;
        /// <summary>
        /// Countdowns are eight bytes; normalTimes and normalTotal are one byte each; the exchange
        /// counts are four.
        /// </summary>
        public MagicShop() { }
        /// <summary>
        /// The two byte fields sit between the two eight-byte countdowns, so their width must stay
        /// one byte.
        /// </summary>
        public override void Read(ReceiveMsg rm)
        {
            this.normalCountdown = rm.ReceiveLong();
            this.normalTimes = rm.ReceiveByte();
            this.normalTotal = rm.ReceiveByte();
            this.premiumCountdown = rm.ReceiveLong();
            this.normalExchange = rm.ReceiveInt();
            this.premiumExchange = rm.ReceiveInt();
        }
        /// <summary>
        /// The byte casts match Read; counts up to 255 round-trip unchanged.
        /// </summary>
        public override void Write(Message msg)
        {
            msg.Send(this.normalCountdown);
            msg.Send((Byte)this.normalTimes);
            msg.Send((Byte)this.normalTotal);
            msg.Send(this.premiumCountdown);
            msg.Send(this.normalExchange);
            msg.Send(this.premiumExchange);
        }
    }
