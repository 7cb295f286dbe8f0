// The game server's PetHandler routes.
namespace GameServer
{
    public sealed class PetHandler
    {
        private readonly Store store;

        public PetHandler(Store store)
        {
            this.store = store;
        }

        /// <summary>The pets on the gates (the radar), refreshed now.</summary>
        public PetPlace show(Session session)
        {
            PetPlace place = PlayerHandler.Player(session).extra.petPlace;
            place.refreshTime = Store.Now;
            return place;
        }
    }
}
