/*
 * Ranking entry read from a message. Read takes the name, score, a string list and a nested
 * ScoreInfo in that fixed order, so the message must carry them in the same order.
 */
using System.Collections.Generic;

namespace ConsoleApplication1
{
    /// <summary>
    /// 战绩排行中玩家信息
    /// </summary>
    public class ScoreInfo : Complex
    {
        public string name;//玩家名称
        public int score;//积分

        List<string> list;

        ScoreInfo si;

        public override void Read(ReceiveMsg rm)
        {
            name = rm.ReceiveString();
            score = rm.ReceiveInt();
            list = (List<string>)(object)rm.ReceiveList(typeof(string));
            si = (ScoreInfo)rm.ReceiveObj(typeof(ScoreInfo));
        }
    }
}
