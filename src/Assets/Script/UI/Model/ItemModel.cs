/*
 * Plain data holder for one item entry: its id, name, type number, whether it can be used, and a
 * description text.
 */
using Assets.Script.UI.Model;
namespace Assets.Script.UI.Model
{
    public class ItemModel
    {
        public int id;
        public string name;
        public int itemType;
        /// <summary>
        /// 是否能使用
        /// </summary>
        public bool canUse;
        public string dexcription;
    }

}
