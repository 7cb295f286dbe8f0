// What the servers keep and compute for the jobs of the doll house area: each player's houses and
// furniture (PlayerExtra.dollHouseList and houseItemList), the rubbish and repairs in its house
// (the events), its money tree, the help it may still give today, the invitations to help, and
// the logs of help given and received. The area's rules that no table holds (the kinds of events,
// the tree's levels and farming, the daily counts) are server.json's "dollhouse" part
// (server.dollhouse.json); what a player of accounts.json starts with beyond its houses and
// furniture (its tree, its events) is the "dollhouse" part of its "state" there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>A kind of rubbish or repair (DollHouseEvent): what the owner, a helper and the helped owner get.</summary>
    public sealed class DollEventKind
    {
        public int id;
        public int type;
        public int iconId;
        public string selfAward;
        public string helpAward;
        public string helpedAward;
    }

    /// <summary>A level of the money tree: the experience it takes to grow to the next one, the gold a harvest gives, its model.</summary>
    public sealed class TreeLevel
    {
        public int level;
        public int exp;
        public int gold;
        public int modelId;
    }

    /// <summary>One player's doll house state beyond its houses and furniture.</summary>
    public sealed class DollState
    {
        public readonly List<DollHouseEventInfo> events = new List<DollHouseEventInfo>();
        /// <summary>The invitations to help with the player's repairs: event id, the friends invited.</summary>
        public readonly Dictionary<long, HashSet<long>> invited = new Dictionary<long, HashSet<long>>();
        public long lastEventTime;
        public int treeLevel = 1;
        public int treeExp;
        public int treeState = DollHouses.TreeIdle;
        public long farmEnd;
        /// <summary>The day (days since 1970) the daily counts below are for.</summary>
        public long day;
        public int helpsUsed;
        public int watered;
        public int wateredBy;
        public readonly HashSet<long> wateredTrees = new HashSet<long>();
        /// <summary>The player's own record (Constant.my_record) and the help friends gave it (friend_help_record), newest last.</summary>
        public readonly List<LogDollHouseEventInfo> myRecord = new List<LogDollHouseEventInfo>();
        public readonly List<LogDollHouseEventInfo> helpRecord = new List<LogDollHouseEventInfo>();
        public bool newMyRecord;
        public bool newHelpRecord;
        /// <summary>The suits (SuitConf) whose face the player has been given.</summary>
        public readonly HashSet<int> suits = new HashSet<int>();
    }

    public sealed partial class PlayerState
    {
        /// <summary>The doll house state (Store.Doll makes it on first use).</summary>
        public DollState doll;
    }

    public sealed partial class Store
    {
        private readonly object dollSync = new object();
        private readonly Dictionary<Type, object> dollTables = new Dictionary<Type, object>();
        private long nextDollEventId = 1001;

        /// <summary>Held while one player's doll house state changes another's (helping, watering).</summary>
        public object DollSync { get { return dollSync; } }

        /// <summary>The doll house area's rules in server.json ("dollhouse").</summary>
        public JsonData DollRules { get { return Server["dollhouse"]; } }

        public List<DollEventKind> DollEventKinds { get { return To<List<DollEventKind>>(DollRules["events"]); } }

        public List<TreeLevel> TreeLevels { get { return To<List<TreeLevel>>(DollRules["tree"]["levels"]); } }

        /// <summary>
        /// The player's doll house state, made on first use from what accounts.json gives the
        /// player ("state"/"dollhouse": its tree and its events), else a tree at level 1 and a
        /// house holding as many events as a house holds. A house that the account's state adds
        /// to the new player's house of the same address and id is one house with both's items.
        /// Its daily counts start anew each day, and its house gets a new event every so many hours.
        /// </summary>
        public DollState Doll(PlayerState state)
        {
            lock (dollSync)
            {
                if (state.doll == null)
                {
                    var doll = new DollState { lastEventTime = Now, day = DollHouses.Today };
                    JsonData seed = AccountDollSeed(state.account.name);
                    List<DollEventKind> kinds = DollEventKinds;
                    if (seed != null && seed.Keys.Contains("tree"))
                    {
                        JsonData tree = seed["tree"];
                        if (tree.Keys.Contains("level")) doll.treeLevel = (int)tree["level"];
                        if (tree.Keys.Contains("exp")) doll.treeExp = (int)tree["exp"];
                        if (tree.Keys.Contains("state")) doll.treeState = (int)tree["state"];
                        if (doll.treeState == DollHouses.TreeFarming) doll.farmEnd = Now + (int)DollRules["tree"]["farmMinutes"] * 60000L;
                    }
                    if (seed != null && seed.Keys.Contains("events"))
                    {
                        foreach (JsonData id in seed["events"]) doll.events.Add(NewDollEvent(state, kinds.First(k => k.id == (int)id)));
                    }
                    else
                    {
                        for (int i = 0; i < (int)DollRules["eventCount"]; i++) doll.events.Add(NewDollEvent(state, kinds[i % kinds.Count]));
                    }
                    MergeHouses(state.extra.dollHouseList);
                    state.doll = doll;
                }
                DollState d = state.doll;
                if (d.day != DollHouses.Today)
                {
                    d.day = DollHouses.Today;
                    d.helpsUsed = d.watered = d.wateredBy = 0;
                    d.wateredTrees.Clear();
                }
                long every = (int)DollRules["eventHours"] * 3600000L;
                List<DollEventKind> all = DollEventKinds;
                while (Now - d.lastEventTime >= every)
                {
                    d.lastEventTime += every;
                    if (d.events.Count < (int)DollRules["eventCount"]) d.events.Add(NewDollEvent(state, all[(int)(d.lastEventTime / every % all.Count)]));
                }
                if (d.treeState == DollHouses.TreeFarming && Now >= d.farmEnd) d.treeState = DollHouses.TreeRipe;
                return d;
            }
        }

        private DollHouseEventInfo NewDollEvent(PlayerState owner, DollEventKind kind)
        {
            return new DollHouseEventInfo { playerId = owner.player.playerId, eventId = nextDollEventId++, iconid = kind.iconId, eventType = kind.type, eventHouseId = 1 };
        }

        private JsonData AccountDollSeed(string accountName)
        {
            foreach (JsonData a in Read("accounts.json"))
            {
                if ((string)a["name"] == accountName && a.Keys.Contains("state") && a["state"].Keys.Contains("dollhouse")) return a["state"]["dollhouse"];
            }
            return null;
        }

        private static void MergeHouses(List<DollHouse> houses)
        {
            for (int i = houses.Count - 1; i > 0; i--)
            {
                DollHouse first = houses.First(h => h.addressId == houses[i].addressId && h.houseId == houses[i].houseId);
                if (first == houses[i]) continue;
                first.items.AddRange(houses[i].items);
                houses.RemoveAt(i);
            }
        }

        /// <summary>The event with this id in any player's house, and its owner.</summary>
        public DollHouseEventInfo FindDollEvent(long eventId, out PlayerState owner)
        {
            foreach (PlayerState p in AllPlayers())
            {
                DollHouseEventInfo e = Doll(p).events.FirstOrDefault(x => x.eventId == eventId);
                if (e != null)
                {
                    owner = p;
                    return e;
                }
            }
            owner = null;
            return null;
        }
    }

    public static class DollHouses
    {
        /// <summary>The area's own error codes; their texts are ExceptionEntity rows (ExceptionEntity.dollhouse.json).</summary>
        public const int NoSuchFurniture = 47001;
        public const int TopLevel = 47002;
        public const int NoNextHouse = 47003;
        public const int WrongCard = 47004;
        public const int NoSuchEvent = 47005;
        public const int NoHelpsLeft = 47006;
        public const int OwnRepair = 47007;
        public const int TreeBusy = 47008;
        public const int TreeNotRipe = 47009;
        public const int AlreadyWatered = 47010;
        public const int NoWateringLeft = 47011;
        public const int NotFriend = 47012;
        public const int AlreadyInvited = 47013;
        public const int SetIncomplete = 47014;
        public const int SetNotNext = 47015;
        public const int NotEnoughFurniture = 47016;
        public const int NoSuchPlayer = 47017;
        public const int NotEnoughGold = 10007;
        public const int NotEnoughDiamond = 10009;
        public const int NotEnoughItems = 20003;

        /// <summary>The money tree's states as the client reads them: it can be farmed, it is farming, its gold can be taken.</summary>
        public const int TreeIdle = 1;
        public const int TreeFarming = 2;
        public const int TreeRipe = 3;

        /// <summary>Furniture levels, as the client caps them (UpgradeFurnitureView).</summary>
        public const int MaxFurnitureLevel = 20;

        public static long Today { get { return Store.Now / 86400000L; } }

        /// <summary>The rooms a house of this address has (MainDollHouseView.GetRoomCnt).</summary>
        public static int Rooms(int addressId)
        {
            return addressId == 1 ? 1 : addressId == 2 ? 3 : 4;
        }

        public static int FuncMall(Store store, string key)
        {
            FuncMall row = store.Table<FuncMall>().FirstOrDefault(f => f.name == key);
            return row == null ? 0 : row.price;
        }

        public static PlayerState Other(Store store, long playerId)
        {
            PlayerState p = store.AllPlayers().FirstOrDefault(s => s.player.playerId == playerId);
            if (p == null) throw new ServerError(NoSuchPlayer);
            return p;
        }

        /// <summary>The friends of the player (accepted relations).</summary>
        public static List<long> Friends(Store store, PlayerState state)
        {
            return store.LinksOf(state.player.playerId, Common.Relation.Accepted).Select(l => l.other).ToList();
        }

        /// <summary>How many times the player may help friends a day: the rules' count and its VIP level's (VipConst.dollhouseEventCount).</summary>
        public static int HelpCount(Store store, PlayerState state)
        {
            VipConst vip = store.Table<VipConst>().FirstOrDefault(v => v.vipLevel == state.player.vipLevel);
            return (int)store.DollRules["helpCount"] + (vip == null ? 0 : vip.dollhouseEventCount);
        }

        /// <summary>The player's houses of this address, new: one a room, each with the room's default wallpaper and floor (HouseConfig).</summary>
        public static List<DollHouse> NewHouses(Store store, PlayerState state, int addressId)
        {
            var houses = new List<DollHouse>();
            for (int houseId = 1; houseId <= Rooms(addressId); houseId++)
            {
                var house = new DollHouse { playerId = state.player.playerId, addressId = addressId, houseId = houseId, active = true, items = new List<DollHouseItem>() };
                HouseConfig conf = store.Table<HouseConfig>().FirstOrDefault(c => c.addressId == addressId && c.houseId == houseId);
                if (conf != null)
                {
                    house.items.Add(Plain(conf.defaultWallpaper, addressId));
                    house.items.Add(Plain(conf.defaultFloor, addressId));
                }
                houses.Add(house);
            }
            return houses;
        }

        /// <summary>A wallpaper or floor entry of a room, as the client saves one (DollHouseFloor.CreateWallOrFloorItemData).</summary>
        private static DollHouseItem Plain(int itemId, int addressId)
        {
            return new DollHouseItem { itemId = itemId, z = addressId, slotInfo = new List<int>(), slotPose = new List<int>() };
        }

        /// <summary>Gives awards: items to the pack, gold, diamonds, friendship medals; the packs that changed are added to changed.</summary>
        public static void Give(Store store, PlayerState state, IEnumerable<Award> awards, List<Pack> changed)
        {
            Roles.Give(store, state, awards, changed, null);
        }

        /// <summary>Tells the player's client, when in the game, its new values and the packs that changed.</summary>
        public static void Tell(Session anySession, PlayerState state, List<Pack> packs)
        {
            Session online = anySession.Player == state ? anySession : anySession.Server.SessionOf(state);
            if (online == null) return;
            state.player.serverTime = Store.Now;
            online.Push("PushPlayerInfo", state.player);
            if (packs != null && packs.Count > 0) online.Push("PushPackUpdate", packs);
        }

        /// <summary>
        /// Changes the player's face; the face level is one more than the FaceConst rows whose face
        /// the player has reached, up to the last level.
        /// </summary>
        public static void AddFace(Store store, PlayerState state, int face)
        {
            Player player = state.player;
            player.face += face;
            List<FaceConst> levels = store.Table<FaceConst>();
            if (levels.Count == 0) return;
            player.faceLevel = Math.Min(1 + levels.Count(f => f.face <= player.face), levels.Max(f => f.lv));
        }

        public static void Log(DollState doll, bool own, int type, PlayerState helper, PlayerState helped, List<Award> helpAward, List<Award> helpedAward, string info)
        {
            var entry = new LogDollHouseEventInfo
            {
                helpPlayerId = helper.player.playerId, helpPlayerName = helper.player.name,
                helpedPlayerId = helped.player.playerId, helpedPlayerName = helped.player.name,
                helpAward = helpAward, helpedAward = helpedAward, eventType = type, logTime = Store.Now, info = info
            };
            if (own)
            {
                doll.myRecord.Add(entry);
                doll.newMyRecord = true;
            }
            else
            {
                doll.helpRecord.Add(entry);
                doll.newHelpRecord = true;
            }
        }
    }
}
