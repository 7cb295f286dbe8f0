
/*
 * Flat numeric record for one equipment entry: an id, type and level, its combat stat values, and
 * two cost-like amounts (gold and intenStone), with no behaviour of its own.
 */
namespace Assets.Script.UI.Model
{
    public class RoleEquipConf
    {
        public int id;
        public int type;
        public int level;
        public int attack;
        public int defence;
        public int hp;
        public int speed;
        public int hit;
        public int hitRes;
        public int crit;
        public int critRes;
        public int gold;
        public int intenStone;
    }
}
