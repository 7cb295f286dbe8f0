// The game server's PlayerHandler routes of the start: the player's data, red points, the
// heartbeat and energy recovery.
namespace GameServer
{
    public sealed partial class PlayerHandler : Handler
    {
        /// <summary>Energy recovers up to this much, one point each recovery period.</summary>
        public const int EnergyMax = 200;

        public PlayerExtra queryPlayerExtra(Session session)
        {
            return Player(session).extra;
        }

        public RedPointInfo queryRedPoint(Session session)
        {
            return Player(session).extra.lastingInfo.redPointInfo;
        }

        public bool heartBeat(Session session)
        {
            session.LastHeartbeat = System.DateTime.Now;
            return session.Player != null;
        }

        /// <summary>Adds a point of energy for each whole period since the last recovery, and tells the client.</summary>
        public bool enegryRecover(Session session)
        {
            Player player = Player(session).player;
            long now = Store.Now;
            long period = player.engeryRecover * 1000L;
            long periods = period <= 0 ? 0 : (now - player.lastEnergyRecoverTime) / period;
            if (periods > 0)
            {
                player.lastEnergyRecoverTime += periods * period;
                if (player.energy < EnergyMax) player.energy = (int)System.Math.Min(EnergyMax, player.energy + periods);
            }
            player.serverTime = now;
            session.Push("PushPlayerInfo", player);
            return true;
        }
    }
}
