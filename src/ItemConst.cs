  /// <summary>
  /// 物品常量信息
  /// </summary>
    public class ItemConst : ConsoleApplication1.Complex
    {
      /// <summary>
      /// 白色物品
      /// </summary>
      public const int RARE_WHITE = 1;
      /// <summary>
      /// 绿色物品
      /// </summary>
      public const int RARE_GREEN= 2;
      /// <summary>
      /// 蓝色物品
      /// </summary>
      public const int RARE_BLUE = 3;
      /// <summary>
      /// 紫色物品
      /// </summary>
      public const int RARE_PURPLE= 4;
      /// <summary>
      /// 橙色物品
      /// </summary>
      public const int RARE_ORANGE= 5;
      /// <summary>
      /// 金色物品
      /// </summary>
      public const int RARE_GOLD = 6;
        /// <summary>
        /// This type serializes nothing and only carries the rarity constants.
        /// </summary>
        public ItemConst() { }
        /// <summary>
        /// Read consumes no bytes, so an instance adds nothing to a stream.
        /// </summary>
        public override void Read(ReceiveMsg rm)
        {
        }
        public override void Write(Message msg)
        {
        }
    }
