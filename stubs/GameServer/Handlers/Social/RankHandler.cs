// The game server's RankHandler routes: the rank lists (each the first players of its order and the
// player's own place in it) and what the player sees of another player: its info (level, VIP, face,
// arena place, team and pets, privilege cards) and the relation between them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class RankHandler : Handler
    {
        /// <summary>The team's level, then its experience.</summary>
        public object[] levelRank(Session session)
        {
            return Ranks(session, Store.AllPlayers().OrderByDescending(p => p.player.level).ThenByDescending(p => p.player.exp),
                p => new LevelRank { level = p.player.level, exp = p.player.exp, leagueName = string.Empty });
        }

        /// <summary>The face value.</summary>
        public object[] faceRank(Session session)
        {
            return Ranks(session, Store.AllPlayers().OrderByDescending(p => p.player.face),
                p => new FaceRank { leagueName = string.Empty, face = p.player.face, faceLevel = p.player.faceLevel, sex = p.player.sex });
        }

        /// <summary>The arena's order, with each team's fighting power.</summary>
        public object[] arenaRank(Session session)
        {
            return Ranks(session, Store.ArenaOrder(),
                p => new ArenaRank { leagueName = string.Empty, fighting = Socials.TeamFighting(Store, p), level = p.player.level });
        }

        /// <summary>The campaign's stars: normal and elite, over all gates.</summary>
        public object[] playerCareerRank(Session session)
        {
            return Ranks(session, Store.AllPlayers().OrderByDescending(Stars),
                p => new PVERank { leagueName = string.Empty, star = Stars(p) });
        }

        /// <summary>Every player's roles by their fighting power; the player's own place is its strongest role's.</summary>
        public object[] playerRoleRank(Session session)
        {
            PlayerState me = Player(session);
            var roles = Store.AllPlayers().SelectMany(p => p.extra.fighters.Select(r => new { p, r }))
                .OrderByDescending(x => Socials.Fighting(x.r)).ThenByDescending(x => x.r.level).ToList();
            var list = new List<PlayerRoleRank>();
            PlayerRoleRank mine = null;
            for (int i = 0; i < roles.Count; i++)
            {
                RoleConfig conf = Store.Table<RoleConfig>().FirstOrDefault(c => c.id == roles[i].r.roleId);
                var rank = new PlayerRoleRank
                {
                    rank = i + 1, name = roles[i].p.player.name, head = roles[i].r.roleId, uid = roles[i].p.player.playerId,
                    roleName = conf == null ? string.Empty : conf.name, rebirth = roles[i].r.rebirth, level = roles[i].r.level
                };
                if (i < Count) list.Add(rank);
                if (mine == null && roles[i].p == me) mine = rank;
            }
            return new object[] { list, mine ?? new PlayerRoleRank { rank = BaseRank.RANK_OUT_OF_RANK, name = me.player.name, roleName = string.Empty, head = me.player.head } };
        }

        public OtherPlayer queryInfo(Session session, long playerId)
        {
            Player(session);
            return Fill(new OtherPlayer(), Socials.Other(Store, playerId));
        }

        /// <summary>The other player's info and its relation to the player (Common.Relation).</summary>
        public OtherPlayerAndFriend queryOtherPlayerAndFriend(Session session, long otherPlayerId)
        {
            PlayerState me = Player(session);
            var info = (OtherPlayerAndFriend)Fill(new OtherPlayerAndFriend(), Socials.Other(Store, otherPlayerId));
            FriendLink link = Store.Link(me.player.playerId, otherPlayerId);
            info.state = link == null ? (int)Common.Relation.CannotAccost : link.state;
            return info;
        }

        private int Count { get { return (int)Store.SocialRules["rankCount"]; } }

        private static int Stars(PlayerState p)
        {
            return p.extra.career.careerInfo.Sum(s => s.star + s.eliteStar);
        }

        /// <summary>The first players of the order and the player's own place, each with its rank and who it is.</summary>
        private object[] Ranks<T>(Session session, IEnumerable<PlayerState> order, Func<PlayerState, T> make) where T : BaseRank
        {
            PlayerState me = Player(session);
            List<PlayerState> all = order.ToList();
            Func<PlayerState, T> rank = p =>
            {
                T r = make(p);
                r.rank = all.IndexOf(p) + 1;
                r.name = p.player.name;
                r.head = p.player.head;
                r.uid = p.player.playerId;
                return r;
            };
            return new object[] { all.Take(Count).Select(rank).ToList(), rank(me) };
        }

        private OtherPlayer Fill(OtherPlayer info, PlayerState other)
        {
            Player p = other.player;
            Vip vip = other.extra.vip;
            info.playerId = p.playerId;
            info.name = p.name;
            info.sex = p.sex;
            info.vipLevel = p.vipLevel;
            info.fighting = Socials.TeamFighting(Store, other);
            info.level = p.level;
            info.leagueName = string.Empty;
            info.rank = Store.ArenaOrder().IndexOf(other) + 1;
            info.faceTotal = p.face;
            info.faceLevel = p.faceLevel;
            info.head = p.head;
            info.list = Socials.Team(other).Select(Socials.Tiny).ToList();
            info.petList = other.extra.playerDefaultRole.pIds.Select(id => other.extra.petList.FirstOrDefault(x => x.petId == id)).Where(x => x != null).ToList();
            // The privilege cards, in the order Vip keeps them: month, extreme, green, blue, red.
            info.cardList = new List<bool> { vip.monthCard > Store.Now, vip.extremeCard > 0, vip.greenCard > 0, vip.blueCard > 0, vip.redCard > 0 };
            return info;
        }
    }
}
