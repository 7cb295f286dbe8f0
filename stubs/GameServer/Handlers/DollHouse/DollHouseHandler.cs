// The game server's DollHouseHandler routes: the player's furniture and houses, another player's
// houses and furniture, saving a layout (decorate), upgrading furniture with furniture cards,
// and moving to the next house (bought with diamonds, or with its house card).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class DollHouseHandler : Handler
    {
        /// <summary>The player's furniture, each with how many it has (DollHouseView's storage).</summary>
        public List<DollHouseItem> queryAllHouseItems(Session session)
        {
            return Player(session).extra.houseItemList;
        }

        /// <summary>Another player's houses, and what its roles wear (for the dolls placed in them).</summary>
        public object[] queryOthersHouses(Session session, long playerId)
        {
            PlayerState other = DollHouses.Other(Store, playerId);
            Store.Doll(other);
            List<PlayerRoleGarment> garments = other.extra.fighters.Select(r => new PlayerRoleGarment { roleId = r.roleId, suit = r.suit }).ToList();
            return new object[] { other.extra.dollHouseList, garments };
        }

        /// <summary>A player's furniture, with its levels (the face screen lists it).</summary>
        public List<DollHouseItem> queryOthersHouseItems(Session session, long playerId)
        {
            return DollHouses.Other(Store, playerId).extra.houseItemList;
        }

        /// <summary>
        /// Saves the layout of the player's rooms: each room's items replace what it held. The
        /// pieces placed may not be more than the player has of each; a room's wallpaper and floor
        /// are placed by their room. A suit whose pieces are now all placed gives its face once.
        /// </summary>
        public object[] decorate(Session session, List<HouseDecorateInfo> hdis)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Save(state, hdis);
                DollHouses.Tell(session, state, null);
                return new object[] { true, hdis };
            }
        }

        /// <summary>The guide's first layout: one room saved as decorate saves it; replies the room's house.</summary>
        public object[] firstDecorate(Session session, HouseDecorateInfo hdi)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Save(state, new List<HouseDecorateInfo> { hdi });
                DollHouses.Tell(session, state, null);
                return new object[] { true, state.extra.dollHouseList.First(h => h.houseId == hdi.houseId) };
            }
        }

        private void Save(PlayerState state, List<HouseDecorateInfo> hdis)
        {
            DollState doll = Store.Doll(state);
            var placed = new Dictionary<int, int>();
            foreach (HouseDecorateInfo hdi in hdis)
            {
                if (!state.extra.dollHouseList.Any(h => h.addressId == hdi.addressId && h.houseId == hdi.houseId)) throw new ServerError(DollHouses.NoNextHouse);
                foreach (DollHouseItem item in hdi.items)
                {
                    foreach (int id in new[] { item.itemId }.Concat(item.slotInfo ?? new List<int>()).Where(id => id != 0))
                    {
                        placed[id] = placed.ContainsKey(id) ? placed[id] + 1 : 1;
                    }
                }
            }
            foreach (KeyValuePair<int, int> p in placed)
            {
                HouseItem conf = Store.Table<HouseItem>().FirstOrDefault(h => h.id == p.Key);
                if (conf == null) throw new ServerError(DollHouses.NoSuchFurniture, p.Key.ToString());
                // Wallpapers and floors are a room's look: a room shows the one chosen.
                if (conf.category == DollHouseItem.WALLPAPER || conf.category == DollHouseItem.FLOOR || p.Key < 900) continue;
                DollHouseItem owned = state.extra.houseItemList.FirstOrDefault(h => h.itemId == p.Key);
                if (owned == null || owned.num < p.Value) throw new ServerError(DollHouses.NotEnoughFurniture, p.Key.ToString());
            }
            foreach (HouseDecorateInfo hdi in hdis)
            {
                DollHouse house = state.extra.dollHouseList.First(h => h.addressId == hdi.addressId && h.houseId == hdi.houseId);
                house.items = hdi.items;
            }
            var all = new HashSet<int>(state.extra.dollHouseList.SelectMany(h => h.items).SelectMany(i => new[] { i.itemId }.Concat(i.slotInfo ?? new List<int>())));
            foreach (SuitConf suit in Store.Table<SuitConf>())
            {
                int[] pieces = new[] { suit.itemId1, suit.itemId2, suit.itemId3, suit.itemId4, suit.itemId5, suit.itemId6 }.Where(id => id != 0).ToArray();
                if (pieces.Length > 0 && pieces.All(all.Contains) && doll.suits.Add(suit.id)) DollHouses.AddFace(Store, state, suit.face);
            }
        }

        /// <summary>
        /// Upgrades a piece of the player's furniture with furniture cards from the pack: each card
        /// gives the experience and costs the gold its quality's FuncMall rows say (RARE_EXP-q,
        /// RARE_COST-q); the piece reaches each level whose FURNITURE_EXP row the experience
        /// reaches, up to level 20, and the player's face rises by what each level adds
        /// (RARE_INCREASE_FACE-q of the piece's quality). Replies the piece.
        /// </summary>
        public DollHouseItem upLevel(Session session, int itemId, List<int> consumeList)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                DollHouseItem piece = state.extra.houseItemList.FirstOrDefault(h => h.itemId == itemId);
                if (piece == null) throw new ServerError(DollHouses.NoSuchFurniture);
                if (piece.level >= DollHouses.MaxFurnitureLevel) throw new ServerError(DollHouses.TopLevel);
                int exp = 0, gold = 0;
                foreach (int card in consumeList)
                {
                    ItemBase item = Store.Table<ItemBase>().FirstOrDefault(i => i.id == card);
                    if (item == null) throw new ServerError(DollHouses.NotEnoughItems);
                    exp += DollHouses.FuncMall(Store, "RARE_EXP-" + item.quality);
                    gold += DollHouses.FuncMall(Store, "RARE_COST-" + item.quality);
                }
                foreach (IGrouping<int, int> g in consumeList.GroupBy(c => c))
                {
                    if (Roles.Count(state, g.Key) < g.Count()) throw new ServerError(DollHouses.NotEnoughItems);
                }
                if (state.player.gold < gold) throw new ServerError(DollHouses.NotEnoughGold);
                var changed = new List<Pack>();
                foreach (int card in consumeList) Roles.Take(state, card, 1, changed);
                state.player.gold -= gold;
                int before = piece.level;
                piece.exp += exp;
                while (piece.level < DollHouses.MaxFurnitureLevel && Store.Table<FuncMall>().Any(f => f.name == "FURNITURE_EXP-" + (piece.level + 1))
                    && piece.exp >= DollHouses.FuncMall(Store, "FURNITURE_EXP-" + (piece.level + 1)))
                {
                    piece.level++;
                }
                ItemBase pieceItem = Store.Table<ItemBase>().FirstOrDefault(i => i.id == itemId);
                if (pieceItem != null && piece.level > before)
                {
                    DollHouses.AddFace(Store, state, (piece.level - before) * DollHouses.FuncMall(Store, "RARE_INCREASE_FACE-" + pieceItem.quality));
                }
                DollHouses.Tell(session, state, changed);
                return piece;
            }
        }

        /// <summary>
        /// Moves the player to the next house, the one after the address it names (its current
        /// one), for that house's price in diamonds (HouseAddressConfig). The new house's rooms
        /// start empty; the furniture goes back to storage. Replies the new houses.
        /// </summary>
        public List<DollHouse> buy(Session session, int addressId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                int current = state.extra.dollHouseList[0].addressId;
                HouseAddressConfig next = Store.Table<HouseAddressConfig>().FirstOrDefault(a => a.addressId == current + 1);
                if (addressId != current || next == null) throw new ServerError(DollHouses.NoNextHouse);
                if (state.player.diamond < next.price) throw new ServerError(DollHouses.NotEnoughDiamond);
                state.player.diamond -= next.price;
                state.extra.dollHouseList = DollHouses.NewHouses(Store, state, next.addressId);
                DollHouses.Tell(session, state, null);
                return state.extra.dollHouseList;
            }
        }

        /// <summary>
        /// Uses a house card (item 40000 + 10 x the address): the player moves to that house, which
        /// must be the one after its current one. Replies the new houses.
        /// </summary>
        public List<DollHouse> useCard(Session session, int itemId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                int addressId = (itemId - 40000) / 10;
                int current = state.extra.dollHouseList[0].addressId;
                if (addressId != current + 1 || !Store.Table<HouseAddressConfig>().Any(a => a.addressId == addressId)) throw new ServerError(DollHouses.WrongCard);
                var changed = new List<Pack>();
                Roles.Take(state, itemId, 1, changed);
                state.extra.dollHouseList = DollHouses.NewHouses(Store, state, addressId);
                DollHouses.Tell(session, state, changed);
                return state.extra.dollHouseList;
            }
        }
    }
}
