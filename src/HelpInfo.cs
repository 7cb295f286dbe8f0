/*
 * Wraps one list of FriendHelpInfo entries. Read and Write only hand the list to the list
 * serialization, so the list is the whole payload.
 */
using System.Collections.Generic;


/// <summary>
/// 好友助战缓存信息
/// </summary>
    public class HelpInfo : ConsoleApplication1.Complex
    {
        /// <summary>
        /// 玩家助战信息
        /// </summary>
        public List<FriendHelpInfo> list;
        public HelpInfo() { }
        public override void Read(ReceiveMsg rm)
        {
            this.list = rm.ReceiveList(typeof(FriendHelpInfo)) as List<FriendHelpInfo>;
        }
        public override void Write(Message msg)
        {
            msg.Send(this.list);
        }
    }
