/*
 * A short gate summary that Read and Write move as four Int32 values, one string and one bool, in
 * the order gateId, name, star, power, mode, isOpen. Changing the order on one side alone shifts
 * every field that follows.
 */
using System;


    public class GateSimple : ConsoleApplication1.Complex
    {
        public Int32 gateId;
        public string name;
        public Int32 star;
        public Int32 power;
        public Int32 mode;
        public bool isOpen;
        public GateSimple() { }
        public override void Read(ReceiveMsg rm)
        {
            this.gateId = rm.ReceiveInt();
            this.name = rm.ReceiveString();
            this.star = rm.ReceiveInt();
            this.power = rm.ReceiveInt();
            this.mode = rm.ReceiveInt();
            this.isOpen = rm.ReceiveBool();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.gateId);
            msg.Send(this.name);
            msg.Send(this.star);
            msg.Send(this.power);
            msg.Send(this.mode);
            msg.Send(this.isOpen);
        }
    }
