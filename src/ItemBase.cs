using System;


    /// <summary>
    /// 物品基础类
    /// 物品定义表
    /// 物品的类型必须在这里面进行初始化。
    /// 生成的物品类型强制使用final
    /// </summary>
    public class ItemBase : ConsoleApplication1.Complex
    {
        /// <summary>
        /// 物品类型-消耗
        /// </summary>
        public const int ITEM_TYPE_CONSUME = 1;
        /// <summary>
        /// 物品类型-宝石
        /// </summary>
        public const int ITEM_TYPE_GEM = 2;
        /// <summary>
        /// 物品类型-材料
        /// </summary>
        public const int ITEM_TYPE_STUFF = 3;
        /// <summary>
        /// 物品类型-碎片
        /// </summary>
        public const int ITEM_TYPE_DEBRIS = 4;
        /// <summary>
        /// 物品类型-宝箱
        /// </summary>
        public const int ITEM_TYPE_CHEST = 5;
        /// <summary>
        /// 解锁道具ID
        /// </summary>
        public const int LOCK_ITEM_ID = 20;
        /// <summary>
        /// 物品id
        /// </summary>
        public int id;
        /// <summary>
        /// 物品名字
        /// </summary>
        public string name;
        /// <summary>
        /// 物品描述
        /// </summary>
        public string info;
        /// <summary>
        /// 物品类型
        /// </summary>
        public int itemType;
        /// <summary>
        /// 是否可出售
        /// </summary>
        public int canSell;
        /// <summary>
        /// 出售价格
        /// </summary>
        public int sellGold;
        /// <summary>
        /// 物品品质
        /// </summary>
        public int quality;
        /// <summary>
        /// 获取信息
        /// </summary>
        public string gotInfo;
        /// <summary>
        /// 获取途径名称1
        /// </summary>
        public string gotName1;
        /// <summary>
        /// 获取途径模块1
        /// </summary>
        public string gotModule1;
        /// <summary>
        /// 获取途径名称2
        /// </summary>
        public string gotName2;
        /// <summary>
        /// 获取途径模块2
        /// </summary>
        public string gotModule2;
        /// <summary>
        /// 获取途径名称3
        /// </summary>
        public string gotName3;
        /// <summary>
        /// 获取途径模块3
        /// </summary>
        public string gotModule3;
        /// <summary>
        /// 获取途径名称4
        /// </summary>
        public string gotName4;
        /// <summary>
        /// 获取途径模块4
        /// </summary>
        public string gotModule4;
        /// <summary>
        /// 使用途径名称1
        /// </summary>
        public string useName1;
        /// <summary>
        /// 使用途径模块1
        /// </summary>
        public string useModule1;
        /// <summary>
        /// 使用途径名称2
        /// </summary>
        public string useName2;
        /// <summary>
        /// 使用途径模块2
        /// </summary>
        public string useModule2;
        /// <summary>
        /// 使用上限 -1无上限，0不可使用，大于0有具体使用限制
        /// </summary>
        public int useLimit;
        /// <summary>
        /// 背包中是否显示
        /// </summary>
        public int display;
        /// <summary>
        /// Of the numeric fields, itemType, canSell, quality and display are one byte, while id,
        /// sellGold and useLimit are four.
        /// </summary>
        public ItemBase() { }
        /// <summary>
        /// After three scalars, nine acquisition strings and four use strings follow in pairs; one
        /// missing string shifts everything after it.
        /// </summary>
        public override void Read(ReceiveMsg rm)
        {
            this.id = rm.ReceiveInt();
            this.name = rm.ReceiveString();
            this.info = rm.ReceiveString();
            this.itemType = rm.ReceiveByte();
            this.canSell = rm.ReceiveByte();
            this.sellGold = rm.ReceiveInt();
            this.quality = rm.ReceiveByte();
            this.gotInfo = rm.ReceiveString();
            this.gotName1 = rm.ReceiveString();
            this.gotModule1 = rm.ReceiveString();
            this.gotName2 = rm.ReceiveString();
            this.gotModule2 = rm.ReceiveString();
            this.gotName3 = rm.ReceiveString();
            this.gotModule3 = rm.ReceiveString();
            this.gotName4 = rm.ReceiveString();
            this.gotModule4 = rm.ReceiveString();
            this.useName1 = rm.ReceiveString();
            this.useModule1 = rm.ReceiveString();
            this.useName2 = rm.ReceiveString();
            this.useModule2 = rm.ReceiveString();
            // useLimit is a full int, so the -1 meaning "no limit" survives the trip intact.
            this.useLimit = rm.ReceiveInt();
            this.display = rm.ReceiveByte();
        }
        /// <summary>
        /// The byte casts keep only the low 8 bits; item types 1 to 5 and the quality values fit.
        /// </summary>
        public override void Write(Message msg)
        {
            msg.Send(this.id);
            msg.Send(this.name);
            msg.Send(this.info);
            msg.Send((Byte)this.itemType);
            msg.Send((Byte)this.canSell);
            msg.Send(this.sellGold);
            msg.Send((Byte)this.quality);
            msg.Send(this.gotInfo);
            msg.Send(this.gotName1);
            msg.Send(this.gotModule1);
            msg.Send(this.gotName2);
            msg.Send(this.gotModule2);
            msg.Send(this.gotName3);
            msg.Send(this.gotModule3);
            msg.Send(this.gotName4);
            msg.Send(this.gotModule4);
            msg.Send(this.useName1);
            msg.Send(this.useModule1);
            msg.Send(this.useName2);
            msg.Send(this.useModule2);
            msg.Send(this.useLimit);
            msg.Send((Byte)this.display);
        }
    }
