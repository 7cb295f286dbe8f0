// The game server's PlayerFriendHandler routes: the friend lists (friends, recommended players,
// requests to the player), search, requests and their answers, removing a friend, the energy
// friends give each other (PlayerFriendConst: 5 a gift, 20 collected a day), gifts of items
// (FuncConfig rows of type 1: the item and how many a day), buying room for more friends, and a
// fight against a friend's team.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class PlayerFriendHandler : Handler
    {
        public List<PlayerFriendInfo> queryFriendList(Session session)
        {
            PlayerState state = Player(session);
            return Store.LinksOf(state.player.playerId, Common.Relation.Accepted)
                .Select(l => Socials.Info(Socials.Other(Store, l.other), l)).ToList();
        }

        /// <summary>Requests to the player, waiting or refused.</summary>
        public List<PlayerFriendInfo> queryAccostList(Session session)
        {
            PlayerState state = Player(session);
            state.extra.lastingInfo.redPointInfo.hasNewFriendAccost = RedPointInfo.POINT_HIDE;
            return Store.LinksOf(state.player.playerId, Common.Relation.Accepting, Common.Relation.Applied)
                .Select(l => Socials.Info(Socials.Other(Store, l.other), l)).ToList();
        }

        /// <summary>Players who are not the player's friends, the nearest in level first.</summary>
        public List<PlayerFriendInfo> queryRecommendList(Session session)
        {
            PlayerState state = Player(session);
            long me = state.player.playerId;
            return Store.AllPlayers()
                .Where(p => p != state && !Is(me, p.player.playerId, Common.Relation.Accepted))
                .OrderBy(p => Math.Abs(p.player.level - state.player.level)).ThenBy(p => p.player.playerId)
                .Take((int)Store.SocialRules["recommend"])
                .Select(p => Socials.Info(p, Store.Link(me, p.player.playerId))).ToList();
        }

        /// <summary>Other players whose name holds the text.</summary>
        public List<PlayerFriendInfo> search(Session session, string value)
        {
            PlayerState state = Player(session);
            long me = state.player.playerId;
            return Store.AllPlayers()
                .Where(p => p != state && p.player.name.Contains(value))
                .OrderBy(p => p.player.playerId)
                .Select(p => Socials.Info(p, Store.Link(me, p.player.playerId))).ToList();
        }

        /// <summary>
        /// A friend request: the other player finds it among its requests. A player who has asked
        /// the player already becomes its friend.
        /// </summary>
        public bool accost(Session session, long friendId)
        {
            PlayerState state = Player(session);
            PlayerState other = Socials.Other(Store, friendId);
            long me = state.player.playerId;
            if (other == state) throw new ServerError(Socials.NoSuchPlayer);
            FriendLink mine = Store.Link(me, friendId);
            if (mine != null && mine.state == (int)Common.Relation.Accepted) throw new ServerError(Socials.AlreadyFriends);
            if (mine != null && mine.state == (int)Common.Relation.Applying) throw new ServerError(Socials.AlreadyApplied);
            if (mine != null && mine.state == (int)Common.Relation.Accepting)
            {
                Befriend(session, state, other);
                return true;
            }
            Store.SetLink(me, friendId, Common.Relation.Applying);
            Store.SetLink(friendId, me, Common.Relation.Accepting);
            other.extra.lastingInfo.redPointInfo.hasNewFriendAccost = RedPointInfo.POINT_SHOW;
            Socials.TellRedPoint(session, other);
            return true;
        }

        /// <summary>Accepts a request to the player (id: its record), waiting or refused before.</summary>
        public bool agree(Session session, int id)
        {
            PlayerState state = Player(session);
            FriendLink link = Store.LinkById(state.player.playerId, id);
            if (link == null || (link.state != (int)Common.Relation.Accepting && link.state != (int)Common.Relation.Applied))
            {
                throw new ServerError(Socials.NoRequest);
            }
            Befriend(session, state, Socials.Other(Store, link.other));
            return true;
        }

        /// <summary>Refuses a request: it stays among the player's requests as refused, and the other may ask again.</summary>
        public bool reject(Session session, int id)
        {
            PlayerState state = Player(session);
            FriendLink link = Store.LinkById(state.player.playerId, id);
            if (link == null || link.state != (int)Common.Relation.Accepting) throw new ServerError(Socials.NoRequest);
            link.state = (int)Common.Relation.Applied;
            Store.RemoveLink(link.other, link.owner);
            return true;
        }

        public bool delete(Session session, long friendId)
        {
            PlayerState state = Player(session);
            long me = state.player.playerId;
            if (!Is(me, friendId, Common.Relation.Accepted)) throw new ServerError(Socials.NotFriend);
            Store.RemoveLink(me, friendId);
            Store.RemoveLink(friendId, me);
            Store.Helpers(state);
            Store.Helpers(Socials.Other(Store, friendId));
            session.Push("PushFriendHelp", state.extra.helpList);
            return true;
        }

        /// <summary>Gives a friend energy today (id: the player's record of the friend).</summary>
        public bool giveEnergy(Session session, int id)
        {
            PlayerState state = Player(session);
            FriendLink link = Store.LinkById(state.player.playerId, id);
            if (link == null || link.state != (int)Common.Relation.Accepted) throw new ServerError(Socials.NotFriend);
            Give(session, link);
            return true;
        }

        /// <summary>Gives energy to each of these friends not given to today: the ids given to.</summary>
        public List<long> sendEnergy(Session session, List<long> friendsId)
        {
            PlayerState state = Player(session);
            var given = new List<long>();
            foreach (long friendId in friendsId)
            {
                FriendLink link = Store.Link(state.player.playerId, friendId);
                if (link == null || link.state != (int)Common.Relation.Accepted || link.giveState != PlayerFriendConst.ERS_CAN) continue;
                Give(session, link);
                given.Add(friendId);
            }
            return given;
        }

        /// <summary>Collects the energy a friend has given (id: the player's record of the friend).</summary>
        public bool getEnergy(Session session, int id)
        {
            PlayerState state = Player(session);
            FriendLink link = Store.LinkById(state.player.playerId, id);
            if (link == null || link.receiveState != PlayerFriendConst.EGS_UNCLAIMED) throw new ServerError(Socials.NoEnergy);
            Collect(session, state, new List<FriendLink> { link });
            return true;
        }

        /// <summary>Collects the energy of every friend who has given some, up to the day's limit: the records collected.</summary>
        public List<int> getAllEnergy(Session session)
        {
            PlayerState state = Player(session);
            List<FriendLink> waiting = Store.LinksOf(state.player.playerId, Common.Relation.Accepted)
                .Where(l => l.receiveState == PlayerFriendConst.EGS_UNCLAIMED).ToList();
            int left = PlayerFriendConst.ENERY_GET_COUNT_MAX - state.extra.dailyInfo.friendEnergyCount;
            if (waiting.Count > 0 && left <= 0) throw new ServerError(Socials.EnergyDailyMax);
            waiting = waiting.Take(Math.Max(0, left)).ToList();
            Collect(session, state, waiting);
            return waiting.Select(l => l.id).ToList();
        }

        /// <summary>
        /// Gives a friend one of a giftable item (FuncConfig type 1), as many a day as the row
        /// allows: it comes to the friend by mail.
        /// </summary>
        public bool giveItem(Session session, long friendId, int itemId)
        {
            PlayerState state = Player(session);
            if (!Is(state.player.playerId, friendId, Common.Relation.Accepted)) throw new ServerError(Socials.NotFriend);
            FuncConfig gift = Store.Table<FuncConfig>().FirstOrDefault(f => f.xtype == FuncConfig.TYPE_PRESENT && f.xkey == itemId);
            if (gift == null) throw new ServerError(Socials.NotAGift);
            List<ItemGiven> today = state.extra.dailyInfo.dailyPresentGiven;
            ItemGiven given = today.FirstOrDefault(g => g.itemId == itemId);
            if (given != null && given.givenToday >= gift.xvalue) throw new ServerError(Socials.GiftDailyMax);
            Pack pack = state.extra.packList.FirstOrDefault(p => p.goodsId == itemId);
            if (pack == null || pack.goodsCount < 1) throw new ServerError(Socials.NotEnoughItems);
            pack.goodsCount--;
            if (given == null) today.Add(given = new ItemGiven { itemId = itemId });
            given.givenToday++;
            ItemBase item = Store.Table<ItemBase>().FirstOrDefault(i => i.id == itemId);
            PlayerState friend = Socials.Other(Store, friendId);
            var rules = Store.SocialRules["giftMail"];
            Socials.Send(Store, session, friend, Store.NewMail(state.player.name, (string)rules["title"],
                string.Format((string)rules["content"], state.player.name, item == null ? itemId.ToString() : item.name),
                Award.TYPE_ITEM + "," + itemId + ",1", Store.Now));
            session.Push("PushPackUpdate", new List<Pack> { pack });
            session.Push("PushDailyInfo", state.extra.dailyInfo);
            return true;
        }

        /// <summary>
        /// Room for one more friend, for diamonds: 10 for each of the first five bought, 20 for the
        /// next five and so on (BuyFriendCeiling), up to 50 bought.
        /// </summary>
        public bool addFriendCeiling(Session session)
        {
            PlayerState state = Player(session);
            int bought = state.player.friendCountMax - PlayerFriendConst.FRIEND_COUNT_MAX;
            if (bought >= PlayerFriendConst.CAN_BUY_FRIEND_COUNT) throw new ServerError(Socials.CeilingMax);
            int cost = PlayerFriendConst.BUY_COST_INCREMENT * ((bought + 1 + 4) / 5);
            if (state.player.diamond < cost) throw new ServerError(Socials.NotEnoughDiamond);
            state.player.diamond -= cost;
            state.player.friendCountMax++;
            state.player.serverTime = Store.Now;
            session.Push("PushPlayerInfo", state.player);
            return true;
        }

        /// <summary>A fight against a friend's lineup: both teams in their places.</summary>
        public BattlePosInfo startFight(Session session, long friendId)
        {
            PlayerState state = Player(session);
            if (!Is(state.player.playerId, friendId, Common.Relation.Accepted)) throw new ServerError(Socials.NotFriend);
            PlayerState friend = Socials.Other(Store, friendId);
            List<Fighter> right = Battles.Team(Store, friend);
            foreach (Fighter f in right)
            {
                f.isLeft = false;
            }
            var fight = new FriendFight { id = Store.NextBattleId(), friendId = friendId, left = Battles.Team(Store, state), right = right };
            fight.random = new Random((int)fight.id);
            state.friendFight = fight;
            return new BattlePosInfo
            {
                progressId = fight.id, left = new List<TeamPosInfo> { Battles.PosInfo(fight.left) },
                right = new List<TeamPosInfo> { Battles.PosInfo(fight.right) }
            };
        }

        /// <summary>
        /// The fight against the friend's team, fought out in one wave: nothing is won or lost but
        /// the result (LiveOfFriend asks with the friend's id, then the summoned pet or the wave).
        /// </summary>
        public BattleField nextFight(Session session, long friendId, int petId)
        {
            PlayerState state = Player(session);
            FriendFight fight = state.friendFight;
            if (fight == null || fight.friendId != friendId) throw new ServerError(Battles.NoBattle);
            if (fight.last != null) return fight.last;
            var field = new BattleField
            {
                left = Battles.BattleTeam(fight.left), right = Battles.BattleTeam(fight.right), wave = 1, progressId = fight.id, terminal = true
            };
            field.record = Battles.Fight(Store, fight.left, fight.right, fight.random);
            Player p = state.player;
            field.result = new BattleResult
            {
                leftWin = field.record.leftWin, roleDead = fight.left.Count(f => !f.Alive), roles = new List<LevelAndExp>(), list = new List<Award>(),
                player = new LevelAndExp { oldLevel = p.level, oldExp = p.exp, oldFullExp = p.levelMaxExp, newLevel = p.level, newExp = p.exp, newFullExp = p.levelMaxExp },
                mvpRoleId = fight.left.OrderByDescending(f => f.enmity).First().roleId, gateTry = new GateTry()
            };
            fight.last = field;
            return field;
        }

        private bool Is(long me, long other, Common.Relation state)
        {
            FriendLink link = Store.Link(me, other);
            return link != null && link.state == (int)state;
        }

        /// <summary>Makes two players friends, if each has room for one more.</summary>
        private void Befriend(Session session, PlayerState state, PlayerState other)
        {
            long me = state.player.playerId, them = other.player.playerId;
            if (Store.LinksOf(me, Common.Relation.Accepted).Count >= state.player.friendCountMax) throw new ServerError(Socials.FriendsFull);
            if (Store.LinksOf(them, Common.Relation.Accepted).Count >= other.player.friendCountMax) throw new ServerError(Socials.TheirFriendsFull);
            Store.SetLink(me, them, Common.Relation.Accepted);
            Store.SetLink(them, me, Common.Relation.Accepted);
            Store.Helpers(state);
            Store.Helpers(other);
            session.Push("PushFriendHelp", state.extra.helpList);
        }

        /// <summary>The player gives the friend of its record energy: the friend finds it to collect.</summary>
        private void Give(Session session, FriendLink link)
        {
            if (link.giveState != PlayerFriendConst.ERS_CAN) throw new ServerError(Socials.EnergyGiven);
            link.giveState = PlayerFriendConst.ERS_ALREADY;
            FriendLink theirs = Store.Link(link.other, link.owner);
            theirs.receiveState = PlayerFriendConst.EGS_UNCLAIMED;
            PlayerState friend = Socials.Other(Store, link.other);
            friend.extra.lastingInfo.redPointInfo.hasFriendEnergy = RedPointInfo.POINT_SHOW;
            Socials.TellRedPoint(session, friend);
        }

        /// <summary>Collects the energy of these records, each counted toward the day's limit.</summary>
        private void Collect(Session session, PlayerState state, List<FriendLink> waiting)
        {
            DailyInfo daily = state.extra.dailyInfo;
            if (daily.friendEnergyCount + waiting.Count > PlayerFriendConst.ENERY_GET_COUNT_MAX) throw new ServerError(Socials.EnergyDailyMax);
            foreach (FriendLink link in waiting)
            {
                link.receiveState = PlayerFriendConst.EGS_RECEIVE;
                daily.friendEnergyCount++;
                state.player.energy += PlayerFriendConst.ENERY_GIVE_VAL;
            }
            if (!Store.LinksOf(state.player.playerId, Common.Relation.Accepted).Any(l => l.receiveState == PlayerFriendConst.EGS_UNCLAIMED))
            {
                state.extra.lastingInfo.redPointInfo.hasFriendEnergy = RedPointInfo.POINT_HIDE;
            }
            state.player.serverTime = Store.Now;
            session.Push("PushPlayerInfo", state.player);
        }
    }
}
