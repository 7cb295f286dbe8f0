/*
 * Settings for one house location, moved as an Int32 id, two strings (name, description) and four
 * more Int32 values in the fixed order price, face, roleNumber, itemNumber. Read and Write must
 * keep that order, since fields of the same type are told apart only by position.
 */
using System;


    public class HouseAddressConfig : ConsoleApplication1.Complex
    {
        /// <summary>
        /// ID
        /// </summary>
        public Int32 addressId;
        /// <summary>
        /// 地点名称
        /// </summary>
        public string name;
        /// <summary>
        /// 地点描述
        /// </summary>
        public string description;
        /// <summary>
        /// 解锁价格(月钻石)
        /// </summary>
        public Int32 price;
        /// <summary>
        /// 表情
        /// </summary>
        public Int32 face;
        /// <summary>
        /// 小人数
        /// </summary>
        public Int32 roleNumber;
        /// <summary>
        /// 可摆放物品数
        /// </summary>
        public Int32 itemNumber;
        public HouseAddressConfig() { }
        public override void Read(ReceiveMsg rm)
        {
            // HouseConfig and HouseDecorateInfo also carry an addressId field, and each reads it
            // first as well.
            this.addressId = rm.ReceiveInt();
            this.name = rm.ReceiveString();
            this.description = rm.ReceiveString();
            this.price = rm.ReceiveInt();
            this.face = rm.ReceiveInt();
            this.roleNumber = rm.ReceiveInt();
            this.itemNumber = rm.ReceiveInt();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.addressId);
            msg.Send(this.name);
            msg.Send(this.description);
            msg.Send(this.price);
            msg.Send(this.face);
            msg.Send(this.roleNumber);
            msg.Send(this.itemNumber);
        }
    }
