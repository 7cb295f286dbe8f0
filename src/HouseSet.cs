/*
 * A template for an item set, serialized as an Int32 id, several strings and two more Int32 values
 * in one fixed order shared by Read and Write. Every position in that sequence matters, because
 * neighbours often share a type.
 */
using System;


    /// <summary>
    /// 物品套装模板类
    /// </summary>
    public class HouseSet : ConsoleApplication1.Complex
    {
        /// <summary>
        /// ID
        /// </summary>
        public Int32 id;
        /// <summary>
        /// 套装名称
        /// </summary>
        public string name;
        /// <summary>
        /// 展示X坐标
        /// </summary>
        public string x;
        /// <summary>
        /// 展示Y坐标
        /// </summary>
        public string y;
        /// <summary>
        /// 物品套装组id
        /// </summary>
        public Int32 groupId;
        /// <summary>
        /// 物品套装组名称
        /// </summary>
        public string groupName;
        /// <summary>
        /// 套装奖励
        /// </summary>
        public string awards;
        /// <summary>
        /// 套装等级数量
        /// </summary>
        public Int32 levels;
        /// <summary>
        /// 加点点数
        /// </summary>
        public string points;
        public HouseSet() { }
        public override void Read(ReceiveMsg rm)
        {
            this.id = rm.ReceiveInt();
            this.name = rm.ReceiveString();
            // The display coordinates x and y are strings, not numbers, and are passed through
            // unparsed.
            this.x = rm.ReceiveString();
            this.y = rm.ReceiveString();
            this.groupId = rm.ReceiveInt();
            this.groupName = rm.ReceiveString();
            // awards and points are also kept as raw strings; Read does not split or parse them.
            this.awards = rm.ReceiveString();
            // levels is the only Int32 between the two text fields, read after awards and before
            // points.
            this.levels = rm.ReceiveInt();
            this.points = rm.ReceiveString();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.id);
            msg.Send(this.name);
            msg.Send(this.x);
            msg.Send(this.y);
            msg.Send(this.groupId);
            msg.Send(this.groupName);
            msg.Send(this.awards);
            msg.Send(this.levels);
            msg.Send(this.points);
        }
    }
