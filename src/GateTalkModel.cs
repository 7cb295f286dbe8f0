/*
 * Pairs a model id with a zoom value, both Int32, with modelId first in both Read and Write.
 */
using System;


    public class GateTalkModel : ConsoleApplication1.Complex
    {
        public Int32 modelId;
        public Int32 zoom;
        public GateTalkModel() { }
        public override void Read(ReceiveMsg rm)
        {
            this.modelId = rm.ReceiveInt();
            this.zoom = rm.ReceiveInt();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.modelId);
            msg.Send(this.zoom);
        }
    }
