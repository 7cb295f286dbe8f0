/*
 * One mail as it crosses the message stream. Read takes the fields from a ReceiveMsg and Write
 * sends them to a Message, both starting with the award list, then the id, title, content, raw
 * awards string, three Int32 fields, send time and sender name. The TYPE_ constants are
 * compile-time values and never travel; only mailType carries a type value.
 */
using System;
using System.Collections.Generic;


    public class Mail : ConsoleApplication1.Complex
    {
        /// <summary>
        /// 系统邮件
        /// </summary>
        public const int TYPE_SYS = 0;
        /// <summary>
        /// 进攻方战斗结果
        /// </summary>
        public const int TYPE_PVP_A = 10;
        /// <summary>
        /// 防守方战斗结果
        /// </summary>
        public const int TYPE_PVP_D = 20;
        /// <summary>
        /// 好友资源申请
        /// </summary>
        public const int TYPE_REQUEST_PAY = 30;
        /// <summary>
        /// 好友资源拒绝邮件
        /// </summary>
        public const int TYPE_REQUEST_PAY_REFUSE = 40;
        /// <summary>
        /// 好友资源通过邮件
        /// </summary>
        public const int TYPE_REQUEST_PAY_APPROVE = 50;
        /// <summary>
        /// 匹配发送war，未读
        /// </summary>
        public const int TYPE_PVP_MATCH = 60;
        /// <summary>
        /// 解析后的奖励对象
        /// </summary>
        public List<Award > awardlist;
        /// <summary>
        /// 邮件唯一ID
        /// </summary>
        public Int64 id;
        /// <summary>
        /// 邮件标题
        /// </summary>
        public string title;
        /// <summary>
        /// 邮件内容
        /// </summary>
        public string content;
        /// <summary>
        /// 邮件附件
        /// </summary>
        public string awards;
        /// <summary>
        /// 邮件类型
        /// </summary>
        public Int32 mailType;
        /// <summary>
        /// 是否已读
        /// </summary>
        public Int32 isRead;
        /// <summary>
        /// 是否已领取奖励
        /// </summary>
        public Int32 isReceive;
        /// <summary>
        /// 发送时间时间戳
        /// </summary>
        public Int64 sendTime;
        /// <summary>
        /// 发送者名称（如果是系统邮件则为系统，否则为玩家昵称）
        /// </summary>
        public string senderName;
        public Mail() { }
        public override void Read(ReceiveMsg rm)
        {
            // awardlist is the first item on the wire, ahead of the id, so the list must be
            // consumed before the mail id. The as cast leaves it null on a type mismatch.
            this.awardlist = rm.ReceiveList(typeof(Award)) as List<Award>;
            this.id = rm.ReceiveLong();
            this.title = rm.ReceiveString();
            this.content = rm.ReceiveString();
            // Both the parsed list and the raw awards string are sent. Read fills each from its
            // own slot and does not derive one from the other.
            this.awards = rm.ReceiveString();
            this.mailType = rm.ReceiveInt();
            // isRead and isReceive are full Int32 values rather than bools, so any number sent
            // comes back unchanged.
            this.isRead = rm.ReceiveInt();
            this.isReceive = rm.ReceiveInt();
            this.sendTime = rm.ReceiveLong();
            this.senderName = rm.ReceiveString();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.awardlist);
            msg.Send(this.id);
            msg.Send(this.title);
            msg.Send(this.content);
            msg.Send(this.awards);
            msg.Send(this.mailType);
            msg.Send(this.isRead);
            msg.Send(this.isReceive);
            msg.Send(this.sendTime);
            msg.Send(this.senderName);
        }
    }
