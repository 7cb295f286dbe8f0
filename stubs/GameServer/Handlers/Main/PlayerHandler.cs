// The game server's PlayerHandler routes of the own profile: changing the avatar, the nickname
// (the first change is free, later ones cost diamonds) and the sex.
using System.Linq;

namespace GameServer
{
    public sealed partial class PlayerHandler : Handler
    {
        /// <summary>Diamonds a rename costs after the first, free one (ModifyNickName.UpdateDiamond).</summary>
        public const int RenameCost = 100;

        /// <summary>Not enough diamonds (GeneratedException: 10009; the client offers the charge screen).</summary>
        public const int DiamondsShort = 10009;

        /// <summary>A head of a role the player does not have (ExceptionEntity.main.json).</summary>
        public const int NoSuchHead = 42002;

        /// <summary>The avatar is the head of one of the player's own roles.</summary>
        public int changeHead(Session session, int roleId)
        {
            PlayerState state = Player(session);
            if (!state.extra.fighters.Any(r => r.roleId == roleId)) throw new ServerError(NoSuchHead);
            state.player.head = roleId;
            session.Push("PushPlayerInfo", state.player);
            return roleId;
        }

        public bool changeName(Session session, string newName)
        {
            PlayerState state = Player(session);
            if (Store.NameTaken(newName)) throw new ServerError(StartHandler.NameTaken, newName);
            LastingInfo lasting = state.extra.lastingInfo;
            if (lasting.hasChangeName != 0)
            {
                if (state.player.diamond < RenameCost) throw new ServerError(DiamondsShort);
                state.player.diamond -= RenameCost;
            }
            lasting.hasChangeName++;
            state.player.name = newName;
            session.Push("PushLastingInfo", lasting);
            session.Push("PushPlayerInfo", state.player);
            return true;
        }

        /// <summary>1 male, 0 female.</summary>
        public bool changeSex(Session session, int newSex)
        {
            PlayerState state = Player(session);
            state.player.sex = newSex;
            session.Push("PushPlayerInfo", state.player);
            return true;
        }
    }
}
