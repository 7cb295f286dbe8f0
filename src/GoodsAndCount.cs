/*
 * Pairs a goods id with a count, both Int32. Read and Write use the same order, goodsId then
 * count.
 */
using System;


        /// <summary>
        /// 带数量的物品
        /// </summary>
    public class GoodsAndCount : ConsoleApplication1.Complex
    {
            /// <summary>
            /// 物品id
            /// </summary>
            public Int32 goodsId;
            /// <summary>
            /// 数量
            /// </summary>
            public Int32 count;
        public GoodsAndCount() { }
        public override void Read(ReceiveMsg rm)
        {
            this.goodsId = rm.ReceiveInt();
            // A fresh instance sends two zeros, since both fields default to 0.
            this.count = rm.ReceiveInt();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.goodsId);
            msg.Send(this.count);
        }
    }
