/*
 * One entry of the summon shop table, serialized as eight Int32 values, a Boolean and a final
 * Int32 rarity. Read and Write share this order, so the four price fields stay matched to their
 * names only by position.
 */
using System;


    /// <summary>
    /// 魔法商店
    /// </summary>
    public class MagicShopConfig : ConsoleApplication1.Complex
    {
        /// <summary>
        /// ID
        /// </summary>
        public Int32 id;
        /// <summary>
        /// 奖励商品ID
        /// </summary>
        public Int32 goodId;
        /// <summary>
        /// 奖励商品数量
        /// </summary>
        public Int32 goodNum;
        /// <summary>
        /// 类型
        /// </summary>
        public Int32 type;
        /// <summary>
        /// 单次召唤价格
        /// </summary>
        public Int32 normalOne;
        /// <summary>
        /// 10次召唤价格
        /// </summary>
        public Int32 normalTen;
        /// <summary>
        /// 一次高级召唤价格
        /// </summary>
        public Int32 premiumOne;
        /// <summary>
        /// 10次高级召唤价格
        /// </summary>
        public Int32 premiumTen;
        /// <summary>
        /// 是否启用
        /// </summary>
        public Boolean isRule;
        /// <summary>
        /// 品质
        /// </summary>
        public Int32 rarity;
        public MagicShopConfig() { }
        public override void Read(ReceiveMsg rm)
        {
            this.id = rm.ReceiveInt();
            this.goodId = rm.ReceiveInt();
            this.goodNum = rm.ReceiveInt();
            this.type = rm.ReceiveInt();
            // The four price fields are read from this record. MagicShop also declares fixed price
            // constants, but nothing here reads them.
            this.normalOne = rm.ReceiveInt();
            this.normalTen = rm.ReceiveInt();
            this.premiumOne = rm.ReceiveInt();
            this.premiumTen = rm.ReceiveInt();
            // isRule is the only Boolean, read through ReceiveBool and written with the bool
            // overload of Send.
            this.isRule = rm.ReceiveBool();
            // rarity comes last on the wire, after the flag, as a full Int32.
            this.rarity = rm.ReceiveInt();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.id);
            msg.Send(this.goodId);
            msg.Send(this.goodNum);
            msg.Send(this.type);
            msg.Send(this.normalOne);
            msg.Send(this.normalTen);
            msg.Send(this.premiumOne);
            msg.Send(this.premiumTen);
            msg.Send(this.isRule);
            msg.Send(this.rarity);
        }
    }
