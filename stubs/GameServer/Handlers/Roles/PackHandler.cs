// The game server's PackHandler routes of the bag and the combine screen: using an item (a role
// card brings its role, a garment item its garment, an item that opens gives what server.json's
// roles.openItems says), selling one for its ItemBase sellGold, combining pieces by a Combine row,
// and turning the protection lock (item 20) on and off.
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class PackHandler : Handler
    {
        /// <summary>The protection lock, which guards the player's pieces from being robbed.</summary>
        public const int ProtectionLock = 20;

        public List<UseEffect> use(Session session, int goodsId, int num)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                ItemBase item = Store.Table<ItemBase>().FirstOrDefault(i => i.id == goodsId);
                if (item == null || (item.useModule1 != "USE" && item.useModule2 != "USE") || num < 1) throw new ServerError(Roles.CannotUse);
                if (Roles.Count(state, goodsId) < num) throw new ServerError(Roles.NotEnoughItems);
                var packs = new List<Pack>();
                var roles = new List<PlayerRole>();
                var effect = new UseEffect { type = 1, awards = new List<Award>() };
                JsonData opens = Store.RoleRules["openItems"];
                if (goodsId >= 3000 && goodsId < 4000)
                {
                    // A role's card: the role joins the player.
                    if (state.extra.fighters.Any(r => r.roleId == (goodsId - 3000) / 10)) throw new ServerError(Roles.AlreadyOwned);
                    Roles.Take(state, goodsId, 1, packs);
                    effect.awards.Add(new Award { type = Award.TYPE_ROLE, itemId = goodsId, num = 1 });
                    Roles.Give(Store, state, effect.awards, packs, roles);
                    session.Push("PushRoleEquip", state.extra.roleEquipList.Where(e => e.roleId == roles[0].roleId).ToList());
                    session.Push("PushRoleGarmentUpdate", state.extra.roleGarmentList.Where(g => g.roleId == roles[0].roleId).ToList());
                }
                else if (goodsId >= 20000 && goodsId < 25000)
                {
                    // A garment.
                    RoleGarmentConf conf = Store.Table<RoleGarmentConf>().FirstOrDefault(g => g.garmentId == goodsId);
                    if (conf == null) throw new ServerError(Roles.CannotUse);
                    if (state.extra.roleGarmentList.Any(g => g.garmentId == goodsId)) throw new ServerError(Roles.AlreadyOwned);
                    Roles.Take(state, goodsId, 1, packs);
                    var garment = new RoleGarment { garmentId = conf.garmentId, roleId = conf.roleId };
                    state.extra.roleGarmentList.Add(garment);
                    RoleGarmentHandler.AddFace(Store, state, conf.face);
                    effect.awards.Add(new Award { type = Award.TYPE_ITEM, itemId = goodsId, num = 1 });
                    session.Push("PushRoleGarmentUpdate", new List<RoleGarment> { garment });
                }
                else if (opens.Keys.Contains(goodsId.ToString()))
                {
                    // An item that opens: each one gives its awards, or one of them by weight.
                    JsonData open = opens[goodsId.ToString()];
                    Roles.Take(state, goodsId, num, packs);
                    for (int i = 0; i < num; i++)
                    {
                        foreach (Award a in Opened(open)) Merge(effect.awards, a);
                    }
                    Roles.Give(Store, state, effect.awards, packs, roles);
                }
                else
                {
                    throw new ServerError(Roles.CannotUse);
                }
                Roles.Tell(session, state, packs, roles);
                return new List<UseEffect> { effect };
            }
        }

        private static IEnumerable<Award> Opened(JsonData open)
        {
            if (open.Keys.Contains("awards")) return GoodsAttribute.stringToAwardList((string)open["awards"]);
            JsonData choices = open["oneOf"];
            int total = 0;
            foreach (JsonData c in choices) total += (int)c["weight"];
            int roll = Roles.Random.Next(total);
            foreach (JsonData c in choices)
            {
                roll -= (int)c["weight"];
                if (roll < 0) return GoodsAttribute.stringToAwardList((string)c["awards"]);
            }
            return new List<Award>();
        }

        private static void Merge(List<Award> list, Award a)
        {
            Award same = list.FirstOrDefault(x => x.type == a.type && x.itemId == a.itemId);
            if (same == null) list.Add(new Award { type = a.type, itemId = a.itemId, num = a.num });
            else same.num += a.num;
        }

        /// <summary>Sells items for their ItemBase sellGold each.</summary>
        public bool sold(Session session, int goodsId, int num)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                ItemBase item = Store.Table<ItemBase>().FirstOrDefault(i => i.id == goodsId);
                if (item == null || item.canSell != 1 || num < 1) throw new ServerError(Roles.CannotSell);
                var packs = new List<Pack>();
                Roles.Take(state, goodsId, num, packs);
                state.player.gold += item.sellGold * num;
                Roles.Tell(session, state, packs, null);
                return true;
            }
        }

        /// <summary>
        /// Combines num times by the Combine row id: its pieces and gold each time, its result each
        /// time; a role's card made for a role the player lacks brings the role itself.
        /// </summary>
        public bool combine(Session session, int id, int num)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Combine recipe = Store.Table<Combine>().FirstOrDefault(c => c.id == id);
                if (recipe == null || num < 1) throw new ServerError(100, "no combine " + id);
                if (recipe.baseInfo.Any(b => Roles.Count(state, b.itemId) < b.num * num)) throw new ServerError(Roles.NotEnoughItems);
                Roles.PayGold(state, recipe.gold * num);
                var packs = new List<Pack>();
                var roles = new List<PlayerRole>();
                foreach (Award b in recipe.baseInfo) Roles.Take(state, b.itemId, b.num * num, packs);
                var made = new List<Award>();
                foreach (Award t in recipe.toInfo)
                {
                    int count = t.num * num;
                    bool card = t.type == Award.TYPE_ITEM && t.itemId >= 3000 && t.itemId < 4000 && t.itemId % 10 == 0;
                    if (card && !state.extra.fighters.Any(r => r.roleId == (t.itemId - 3000) / 10))
                    {
                        made.Add(new Award { type = Award.TYPE_ROLE, itemId = t.itemId, num = 1 });
                        count--;
                    }
                    if (count > 0) made.Add(new Award { type = t.type, itemId = t.itemId, num = count });
                }
                Roles.Give(Store, state, made, packs, roles);
                foreach (PlayerRole r in roles)
                {
                    session.Push("PushRoleEquip", state.extra.roleEquipList.Where(e => e.roleId == r.roleId).ToList());
                    session.Push("PushRoleGarmentUpdate", state.extra.roleGarmentList.Where(g => g.roleId == r.roleId).ToList());
                }
                Roles.Tell(session, state, packs, roles);
                return true;
            }
        }

        /// <summary>Turns the protection lock on; it takes a lock item to have one.</summary>
        public bool openItemLock(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                if (Roles.Count(state, ProtectionLock) < 1) throw new ServerError(Roles.NotEnoughItems);
                state.player.itemLockState = 1;
                Roles.Tell(session, state, null, null);
                return true;
            }
        }

        public bool closeItemLock(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                state.player.itemLockState = 0;
                Roles.Tell(session, state, null, null);
                return true;
            }
        }
    }
}
