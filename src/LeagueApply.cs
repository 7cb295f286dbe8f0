    /// <summary>
    /// Holds only the three apply status constants. Read and Write are empty, so an instance adds
    /// nothing to the stream when written and consumes nothing when read.
    /// </summary>
    public class LeagueApply : ConsoleApplication1.Complex
    {
        /// <summary>
        /// 进行中
        /// </summary>
        public const int STATUS_ING = 1;

        /// <summary>
        /// 拒绝
        /// </summary>
        public const int STATUS_REJECT = 2;

        /// <summary>
        /// 通过
        /// </summary>
        public const int STATUS_AGREE = 3;
        public LeagueApply() { }
        public override void Read(ReceiveMsg rm)
        {
        }
        public override void Write(Message msg)
        {
        }
    }
