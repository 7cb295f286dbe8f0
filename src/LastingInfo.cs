/*
 * Per-role lasting state moved in one fixed order: an Int32 flag, three Int64 times, a nested
 * RedPointInfo, two counters and an invite-award string. The fields are read from a ReceiveMsg and
 * written to a Message field for field.
 */
using System;


/// <summary>
/// 角色持久化信息
/// </summary>
    public class LastingInfo : ConsoleApplication1.Complex
    {
        /// <summary>
        /// 是否修改过昵称
        /// </summary>
        public Int32 hasChangeName;
        /// <summary>
        /// 道具掠夺时间
        /// </summary>
        public Int64 itemRobTime;
        /// <summary>
        /// 高级召唤免费时间
        /// </summary>
        public Int64 premiumOneFreeTime;
        /// <summary>
        /// 上次签到时间
        /// </summary>
        public Int64 lastSignIn;
        /// <summary>
        /// 小红点信息
        /// </summary>
        public RedPointInfo redPointInfo;
        /// <summary>
        /// 抽签次数
        /// </summary>
        public Int32 drawTimes;
        /// <summary>
        /// 小人采集状态
        /// </summary>
        public Int32 houseCollectReceive;
        /// <summary>
        /// 邀请奖励
        /// </summary>
        public string inviteAwards;
        public LastingInfo() { }
        public override void Read(ReceiveMsg rm)
        {
            this.hasChangeName = rm.ReceiveInt();
            // The three Int64 values go through ReceiveLong and the long overload of Send, so they
            // keep their full width.
            this.itemRobTime = rm.ReceiveLong();
            this.premiumOneFreeTime = rm.ReceiveLong();
            this.lastSignIn = rm.ReceiveLong();
            // RedPointInfo is serialized by its own Read and Write in the middle of this record,
            // so any change to its layout shifts every field after it here. The as cast leaves the
            // field null on a type mismatch.
            this.redPointInfo = rm.ReceiveObj(typeof(RedPointInfo)) as RedPointInfo;
            this.drawTimes = rm.ReceiveInt();
            // houseCollectReceive is the only one-byte field; the Byte cast in Write keeps just
            // the low 8 bits.
            this.houseCollectReceive = rm.ReceiveByte();
            this.inviteAwards = rm.ReceiveString();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.hasChangeName);
            msg.Send(this.itemRobTime);
            msg.Send(this.premiumOneFreeTime);
            msg.Send(this.lastSignIn);
            msg.Send(this.redPointInfo);
            msg.Send(this.drawTimes);
            msg.Send((Byte)this.houseCollectReceive);
            msg.Send(this.inviteAwards);
        }
    }
