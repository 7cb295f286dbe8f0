// The game server's StartHandler routes: entering the game with the account server's token,
// creating the player, reconnecting, notices and logging out.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class StartHandler : Handler
    {
        /// <summary>The game server's error codes for these routes, named in GeneratedException.</summary>
        public const int TokenExpired = 10002;
        public const int NameTaken = 10003;


        private Account Check(long accountId, string token)
        {
            Account account = Store.FindAccount(accountId);
            if (account == null || account.token == null || account.token != token) throw new ServerError(TokenExpired);
            return account;
        }

        private static object[] Enter(Session session, Account account, PlayerState state, int created)
        {
            session.Player = state;
            if (state == null) return new object[] { 0, 0L, null };
            state.player.serverTime = Store.Now;
            return new object[] { created, state.player.playerId, state.player };
        }

        /// <summary>Enters with the account's player; without one the player is null and the client creates it.</summary>
        public object[] fastEnterGame(Session session, string serverId, long accountId, string token, string username, string channel, string imei, string terminal, string terminalDetail)
        {
            Account account = Check(accountId, token);
            return Enter(session, account, Store.FindPlayer(account.id), 0);
        }

        public object[] createPlayer(Session session, string name, string username, int head, string channel, string imei, string terminal, string terminalDetail)
        {
            Account account = Store.FindAccount(username);
            if (account == null || Store.FindPlayer(account.id) != null) throw new ServerError(TokenExpired);
            if (Store.NameTaken(name)) throw new ServerError(NameTaken, name);
            return Enter(session, account, Store.CreatePlayer(account, name, head), 1);
        }

        /// <summary>Logs the connection in again after it was lost; a status of 100 or more sends the client back to login.</summary>
        public object[] reconnect(Session session, string serverId, string username, long accountId, string token, string terminal)
        {
            Account account = Store.FindAccount(accountId);
            if (account == null || account.token != token) return new object[] { 100, 0L, null };
            return Enter(session, account, Store.FindPlayer(accountId), 0);
        }

        public List<Notice> queryNotice(Session session, string serverId)
        {
            return session.Player == null ? new List<Notice>() : session.Player.notices.ToList();
        }

        public bool logout(Session session)
        {
            session.Player = null;
            return true;
        }
    }
}
