/*
 * Holds skill-related models. SkillModel and SkillConst fill numbered placeholders in an effect
 * template from a comma-separated argument string. SingleSkillLevel is a key/value pair that reads
 * and writes itself through the message types of its Complex base. SkillOpen builds a fixed table
 * of the team level at which each skill slot opens.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Script.UI.Model
{
    public class SkillModel
    {
        public int id;
        public string name;
        public string description;
        public string effect;

        /// <summary>
        /// Replaces each "{i}" in effect with the i-th comma-separated part of str. For example,
        /// effect "Deal {0} for {1}s" with str "120,3" gives "Deal 120 for 3s". Extra parts without
        /// a placeholder are ignored, and placeholders without a part stay in the text. An empty
        /// str still yields one empty part, so "{0}" becomes empty.
        /// </summary>
        public string FillEffect(string str)
        {
            string[] strs = str.Split(',');
            string effectStr = effect;

            for (int i = 0; i < strs.Length; i++)
            {
                effectStr = effectStr.Replace("{" + i + "}", strs[i]);
            }

            return effectStr;
        }
    }

    public class SingleSkillLevel : ConsoleApplication1.Complex
    {
        public string k;

        public string v;

        /// <summary>
        /// Reads k and then v; this order must match Write, or the two strings swap across the
        /// wire.
        /// </summary>
        public override void Read(ReceiveMsg rm)
        {
            k = rm.ReceiveString();

            v = rm.ReceiveString();
        }

        public override void Write(Message msg)
        {
            msg.Send(k);

            msg.Send(v);
        }
    }

    public class SkillLevelModel
    {
        public string key;
        public string value;
    }

    public class SkillConst
    {
        public int id;
        public string name;
        public int activeType;
        public string info;
        public string effect;

        /// <summary>
        /// Same placeholder filling as SkillModel.FillEffect: a str of "5,10" turns "{0}" into "5"
        /// and "{1}" into "10" in a copy of effect.
        /// </summary>
        public string FillEffect(string str)
        {
            string[] strs = str.Split(',');
            string effectStr = effect;

            for (int i = 0; i < strs.Length; i++)
            {
                effectStr = effectStr.Replace("{" + i + "}", strs[i]);
            }

            return effectStr;
        }
    }

    public class SkillOpen
	{
		public int index; //几号技能
		public int level;  //开放等级

		public SkillOpen()
		{
		}

		public SkillOpen(int index, int level){
			this.index = index;
			this.level = level;
		}

        /// <summary>
        /// Returns a new list on each call, so callers may change it freely. Slot 1 opens at level
        /// 0, slot 2 at 10, slot 3 at 20 and slot 4 at 30.
        /// </summary>
        public static List<SkillOpen> GetConfig()
        {
            List<SkillOpen> result = new List<SkillOpen>();
            result.Add(new SkillOpen(1, 0));
            result.Add(new SkillOpen(2, 10));
            result.Add(new SkillOpen(3, 20));
            result.Add(new SkillOpen(4, 30));

            return result;
        }
	}
}
