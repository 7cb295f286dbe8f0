// Stand-in for YunVa IM's channel message notice (YunvaIM.ImChannelMessageNotify): a message said
// in a chat channel.
namespace YunvaIM
{
    public partial class ImChannelMessageNotify
    {
        /// <summary>The text, or the voice message's address for a voice message.</summary>
        public string messageBody;

        /// <summary>A voice message's length, in milliseconds.</summary>
        public int voiceDuration;
    }
}
