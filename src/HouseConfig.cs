/*
 * Configures one house within an address. Read fills the fields from a ReceiveMsg and Write sends
 * them to a Message in the same order: addressId and houseId first, then name and description,
 * then nine Int32 values. Every numeric field uses the full Int32 path, so no value is narrowed on
 * the way.
 */
using System;


    public class HouseConfig : ConsoleApplication1.Complex
    {
        /// <summary>
        /// 地址ID
        /// </summary>
        public Int32 addressId;
        /// <summary>
        /// 小屋ID
        /// </summary>
        public Int32 houseId;
        /// <summary>
        /// 小屋名称
        /// </summary>
        public string name;
        /// <summary>
        /// 小屋描述
        /// </summary>
        public string description;
        /// <summary>
        /// layer is read right after description and before the background size. Inserting a new
        /// field here would shift length and width.
        /// </summary>
        public Int32 layer;
        /// <summary>
        /// 背景长度
        /// </summary>
        public Int32 length;
        /// <summary>
        /// 背景宽度
        /// </summary>
        public Int32 width;
        /// <summary>
        /// 默认地面
        /// </summary>
        public Int32 defaultFloor;
        /// <summary>
        /// 默认墙面
        /// </summary>
        public Int32 defaultWallpaper;
        /// <summary>
        /// face sits on the wire between the default wallpaper and the VIP level.
        /// </summary>
        public Int32 face;
        /// <summary>
        /// 开放VIP等级
        /// </summary>
        public Int32 vip;
        /// <summary>
        /// 货币类型
        /// </summary>
        public Int32 costType;
        /// <summary>
        /// 价格
        /// </summary>
        public Int32 cost;
        public HouseConfig() { }
        public override void Read(ReceiveMsg rm)
        {
            this.addressId = rm.ReceiveInt();
            this.houseId = rm.ReceiveInt();
            this.name = rm.ReceiveString();
            this.description = rm.ReceiveString();
            this.layer = rm.ReceiveInt();
            this.length = rm.ReceiveInt();
            this.width = rm.ReceiveInt();
            this.defaultFloor = rm.ReceiveInt();
            this.defaultWallpaper = rm.ReceiveInt();
            this.face = rm.ReceiveInt();
            this.vip = rm.ReceiveInt();
            // costType is read before cost; the two form a pair describing the currency and the
            // amount charged.
            this.costType = rm.ReceiveInt();
            this.cost = rm.ReceiveInt();
        }
        public override void Write(Message msg)
        {
            msg.Send(this.addressId);
            msg.Send(this.houseId);
            msg.Send(this.name);
            msg.Send(this.description);
            msg.Send(this.layer);
            msg.Send(this.length);
            msg.Send(this.width);
            msg.Send(this.defaultFloor);
            msg.Send(this.defaultWallpaper);
            msg.Send(this.face);
            msg.Send(this.vip);
            msg.Send(this.costType);
            msg.Send(this.cost);
        }
    }
