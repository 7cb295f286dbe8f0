/*
 * Tracks how often one item has been given today. itemId goes as a short and givenToday as a Byte,
 * so Write keeps only the low 16 and low 8 bits, and a count of 300 would be sent as 44.
 */
using System;


        /// <summary>
        /// 馈赠类道具信息
        /// </summary>
    public class ItemGiven : ConsoleApplication1.Complex
    {
            /// <summary>
            /// 道具ID
            /// </summary>
            public int itemId;
            /// <summary>
            /// 每天已经赠送的次数
            /// </summary>
            public int givenToday;
        public ItemGiven() { }
        public override void Read(ReceiveMsg rm)
        {
            this.itemId = rm.ReceiveShort();
            this.givenToday = rm.ReceiveByte();
        }
        public override void Write(Message msg)
        {
            msg.Send((short)this.itemId);
            msg.Send((Byte)this.givenToday);
        }
    }
