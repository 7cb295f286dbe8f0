// Stand-in for YunVa IM's private chat message (YunvaIM.P2PChatMsg): a message from one player to
// another.
namespace YunvaIM
{
    public partial class P2PChatMsg
    {
        /// <summary>The text, or the voice message's address for a voice message.</summary>
        public string data;

        /// <summary>The sender's extra data.</summary>
        public string ext1;

        /// <summary>A voice message's length, in milliseconds.</summary>
        public int audioTime;
    }
}
