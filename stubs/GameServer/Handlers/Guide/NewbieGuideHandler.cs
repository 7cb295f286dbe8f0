// The newbie guide's routes (G:NewbieGuideHandler.*): the saved guide step of the player
// (PlayerExtra.playerGuide), which the client reads back at login to resume the guide.
using LitJson;

namespace GameServer
{
    public sealed partial class PlayerState
    {
        /// <summary>Set when the client reports the end of the guide's first phase.</summary>
        public bool guidePhaseOneEnded;
        /// <summary>Set when the client reports the end of the first scripted battle.</summary>
        public bool guideBattleOneEnded;
    }

    public sealed partial class NewbieGuideHandler : Handler
    {
        /// <summary>
        /// Saves the step the guide has reached (ReqGuide.UpdateStep): a function's own guide (the
        /// big steps PlayerGuide.BIG_* name) in its own field, the main guide in bigStep and smallStep.
        /// </summary>
        public bool updateStep(Session session, int bigStep, int smallStep)
        {
            PlayerGuide g = Player(session).extra.playerGuide;
            switch (bigStep)
            {
                case PlayerGuide.BIG_RADAR: g.radar = smallStep; break;
                case PlayerGuide.BIG_COMBINE: g.combine = smallStep; break;
                case PlayerGuide.BIG_ARENA: g.arena = smallStep; break;
                case PlayerGuide.BIG_DOLLHOUSE: g.dollhouse = smallStep; break;
                case PlayerGuide.BIG_HOUSEITEM: g.houseItem = smallStep; break;
                case PlayerGuide.BIG_EXPFB: g.expFb = smallStep; break;
                case PlayerGuide.BIG_GOLDFB: g.goldFb = smallStep; break;
                case PlayerGuide.BIG_STARFB: g.starFb = smallStep; break;
                case PlayerGuide.BIG_RELATION: g.relation = smallStep; break;
                default:
                    g.bigStep = bigStep;
                    g.smallStep = smallStep;
                    break;
            }
            return true;
        }

        /// <summary>The arena in the arena's guide (step 26,1): the arena's own screen.</summary>
        public object[] arenaView(Session session)
        {
            return new BattleArenaHandler { Store = Store }.indexView(session);
        }

        /// <summary>The guided arena fight (step 26,2): a fight against the first opponent the arena lists.</summary>
        public BattlePosInfo arenaFight(Session session)
        {
            var arena = new BattleArenaHandler { Store = Store };
            return arena.startFight(session, arena.search(session)[0].playerId);
        }

        /// <summary>The guide's first phase is over (sent at step 9,0).</summary>
        public bool phaseOneEnd(Session session)
        {
            PlayerState p = Player(session);
            bool first = !p.guidePhaseOneEnded;
            p.guidePhaseOneEnded = true;
            return first;
        }

        /// <summary>The first scripted battle is over (NewbieStep0.Step_0_10_0).</summary>
        public bool newbieBattleOneEnd(Session session)
        {
            PlayerState p = Player(session);
            bool first = !p.guideBattleOneEnded;
            p.guideBattleOneEnded = true;
            return first;
        }

        /// <summary>
        /// The guide's first draw in the magic shop (step 1,3): the free normal single draw, whose
        /// prize is the new partner that server.json's "guide" sets.
        /// </summary>
        public System.Collections.Generic.List<Award> magicShopBuy1(Session session)
        {
            return new MagicShopHandler { Store = Store }.Draw(session, MagicShop.NORMAL_ONE, MagicShop.FREE_BUY, Prize("magicShopBuy1"));
        }

        private System.Collections.Generic.List<Award> Prize(string draw)
        {
            return Store.To<System.Collections.Generic.List<Award>>(Store.Server["guide"][draw]);
        }

        /// <summary>The guided combine in CompoundView: the pack's own combine of the item.</summary>
        public bool combineTiePi(Session session, int id, int num)
        {
            return new PackHandler { Store = Store }.combine(session, id, num);
        }

        /// <summary>The fragment the guide's combine lacks and robs (CompoundView.GuiderRobCallBack's goods).</summary>
        public const int RobGoods = 3201;

        /// <summary>The guide's robbery (step 28,4): the rob search for its fragment among the players holding it.</summary>
        public object[] robView(Session session)
        {
            return new PvpSearchHandler { Store = Store }.search(session, RobGoods);
        }

        /// <summary>The guided robbery (step 28,5): a robbery of the first player the guide's search found.</summary>
        public object[] robFight(Session session)
        {
            return new BattleRobHandler { Store = Store }.startFight(session, Player(session).robSearch.found[0]);
        }

        /// <summary>
        /// The guided lineup (step 2,6): the client sends nothing, as its guide let only the two new
        /// partners on stage, each on its own place (PreFightGuider: role 3 on place 1, role 2 on place 3);
        /// the player's lineup with them is saved as BattleHandler saves one.
        /// </summary>
        public bool saveBattleArray(Session session)
        {
            return SaveLineup(session, new[] { PreFightGuider.POS_KONGQUE, PreFightGuider.POS_WANGMO }, new[] { PreFightGuider.KONGQUE, PreFightGuider.LOLI });
        }

        /// <summary>The guided lineup of SiSi (step 21,0): the client sends nothing; role 4 on place 4 (PreFightGuider).</summary>
        public bool saveBattleChenSS(Session session)
        {
            return SaveLineup(session, new[] { PreFightGuider.POS_SISI }, new[] { PreFightGuider.SISI });
        }

        private bool SaveLineup(Session session, int[] places, int[] roles)
        {
            PlayerDefaultRole lineup = Player(session).extra.playerDefaultRole;
            var rIds = new System.Collections.Generic.List<int>(lineup.rIds);
            for (int i = 0; i < places.Length; i++) rIds[places[i]] = roles[i];
            return new BattleHandler { Store = Store }.saveBattleArray(session, rIds, lineup.gIds);
        }

        /// <summary>The guided pet lineup (PetPreFightView): saved as the pets' own lineup.</summary>
        public bool firstSavePetBattleArray(Session session, System.Collections.Generic.List<int> pids)
        {
            return new PetHandler { Store = Store }.saveBattleArray(session, pids);
        }

        /// <summary>
        /// The guided first pet battle (GateSlectView): the gate's own fight for the pet that the guide's
        /// radar shows (PetRadarView.OnClickSearch's point), put on the player's radar so that a win catches it.
        /// </summary>
        public BattlePosInfo firstPetBattle(Session session, int gateId, int mode, long friendId, int npcPetId)
        {
            System.Collections.Generic.List<PlaceInfo> places = Player(session).extra.petPlace.petInfoList;
            if (!places.Exists(p => p.gateId == gateId && p.petId == npcPetId)) places.Add(new PlaceInfo { gateId = gateId, petId = npcPetId });
            return new BattleCareerHandler { Store = Store }.startFight(session, gateId, mode, friendId, npcPetId);
        }

        /// <summary>The guided furniture upgrade (UpgradeFurnitureView): the house's own upgrade.</summary>
        public DollHouseItem upHouseItemLevel(Session session, int itemId, System.Collections.Generic.List<int> consumeList)
        {
            return new DollHouseHandler { Store = Store }.upLevel(session, itemId, consumeList);
        }

        /// <summary>
        /// The GM's house (the friend list's own first entry, FriendHouseInfo.GmId, and the guide's
        /// visit, step 10,21): the preset house of server.json's "guide"."gmHouse", with its roles' garments.
        /// </summary>
        public object[] queryGmHouse(Session session)
        {
            Player(session);
            JsonData gm = Store.Server["guide"]["gmHouse"];
            return new object[] { Store.To<System.Collections.Generic.List<DollHouse>>(gm["dollHouseList"]), Store.To<System.Collections.Generic.List<PlayerRoleGarment>>(gm["garments"]) };
        }

        /// <summary>The guide's second draw (step 2,0): the free premium single draw, with its set prize.</summary>
        public System.Collections.Generic.List<Award> magicShopBuy2(Session session)
        {
            return new MagicShopHandler { Store = Store }.Draw(session, MagicShop.PREMIUM_ONE, MagicShop.FREE_BUY, Prize("magicShopBuy2"));
        }
    }
}
