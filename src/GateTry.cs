/*
 * Tracks attempts on one gate: gateId goes as a short, and tryTime and eliteResetCount go as a
 * Byte each. Write therefore keeps only the low 16 and low 8 bits of these fields.
 */
using System;


    public class GateTry : ConsoleApplication1.Complex
    {
        public Int32 gateId;
        public Int32 tryTime;
        public Int32 eliteResetCount;
        public GateTry() { }
        public override void Read(ReceiveMsg rm)
        {
            this.gateId = rm.ReceiveShort();
            this.tryTime = rm.ReceiveByte();
            this.eliteResetCount = rm.ReceiveByte();
        }
        public override void Write(Message msg)
        {
            msg.Send((short)this.gateId);
            msg.Send((Byte)this.tryTime);
            msg.Send((Byte)this.eliteResetCount);
        }
    }
