// The base of the game server's route handlers. A route "G:MailHandler.queryList" is served by the
// public method queryList of the class MailHandler; a handler class is partial, so that the jobs
// of each area keep their routes in a file of their own (Handlers/<Area>/<Handler>.cs).
namespace GameServer
{
    public abstract class Handler
    {
        /// <summary>The servers' state, set when the game server makes the handler.</summary>
        public Store Store { get; internal set; }

        /// <summary>The player of the session, which has entered the game.</summary>
        protected static PlayerState Player(Session session)
        {
            if (session.Player == null) throw new ServerError(StartHandler.TokenExpired);
            return session.Player;
        }
    }
}
