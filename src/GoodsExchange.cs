/*
 * One exchange entry: three Int32 fields and a content string, followed by a list of
 * GoodsStrFormat entries that are each serialized by their own Read and Write.
 */
using System;
using System.Collections.Generic;


        /// <summary>
        /// 兑换Servermessage信息
        /// 格式化
        /// </summary>
    public class GoodsExchange : ConsoleApplication1.Complex
    {
            public Int32 id;
            public Int32 goodsId;
            public Int32 number;
            public string content;
            public List<GoodsStrFormat > geList;
        public GoodsExchange() { }
        public override void Read(ReceiveMsg rm)
        {
            this.id = rm.ReceiveInt();
            this.goodsId = rm.ReceiveInt();
            this.number = rm.ReceiveInt();
            this.content = rm.ReceiveString();
            // The as cast leaves geList null if ReceiveList returns anything other than a
            // List<GoodsStrFormat>.
            this.geList = rm.ReceiveList(typeof(GoodsStrFormat)) as List<GoodsStrFormat>;
        }
        public override void Write(Message msg)
        {
            msg.Send(this.id);
            msg.Send(this.goodsId);
            msg.Send(this.number);
            msg.Send(this.content);
            msg.Send(this.geList);
        }
    }
