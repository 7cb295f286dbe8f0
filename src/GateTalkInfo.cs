/*
 * Groups the talk content for one wave of a gate: three Int32 ids, then a list of GateTalkModel
 * and a list of GateTalkOne. Each element is serialized by its own Read and Write.
 */
using System;
using System.Collections.Generic;


    public class GateTalkInfo : ConsoleApplication1.Complex
    {
        public Int32 gateId;
        public Int32 chapterId;
        public Int32 waveId;
        public List<GateTalkModel> gateModels;
        public List<GateTalkOne> gateTalks;
        public GateTalkInfo() { }
        public override void Read(ReceiveMsg rm)
        {
            this.gateId = rm.ReceiveInt();
            this.chapterId = rm.ReceiveInt();
            this.waveId = rm.ReceiveInt();
            // The model list must be read before the talk list, matching the order in Write.
            this.gateModels = rm.ReceiveList(typeof(GateTalkModel)) as List<GateTalkModel>;
            this.gateTalks = rm.ReceiveList(typeof(GateTalkOne)) as List<GateTalkOne>;
        }
        public override void Write(Message msg)
        {
            msg.Send(this.gateId);
            msg.Send(this.chapterId);
            msg.Send(this.waveId);
            msg.Send(this.gateModels);
            msg.Send(this.gateTalks);
        }
    }
