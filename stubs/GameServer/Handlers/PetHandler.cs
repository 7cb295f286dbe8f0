// The game server's PetHandler routes.
namespace GameServer
{
    public sealed partial class PetHandler : Handler
    {

        /// <summary>The pets on the gates (the radar), refreshed now.</summary>
        public PetPlace show(Session session)
        {
            PetPlace place = Player(session).extra.petPlace;
            place.refreshTime = Store.Now;
            return place;
        }
    }
}
