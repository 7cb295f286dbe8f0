// What the servers keep and compute for the jobs of the social area: the relations between players
// (friends, requests and their answers, the energy friends give each other), each player's mail and
// the PvP records the mailbox shows, the arena's order for the rank lists, and what other players
// see of one (its info, its team, the helpers it offers before a gate battle). The relations, mails
// and records the servers start with, and the area's rules that no table holds, are server.json's
// "social" part (server.social.json); the players it names are accounts of accounts.social.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// One player's side of a relation with another (PlayerFriendInfo): its record id, the state
    /// (Common.Relation), and for friends the energy the other has given (receiveState: 0 none, 1
    /// waiting, 2 collected) and whether this one has given today (giveState: 10 can, 11 done).
    /// </summary>
    public sealed class FriendLink
    {
        public int id;
        public long owner, other;
        public int state;
        public int receiveState = PlayerFriendConst.EGS_NOT;
        public int giveState = PlayerFriendConst.ERS_CAN;
    }

    /// <summary>A fight against a friend's team: both teams and what has been fought.</summary>
    public sealed class FriendFight
    {
        public long id, friendId;
        public List<Fighter> left, right;
        public BattleField last;
        public Random random;
    }

    public sealed partial class PlayerState
    {
        /// <summary>The player's mail, newest last.</summary>
        public readonly List<Mail> mails = new List<Mail>();

        /// <summary>The PvP records of the player's mailbox (attacks and defences).</summary>
        public readonly List<PvpRecord> pvpRecords = new List<PvpRecord>();

        /// <summary>The fight against a friend's team being fought, if any.</summary>
        public FriendFight friendFight;
    }

    public sealed partial class Store
    {
        private readonly object socialSync = new object();
        private List<FriendLink> links;
        private List<long> arena;
        private int nextLinkId = 1;
        private long nextMailId = 1;
        private int nextRecordId = 1;

        /// <summary>The social area's rules in server.json ("social").</summary>
        public JsonData SocialRules { get { return Server["social"]; } }

        private List<FriendLink> Links
        {
            get
            {
                SocialReady();
                return links;
            }
        }

        /// <summary>
        /// Makes, on first use, the relations, mails and records the servers start with, from
        /// server.json's social part: its friends (with the energy one has given the other), its
        /// requests, its mails and PvP records, and its arena order; each player's helpers follow
        /// its friends.
        /// </summary>
        public void SocialReady()
        {
            lock (socialSync)
            {
                if (links != null) return;
                links = new List<FriendLink>();
                arena = new List<long>();
                JsonData rules = SocialRules;
                foreach (JsonData f in rules["friends"])
                {
                    FriendLink a = NewLink(Named((string)f["a"]), Named((string)f["b"]), (int)Common.Relation.Accepted);
                    FriendLink b = NewLink(a.other, a.owner, (int)Common.Relation.Accepted);
                    if (f.Keys.Contains("gaveToA") && (bool)f["gaveToA"])
                    {
                        b.giveState = PlayerFriendConst.ERS_ALREADY;
                        a.receiveState = PlayerFriendConst.EGS_UNCLAIMED;
                    }
                }
                foreach (JsonData r in rules["requests"])
                {
                    long from = Named((string)r["from"]), to = Named((string)r["to"]);
                    NewLink(from, to, (int)Common.Relation.Applying);
                    NewLink(to, from, (int)Common.Relation.Accepting);
                }
                foreach (JsonData m in rules["mails"])
                {
                    PlayerState to = FindPlayerById(Named((string)m["to"]));
                    to.mails.Add(NewMail((string)m["sender"], (string)m["title"], (string)m["content"], (string)m["awards"],
                        Now - (int)m["daysAgo"] * 86400000L));
                    to.extra.lastingInfo.redPointInfo.hasNewMail = RedPointInfo.POINT_SHOW;
                }
                foreach (JsonData r in rules["pvpRecords"])
                {
                    PlayerState attacker = FindPlayerById(Named((string)r["attacker"])), defender = FindPlayerById(Named((string)r["defender"]));
                    long time = Now - (int)r["hoursAgo"] * 3600000L;
                    int result = (int)r["result"];
                    List<Award> awards = GoodsAttribute.stringToAwardList((string)r["awards"]);
                    attacker.pvpRecords.Add(Record(attacker, defender, PvpRecord.TYPE_ATTACK, result, awards, time));
                    defender.pvpRecords.Add(Record(attacker, defender, PvpRecord.TYPE_DEFEND, 1 - result, awards, time));
                }
                foreach (JsonData name in rules["arena"]) arena.Add(Named((string)name));
                foreach (PlayerState p in AllPlayers()) Helpers(p);
            }
        }

        /// <summary>The player id of a player of accounts.json, by its account's name.</summary>
        private long Named(string account)
        {
            return FindPlayer(FindAccount(account).id).player.playerId;
        }

        private FriendLink NewLink(long owner, long other, int state)
        {
            var link = new FriendLink { id = nextLinkId++, owner = owner, other = other, state = state };
            links.Add(link);
            return link;
        }

        /// <summary>One side's record of a robbery, its result (PvpRecord.RESULT_WIN or RESULT_LOSE) that side's.</summary>
        private PvpRecord Record(PlayerState attacker, PlayerState defender, int type, int result, List<Award> awards, long time)
        {
            // Each side's record names the other player (RobDisplayMessage: the one robbed or the robber).
            PlayerState other = type == PvpRecord.TYPE_ATTACK ? defender : attacker;
            return new PvpRecord
            {
                id = nextRecordId++, attackId = attacker.player.playerId, defendId = defender.player.playerId, head = other.player.head,
                name = other.player.name, level = other.player.level, type = type, result = result,
                revenge = type == PvpRecord.TYPE_DEFEND && result == PvpRecord.RESULT_LOSE ? PvpRecord.CAN_REVENGE : PvpRecord.CANNOT_REVENGE,
                awardlist = awards, createTime = time, extra = string.Empty
            };
        }

        public Mail NewMail(string sender, string title, string content, string awards, long time)
        {
            lock (socialSync)
            {
                return new Mail
                {
                    id = nextMailId++, senderName = sender, title = title, content = content, awards = awards,
                    awardlist = GoodsAttribute.stringToAwardList(awards), mailType = MailType.MAIL, sendTime = time
                };
            }
        }

        /// <summary>The player's side of its relation with the other, or null.</summary>
        public FriendLink Link(long owner, long other)
        {
            lock (socialSync) return Links.FirstOrDefault(l => l.owner == owner && l.other == other);
        }

        public FriendLink LinkById(long owner, int id)
        {
            lock (socialSync) return Links.FirstOrDefault(l => l.owner == owner && l.id == id);
        }

        /// <summary>The player's sides of its relations in these states.</summary>
        public List<FriendLink> LinksOf(long owner, params Common.Relation[] states)
        {
            lock (socialSync) return Links.Where(l => l.owner == owner && states.Contains((Common.Relation)l.state)).ToList();
        }

        /// <summary>The relation of the owner with the other set to this state (a new one if none).</summary>
        public FriendLink SetLink(long owner, long other, Common.Relation state)
        {
            lock (socialSync)
            {
                FriendLink link = Link(owner, other) ?? NewLink(owner, other, (int)state);
                link.state = (int)state;
                link.receiveState = PlayerFriendConst.EGS_NOT;
                link.giveState = PlayerFriendConst.ERS_CAN;
                return link;
            }
        }

        public void RemoveLink(long owner, long other)
        {
            lock (socialSync) Links.RemoveAll(l => l.owner == owner && l.other == other);
        }

        /// <summary>The players in the arena's order: those placed in it, then the others by when they came.</summary>
        public List<PlayerState> ArenaOrder()
        {
            List<long> placed;
            lock (socialSync)
            {
                SocialReady();
                placed = arena.ToList();
            }
            List<PlayerState> all = AllPlayers().OrderBy(p => p.player.playerId).ToList();
            return all.OrderBy(p => placed.Contains(p.player.playerId) ? placed.IndexOf(p.player.playerId) : placed.Count).ToList();
        }

        /// <summary>
        /// The helpers a player is offered before a gate battle (PlayerExtra.helpList): its friends,
        /// then other players, up to the count server.json gives, each with its strongest role.
        /// </summary>
        public void Helpers(PlayerState state)
        {
            long me = state.player.playerId;
            List<long> friends = LinksOf(me, Common.Relation.Accepted).Select(l => l.other).ToList();
            List<PlayerState> others = AllPlayers().Where(p => p != state && p.extra.fighters.Count > 0).ToList();
            var list = new List<FriendHelpInfo>();
            foreach (PlayerState p in others.Where(p => friends.Contains(p.player.playerId)).Concat(others.Where(p => !friends.Contains(p.player.playerId))))
            {
                if (list.Count >= (int)SocialRules["helpers"]) break;
                FriendHelpInfo old = state.extra.helpList.FirstOrDefault(h => h.playerId == p.player.playerId);
                PlayerRole best = p.extra.fighters.OrderByDescending(Socials.Fighting).First();
                list.Add(new FriendHelpInfo
                {
                    playerId = p.player.playerId, name = p.player.name, vipLevel = p.player.vipLevel, level = p.player.level,
                    head = p.player.head, role = Socials.Tiny(best), isFriend = friends.Contains(p.player.playerId),
                    isHelp = old != null && old.isHelp
                });
            }
            state.extra.helpList = list;
        }
    }

    public static class Socials
    {
        /// <summary>The area's own error codes; their texts are ExceptionEntity rows (ExceptionEntity.social.json).</summary>
        public const int AlreadyFriends = 43001;
        public const int AlreadyApplied = 43002;
        public const int FriendsFull = 43003;
        public const int TheirFriendsFull = 43004;
        public const int EnergyDailyMax = 43005;
        public const int EnergyGiven = 43006;
        public const int NoEnergy = 43007;
        public const int CeilingMax = 43008;
        public const int GiftDailyMax = 43009;
        public const int NotFriend = 43010;
        public const int NoSuchMail = 43011;
        public const int NothingToReceive = 43012;
        public const int NoSuchPlayer = 43013;
        public const int NotAGift = 43014;
        public const int NoRequest = 43015;
        public const int NotEnoughDiamond = 10009;
        public const int NotEnoughItems = 20003;

        public static PlayerState Other(Store store, long playerId)
        {
            PlayerState p = store.FindPlayerById(playerId);
            if (p == null) throw new ServerError(NoSuchPlayer);
            return p;
        }

        public static int Fighting(PlayerRole role)
        {
            return (role.attr ?? role.basicAttr).fighting;
        }

        public static TinyPlayerRole Tiny(PlayerRole role)
        {
            return new TinyPlayerRole { roleId = role.roleId, level = role.level, rebirth = role.rebirth, fighting = Fighting(role), starType = role.starType };
        }

        /// <summary>The roles of the player's lineup, in its places.</summary>
        public static List<PlayerRole> Team(PlayerState p)
        {
            return p.extra.playerDefaultRole.rIds.Where(id => id > 0)
                .Select(id => p.extra.fighters.FirstOrDefault(r => r.roleId == id)).Where(r => r != null).ToList();
        }

        /// <summary>
        /// The fighting power of the player's lineup as the client counts it (PlayerRoleInfo.FindAllFighting):
        /// each role's base attributes with the bonuses of the lineup's relations, truncated, summed.
        /// </summary>
        public static int TeamFighting(Store store, PlayerState p)
        {
            return Team(p).Sum(r => Roles.FullAttr(store, p, r, r.basicAttr).fighting);
        }

        /// <summary>The other player as the friend lists show it, with the relation seen from the player.</summary>
        public static PlayerFriendInfo Info(PlayerState other, FriendLink link)
        {
            Player p = other.player;
            return new PlayerFriendInfo
            {
                id = link == null ? 0 : link.id, state = link == null ? (int)Common.Relation.CannotAccost : link.state,
                receiveState = link == null ? PlayerFriendConst.EGS_NOT : link.receiveState,
                giveState = link == null ? PlayerFriendConst.ERS_CAN : link.giveState,
                playerId = p.playerId, name = p.name, sex = p.sex, level = p.level, vipLevel = p.vipLevel, faceTotal = p.face,
                faceLevel = p.faceLevel, head = p.head, sosStatus = (int)FriendSOSStatus.DISABLED
            };
        }

        /// <summary>Gives a player a mail and tells it, when in the game, that one has come.</summary>
        public static void Send(Store store, Session anySession, PlayerState to, Mail mail)
        {
            lock (to.mails) to.mails.Add(mail);
            to.extra.lastingInfo.redPointInfo.hasNewMail = RedPointInfo.POINT_SHOW;
            Session online = anySession.Server.SessionOf(to);
            if (online != null) online.Push("PushNewMail", to.mails.Count(m => m.isRead == 0));
        }

        /// <summary>Tells the other player, when in the game, of its red points.</summary>
        public static void TellRedPoint(Session anySession, PlayerState to)
        {
            Session online = anySession.Server.SessionOf(to);
            if (online != null) online.Push("PushRedPoint", to.extra.lastingInfo.redPointInfo);
        }
    }
}
