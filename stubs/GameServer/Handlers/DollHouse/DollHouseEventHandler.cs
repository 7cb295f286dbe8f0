// The game server's DollHouseEventHandler routes: the rubbish and repairs in a house (the events)
// and cleaning them, inviting friends to help with a repair, the logs of help given and
// received, and the money tree (watering, farming, stopping a farm early with diamonds, its
// fertiliser).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class DollHouseEventHandler : Handler
    {
        /// <summary>
        /// The events in a player's house; the help the player may still give today; the
        /// player's red points: new entries in its two logs, friends asking it for help, and
        /// whether it may water this house's tree.
        /// </summary>
        public object[] getEvent(Session session, long playerId)
        {
            PlayerState me = Player(session);
            PlayerState owner = DollHouses.Other(Store, playerId);
            lock (me)
            {
                DollState mine = Store.Doll(me);
                DollState theirs = Store.Doll(owner);
                var times = new DollHouseInviteInfo { playerId = me.player.playerId, maxCount = DollHouses.HelpCount(Store, me) };
                times.nowCount = Math.Max(0, times.maxCount - mine.helpsUsed);
                var points = new DollHouseRedPointInfo
                {
                    log = mine.newMyRecord, log1 = mine.newHelpRecord,
                    friend = me.extra.lastingInfo.redPointInfo.hasSOSFriend == RedPointInfo.POINT_SHOW,
                    watering = CanWater(me, owner) == 0
                };
                return new object[] { theirs.events.ToList(), times, points };
            }
        }

        /// <summary>
        /// Cleans rubbish (type 1) or repairs (type 2) in a house. The owner cleans its own rubbish
        /// for the event's own award; a friend helping uses one of its helps of the day, gets the
        /// helper's award and gives the owner the helped award, and both logs tell it. An owner's
        /// repair takes a friend. Replies what the player got.
        /// </summary>
        public List<Award> handleEvent(Session session, long eventId)
        {
            PlayerState me = Player(session);
            PlayerState owner;
            DollHouseEventInfo e = Store.FindDollEvent(eventId, out owner);
            if (e == null) throw new ServerError(DollHouses.NoSuchEvent);
            lock (Store.DollSync)
            {
                DollState mine = Store.Doll(me), theirs = Store.Doll(owner);
                if (!theirs.events.Contains(e)) throw new ServerError(DollHouses.NoSuchEvent);
                DollEventKind kind = Store.DollEventKinds.First(k => k.type == e.eventType && k.iconId == e.iconid);
                var mineChanged = new List<Pack>();
                List<Award> got;
                if (owner == me)
                {
                    if (e.eventType == 2) throw new ServerError(DollHouses.OwnRepair);
                    got = GoodsAttribute.stringToAwardList(kind.selfAward);
                    DollHouses.Give(Store, me, got, mineChanged);
                }
                else
                {
                    if (mine.helpsUsed >= DollHouses.HelpCount(Store, me)) throw new ServerError(DollHouses.NoHelpsLeft);
                    mine.helpsUsed++;
                    got = GoodsAttribute.stringToAwardList(kind.helpAward);
                    List<Award> helped = GoodsAttribute.stringToAwardList(kind.helpedAward);
                    DollHouses.Give(Store, me, got, mineChanged);
                    var theirsChanged = new List<Pack>();
                    DollHouses.Give(Store, owner, helped, theirsChanged);
                    DollHouses.Log(mine, true, e.eventType, me, owner, got, helped, string.Empty);
                    DollHouses.Log(theirs, false, e.eventType, me, owner, got, helped, string.Empty);
                    DollHouses.Tell(session, owner, theirsChanged);
                }
                theirs.events.Remove(e);
                theirs.invited.Remove(e.eventId);
                DollHouses.Tell(session, me, mineChanged);
                return got;
            }
        }

        /// <summary>The player's friends, to invite to help with one of its repairs: inviteStatus 1 may be invited, 0 has been.</summary>
        public List<PlayerFriendInfo> inviteList(Session session, long eventId)
        {
            PlayerState me = Player(session);
            DollState mine = Store.Doll(me);
            HashSet<long> invited;
            mine.invited.TryGetValue(eventId, out invited);
            var list = new List<PlayerFriendInfo>();
            foreach (FriendLink link in Store.LinksOf(me.player.playerId, Common.Relation.Accepted))
            {
                PlayerState friend = Store.FindPlayerById(link.other);
                if (friend == null) continue;
                PlayerFriendInfo info = Socials.Info(friend, link);
                info.inviteStatus = invited != null && invited.Contains(link.other) ? 0 : 1;
                list.Add(info);
            }
            return list;
        }

        /// <summary>Invites a friend to help with one of the player's repairs; the friend is told a friend asks for help.</summary>
        public bool invite(Session session, long eventId, long playerId)
        {
            PlayerState me = Player(session);
            DollState mine = Store.Doll(me);
            DollHouseEventInfo e = mine.events.FirstOrDefault(x => x.eventId == eventId);
            if (e == null || e.eventType != 2) throw new ServerError(DollHouses.NoSuchEvent);
            if (!DollHouses.Friends(Store, me).Contains(playerId)) throw new ServerError(DollHouses.NotFriend);
            HashSet<long> invited;
            if (!mine.invited.TryGetValue(eventId, out invited)) mine.invited[eventId] = invited = new HashSet<long>();
            if (!invited.Add(playerId)) throw new ServerError(DollHouses.AlreadyInvited);
            PlayerState friend = DollHouses.Other(Store, playerId);
            friend.extra.lastingInfo.redPointInfo.hasSOSFriend = RedPointInfo.POINT_SHOW;
            Session online = session.Server.SessionOf(friend);
            if (online != null) online.Push("PushRedPoint", friend.extra.lastingInfo.redPointInfo);
            return true;
        }

        /// <summary>The player's own record (Constant.my_record) or the help friends gave it (friend_help_record), newest first.</summary>
        public List<LogDollHouseEventInfo> log(Session session, int type)
        {
            DollState mine = Store.Doll(Player(session));
            if (type == Constant.my_record)
            {
                mine.newMyRecord = false;
                return Enumerable.Reverse(mine.myRecord).ToList();
            }
            mine.newHelpRecord = false;
            return Enumerable.Reverse(mine.helpRecord).ToList();
        }

        // ---- the money tree ---------------------------------------------------------------

        private DollHouseTreeInfo Tree(PlayerState owner)
        {
            DollState d = Store.Doll(owner);
            List<TreeLevel> levels = Store.TreeLevels;
            TreeLevel level = levels.First(l => l.level == d.treeLevel);
            TreeLevel next = levels.FirstOrDefault(l => l.level == d.treeLevel + 1);
            var rules = Store.DollRules["tree"];
            return new DollHouseTreeInfo
            {
                ownerId = owner.player.playerId, level = level.level, maxLevel = levels.Max(l => l.level), exp = d.treeExp,
                levelExp = level.exp, gold = level.gold, nextLevelGold = next == null ? level.gold : next.gold, state = d.treeState,
                farmLastTime = d.treeState == DollHouses.TreeFarming ? (int)Math.Max(0, (d.farmEnd - Store.Now) / 1000) : 0,
                helpCount = d.watered, maxHelpCount = (int)rules["maxWater"], helpedCount = d.wateredBy, maxHelpedCount = (int)rules["maxWatered"],
                muckNum = Roles.Count(owner, (int)rules["muckItem"]), muckExp = (int)rules["muckExp"], modelId = level.modelId
            };
        }

        /// <summary>Adds experience to a tree, which grows a level each time it has its level's; true when it grew.</summary>
        private bool Grow(DollState d, int exp)
        {
            List<TreeLevel> levels = Store.TreeLevels;
            int before = d.treeLevel;
            int max = levels.Max(l => l.level);
            d.treeExp += exp;
            while (d.treeLevel < max && d.treeExp >= levels.First(l => l.level == d.treeLevel).exp)
            {
                d.treeExp -= levels.First(l => l.level == d.treeLevel).exp;
                d.treeLevel++;
            }
            if (d.treeLevel == max) d.treeExp = Math.Min(d.treeExp, levels.First(l => l.level == max).exp);
            return d.treeLevel > before;
        }

        /// <summary>A player's money tree, and what each level of it gives (the preview).</summary>
        public object[] getTree(Session session, long playerId)
        {
            PlayerState owner = DollHouses.Other(Store, playerId);
            List<TinyDollHouseTreeInfo> preview = Store.TreeLevels.Select(l => new TinyDollHouseTreeInfo { level = l.level, gold = l.gold, modelId = l.modelId }).ToList();
            return new object[] { Tree(owner), preview };
        }

        /// <summary>0 when the player may water the owner's tree, else why not.</summary>
        private int CanWater(PlayerState me, PlayerState owner)
        {
            if (me == owner) return DollHouses.NotFriend;
            DollState mine = Store.Doll(me), theirs = Store.Doll(owner);
            var rules = Store.DollRules["tree"];
            if (mine.wateredTrees.Contains(owner.player.playerId)) return DollHouses.AlreadyWatered;
            if (mine.watered >= (int)rules["maxWater"] || theirs.wateredBy >= (int)rules["maxWatered"]) return DollHouses.NoWateringLeft;
            return 0;
        }

        /// <summary>
        /// Waters a friend's tree: the tree gets experience, the player the watering award; both
        /// logs tell it, and the owner's own record tells when the tree grew a level. Replies the
        /// tree and the award.
        /// </summary>
        public object[] wartering(Session session, long playerId)
        {
            PlayerState me = Player(session);
            PlayerState owner = DollHouses.Other(Store, playerId);
            lock (Store.DollSync)
            {
                int why = CanWater(me, owner);
                if (why != 0) throw new ServerError(why);
                DollState mine = Store.Doll(me), theirs = Store.Doll(owner);
                var rules = Store.DollRules["tree"];
                mine.watered++;
                mine.wateredTrees.Add(owner.player.playerId);
                theirs.wateredBy++;
                bool grew = Grow(theirs, (int)rules["waterExp"]);
                Award award = GoodsAttribute.stringToAwardList((string)rules["waterAward"])[0];
                var changed = new List<Pack>();
                DollHouses.Give(Store, me, new[] { award }, changed);
                var got = new List<Award> { award };
                DollHouses.Log(mine, true, 3, me, owner, got, new List<Award>(), string.Empty);
                DollHouses.Log(theirs, false, grew ? 4 : 3, me, owner, got, new List<Award>(), string.Empty);
                if (grew) DollHouses.Log(theirs, true, 4, owner, owner, new List<Award>(), new List<Award>(), "level:" + theirs.treeLevel);
                DollHouses.Tell(session, me, changed);
                return new object[] { Tree(owner), award };
            }
        }

        /// <summary>Starts farming the player's tree: its gold is ready after the rules' farming time.</summary>
        public DollHouseTreeInfo startFarm(Session session)
        {
            PlayerState me = Player(session);
            lock (me)
            {
                DollState d = Store.Doll(me);
                if (d.treeState != DollHouses.TreeIdle) throw new ServerError(DollHouses.TreeBusy);
                d.treeState = DollHouses.TreeFarming;
                d.farmEnd = Store.Now + (int)Store.DollRules["tree"]["farmMinutes"] * 60000L;
                return Tree(me);
            }
        }

        /// <summary>What stopping the farm now costs: a diamond for each started stretch of the rules' minutes left.</summary>
        public int getStopFarmDiamondNum(Session session)
        {
            PlayerState me = Player(session);
            DollState d = Store.Doll(me);
            if (d.treeState != DollHouses.TreeFarming) throw new ServerError(DollHouses.TreeBusy);
            return StopCost(d);
        }

        private int StopCost(DollState d)
        {
            long per = (int)Store.DollRules["tree"]["stopMinutesPerDiamond"] * 60000L;
            return (int)Math.Max(1, (d.farmEnd - Store.Now + per - 1) / per);
        }

        /// <summary>Stops the farm early for diamonds (the cost now, which the client was told): the gold is ready.</summary>
        public DollHouseTreeInfo stopFarm(Session session, int diamond)
        {
            PlayerState me = Player(session);
            lock (me)
            {
                DollState d = Store.Doll(me);
                if (d.treeState != DollHouses.TreeFarming) throw new ServerError(DollHouses.TreeBusy);
                int cost = StopCost(d);
                if (me.player.diamond < cost) throw new ServerError(DollHouses.NotEnoughDiamond);
                me.player.diamond -= cost;
                d.treeState = DollHouses.TreeRipe;
                d.farmEnd = Store.Now;
                DollHouses.Tell(session, me, null);
                return Tree(me);
            }
        }

        /// <summary>Takes the tree's gold (its level's harvest); the tree can be farmed again. Replies the tree and the gold.</summary>
        public object[] endFarm(Session session)
        {
            PlayerState me = Player(session);
            lock (me)
            {
                DollState d = Store.Doll(me);
                if (d.treeState != DollHouses.TreeRipe) throw new ServerError(DollHouses.TreeNotRipe);
                var award = new Award { type = Award.TYPE_GOLD, num = Store.TreeLevels.First(l => l.level == d.treeLevel).gold };
                DollHouses.Give(Store, me, new[] { award }, new List<Pack>());
                d.treeState = DollHouses.TreeIdle;
                DollHouses.Tell(session, me, null);
                return new object[] { Tree(me), award };
            }
        }

        /// <summary>Feeds the tree fertiliser from the pack: each gives the rules' experience.</summary>
        public DollHouseTreeInfo useMuck(Session session, int num)
        {
            PlayerState me = Player(session);
            lock (me)
            {
                DollState d = Store.Doll(me);
                var rules = Store.DollRules["tree"];
                var changed = new List<Pack>();
                Roles.Take(me, (int)rules["muckItem"], num, changed);
                if (Grow(d, num * (int)rules["muckExp"])) DollHouses.Log(d, true, 4, me, me, new List<Award>(), new List<Award>(), "level:" + d.treeLevel);
                DollHouses.Tell(session, me, changed);
                return Tree(me);
            }
        }
    }
}
