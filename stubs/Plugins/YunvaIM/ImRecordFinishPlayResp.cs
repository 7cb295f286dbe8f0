// Stand-in for YunVa IM's answer when a voice message has finished playing
// (YunvaIM.ImRecordFinishPlayResp).
namespace YunvaIM
{
    public partial class ImRecordFinishPlayResp
    {
        /// <summary>0 when the voice was played to its end; anything else when it was not.</summary>
        public int result;

        /// <summary>Why it was not played.</summary>
        public string describe;

        /// <summary>The voice message's address.</summary>
        public string url;
    }
}
