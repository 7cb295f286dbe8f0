/*
 * One line of gate dialogue: an Int32 modeId followed by two strings, name then talkInfo, read and
 * written in that order. GateTalkInfo carries a list of these.
 */
using System;


    public class GateTalkOne : ConsoleApplication1.Complex
    {
        public Int32 modeId;
        public string name;
        public string talkInfo;
        public GateTalkOne() { }
        public override void Read(ReceiveMsg rm)
        {
            this.modeId = rm.ReceiveInt();
            this.name = rm.ReceiveString();
            this.talkInfo = rm.ReceiveString();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.modeId);
            msg.Send(this.name);
            msg.Send(this.talkInfo);
        }
    }
