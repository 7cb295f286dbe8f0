/*
 * Holds a gate's loot: three Int32 amounts followed by a list of WeightAward entries, read from a
 * ReceiveMsg and written to a Message in that same order. GateDefine embeds two of these, normal
 * and elite.
 */
using System;
using System.Collections.Generic;


    /// <summary>
    /// 关卡对应的战利品
    /// 对应客户端GateLoot.as类
    /// </summary>
    public class GateLoot : ConsoleApplication1.Complex
    {
        public Int32 exp;
        public Int32 gold;
        public Int32 roleExp;
        public List<WeightAward> itemList;
        public GateLoot() { }
        public override void Read(ReceiveMsg rm)
        {
            this.exp = rm.ReceiveInt();
            this.gold = rm.ReceiveInt();
            this.roleExp = rm.ReceiveInt();
            this.itemList = rm.ReceiveList(typeof(WeightAward)) as List<WeightAward>;
        }
        public override void Write(Message msg)
        {
            msg.Send(this.exp);
            msg.Send(this.gold);
            msg.Send(this.roleExp);
            msg.Send(this.itemList);
        }
    }
