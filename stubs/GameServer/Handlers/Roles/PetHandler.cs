// The game server's PetHandler routes of the pet radar: a search, free as many times a day as the
// player's VIP level gives (VipConst.freeRefreshPet) or else for REFRESH_PET's diamonds, puts pets
// on gates that can drop them (GateDefine.canDropPet, PetConfig); and what pet is on a gate.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class PetHandler : Handler
    {
        /// <summary>Pets a search puts on the radar, at most.</summary>
        public const int RadarPets = 4;

        public PetPlace search(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                VipConst vip = Store.Table<VipConst>().FirstOrDefault(v => v.vipLevel == state.player.vipLevel);
                DailyInfo daily = state.extra.dailyInfo;
                if (vip == null || daily.searchPetCount >= vip.freeRefreshPet) throw new ServerError(Roles.NoFreeSearch);
                daily.searchPetCount++;
                session.Push("PushDailyInfo", daily);
                return NewPlace(state);
            }
        }

        public PetPlace diamondSearch(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                FuncMall price = Roles.Price(Store, "REFRESH_PET");
                Roles.PayDiamond(state, price == null ? 0 : price.price);
                Roles.Tell(session, state, null, null);
                return NewPlace(state);
            }
        }

        /// <summary>The pet on that gate of the radar, or null when none is.</summary>
        public PlaceInfo queryGateInfo(Session session, int gateId)
        {
            PlayerState state = Player(session);
            lock (state) return state.extra.petPlace.petInfoList.FirstOrDefault(p => p.gateId == gateId);
        }

        /// <summary>
        /// Up to RadarPets pets, each on a different gate that can drop it, at random places around
        /// the radar's centre, of random quality (0 to 4).
        /// </summary>
        private PetPlace NewPlace(PlayerState state)
        {
            List<PetConfig> pets = Store.Table<PetConfig>();
            var choices = new List<PlaceInfo>();
            foreach (GateDefine gate in Store.Table<GateDefine>())
            {
                foreach (int petId in gate.canDropPet ?? new List<int>())
                {
                    if (pets.Any(p => p.id == petId)) choices.Add(new PlaceInfo { gateId = gate.gateId, petId = petId });
                }
            }
            var place = new PetPlace { refreshTime = Store.Now, petInfoList = new List<PlaceInfo>() };
            while (place.petInfoList.Count < RadarPets && choices.Count > 0)
            {
                PlaceInfo p = choices[Roles.Random.Next(choices.Count)];
                choices.RemoveAll(c => c.gateId == p.gateId);
                double angle = Roles.Random.NextDouble() * 2 * System.Math.PI;
                int radius = 60 + Roles.Random.Next(120);
                p.x = (int)(radius * System.Math.Cos(angle));
                p.y = (int)(radius * System.Math.Sin(angle));
                p.quality = Roles.Random.Next(5);
                place.petInfoList.Add(p);
            }
            state.extra.petPlace = place;
            return place;
        }
    }
}
