// The game server's PlayerInviteHandler routes (the activity centre's invitation tab): each
// player's invitation code, binding the code of the player who invited one (once, not one's own),
// the players one has invited, the ranking of inviters, and the rewards for invited players who
// reach level 40 (AwardConfig rows of type 18; the binding's own reward is the type 19 row).
// Who invited whom at the start is server.json's "activity"."invites" ([invited, inviter] accounts).
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class PlayerState
    {
        /// <summary>The player who invited this one (0 for none), and the invitation rewards claimed.</summary>
        public long inviter;
        public HashSet<int> inviteAwardsTaken = new HashSet<int>();
    }

    public sealed partial class Store
    {
        private bool invitesRead;

        /// <summary>Links the players of the data's invitations, once.</summary>
        public void ReadInvites()
        {
            lock (sync)
            {
                if (invitesRead) return;
                invitesRead = true;
            }
            foreach (JsonData link in Activity["invites"])
            {
                PlayerState invited = FindPlayer(FindAccount((string)link[0]).id), inviter = FindPlayer(FindAccount((string)link[1]).id);
                invited.inviter = inviter.player.playerId;
            }
        }
    }

    public sealed partial class PlayerInviteHandler : Handler
    {
        public const int NoSuchCode = 45004;
        public const int AlreadyBound = 45005;
        public const int OwnCode = 45006;

        private static string Code(PlayerState p)
        {
            return "YQ" + p.player.playerId;
        }

        private List<PlayerState> Invited(PlayerState state)
        {
            Store.ReadInvites();
            return Store.AllPlayers().Where(p => p.inviter == state.player.playerId).ToList();
        }

        private static PlayerInviteInfo Info(PlayerState p, string progress, int sum)
        {
            return new PlayerInviteInfo
            {
                playerId = p.player.playerId, inviteCode = Code(p), invitePlayerId = p.inviter, invitePlayerCode = "",
                name = p.player.name, level = p.player.level, progress = progress, inviteSum = sum
            };
        }

        public PlayerInviteInfo getInviteCode(Session session)
        {
            PlayerState state = Player(session);
            return Info(state, "", Invited(state).Count);
        }

        /// <summary>The inviter the player bound: its id, name and code (id 0 when none).</summary>
        public PlayerInviteInfo getBind(Session session)
        {
            PlayerState state = Player(session);
            Store.ReadInvites();
            PlayerState inviter = state.inviter == 0 ? null : Store.FindPlayerById(state.inviter);
            var info = new PlayerInviteInfo { playerId = state.player.playerId, inviteCode = Code(state), invitePlayerCode = "", name = "", progress = "" };
            if (inviter != null)
            {
                info.invitePlayerId = inviter.player.playerId;
                info.invitePlayerCode = Code(inviter);
                info.name = inviter.player.name;
                info.level = inviter.player.level;
            }
            return info;
        }

        /// <summary>Binds the inviter's code and gives the binding reward (type 19).</summary>
        public bool bind(Session session, string inviteCode)
        {
            PlayerState state = Player(session);
            Store.ReadInvites();
            PlayerState inviter = Store.AllPlayers().FirstOrDefault(p => Code(p) == inviteCode);
            if (inviter == null) throw new ServerError(NoSuchCode);
            if (inviter == state) throw new ServerError(OwnCode);
            lock (state)
            {
                if (state.inviter != 0) throw new ServerError(AlreadyBound);
                state.inviter = inviter.player.playerId;
                AwardConfig c = Store.AwardConfigs().FirstOrDefault(a => a.type == AwardConfig.TYPE_绑定邀请人奖励);
                if (c != null) Activities.Give(Store, session, state, GoodsAttribute.stringToAwardList(c.lootInfo));
                return true;
            }
        }

        public List<PlayerInviteInfo> getInvitedFriend(Session session)
        {
            PlayerState state = Player(session);
            return Invited(state).Select(p => Info(p, "", 0)).ToList();
        }

        /// <summary>The players who invited the most, most first.</summary>
        public List<PlayerInviteInfo> getRankList(Session session, int top)
        {
            Player(session);
            return Store.AllPlayers().Select(p => Info(p, "", Invited(p).Count)).Where(i => i.inviteSum > 0)
                .OrderByDescending(i => i.inviteSum).Take(top).ToList();
        }

        /// <summary>A pack for each step of invited players at level 40: 2 taken, 1 reached, 0 not yet; extra is the count reached.</summary>
        public List<AwardPack> getAwardList(Session session)
        {
            PlayerState state = Player(session);
            lock (state) return Packs(state);
        }

        private List<AwardPack> Packs(PlayerState state)
        {
            int reached = Invited(state).Count(p => p.player.level >= AwardConfig.VAL_邀请奖励等级需求);
            return Store.AwardConfigs().Where(c => c.type == AwardConfig.TYPE_邀请奖励).Select(c => new AwardPack
            {
                id = c.subType, name = c.name ?? "", awards = GoodsAttribute.stringToAwardList(c.lootInfo), extra = reached.ToString(),
                status = state.inviteAwardsTaken.Contains(c.subType) ? Award.ALEADY_GET : reached >= c.subType ? Award.CAN_GET : Award.CANNOT_GET
            }).ToList();
        }

        public List<Award> receiveAward(Session session, int type)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                AwardPack pack = Packs(state).FirstOrDefault(p => p.id == type);
                if (pack == null) throw new ServerError(Activities.NoSuchAward);
                if (pack.status == Award.ALEADY_GET) throw new ServerError(Activities.AlreadyTaken);
                if (pack.status == Award.CANNOT_GET) throw new ServerError(Activities.NotReached);
                state.inviteAwardsTaken.Add(type);
                return Activities.Give(Store, session, state, pack.awards);
            }
        }
    }
}
