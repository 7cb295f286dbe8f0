// The game server's CareerHandler routes: the player's progress in the campaign, the chapter star
// boxes, the reset of an elite gate's daily tries, and the gates that drop an item.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class CareerHandler : Handler
    {
        /// <summary>The stars a chapter's three boxes need (ChapterBoxView.STAR_1..3).</summary>
        public static readonly int[] BoxStars = { 9, 21, 30 };

        public object[] findChapterCareer(Session session)
        {
            PlayerState state = Player(session);
            lock (state) return new object[] { state.extra.career, state.extra.dailyInfo.careerTry };
        }

        /// <summary>
        /// Opens the next box of a chapter of a season in that mode (0 normal, 1 elite) once its
        /// gates hold the stars it needs, and gives what GateStarAward puts in it. The box record's
        /// award counts the boxes opened: the ones digit in normal mode, the tens in elite mode.
        /// </summary>
        public object[] receiveSectionBox(Session session, int chapterId, int sectionId, int mode)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                bool elite = mode == 1;
                int stars = Store.Table<GateDefine>().Where(g => g.chapterId == chapterId && g.sectionId == sectionId)
                    .Sum(g => Battles.Stars(state, g.gateId, elite));
                List<SectionBoxInfo> boxes = state.extra.career.boxInfo;
                SectionBoxInfo box = boxes.FirstOrDefault(b => (b.chapterId & 15) == chapterId && b.sectionId == sectionId);
                if (box == null)
                {
                    box = new SectionBoxInfo { chapterId = chapterId, sectionId = sectionId };
                    boxes.Add(box);
                }
                int opened = elite ? box.award / 10 : box.award % 10;
                if (opened >= BoxStars.Length) throw new ServerError(Battles.BoxTaken);
                if (stars < BoxStars[opened]) throw new ServerError(Battles.NotEnoughStars);
                GateStarAward row = Store.Table<GateStarAward>().First(a => a.sectionId == sectionId);
                List<Award> awards = elite ? new[] { row.eliteAwards1, row.eliteAwards2, row.eliteAwards3 }[opened]
                    : new[] { row.awards1, row.awards2, row.awards3 }[opened];
                box.award += elite ? 10 : 1;
                var packs = new List<Pack>();
                Roles.Give(Store, state, awards, packs, new List<PlayerRole>());
                Roles.Tell(session, state, packs, null);
                return new object[] { boxes, awards };
            }
        }

        /// <summary>
        /// Gives an elite gate its daily tries again, for the diamonds of RESET_PVE-n (n the resets of
        /// the day so far, plus one), as many times a day as the player's VIP level allows
        /// (VipConst.resetElitePve).
        /// </summary>
        public List<GateTry> resetGate(Session session, int gateId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                GateTry tries = Battles.Tries(state, gateId);
                VipConst vip = Store.Table<VipConst>().FirstOrDefault(v => v.vipLevel == state.player.vipLevel);
                if (vip == null || tries.eliteResetCount >= vip.resetElitePve) throw new ServerError(Battles.NoResetsLeft);
                FuncMall price = Roles.Price(Store, "RESET_PVE-" + (tries.eliteResetCount + 1));
                Roles.PayDiamond(state, price == null ? 0 : price.price);
                tries.tryTime = 0;
                tries.eliteResetCount++;
                Roles.Tell(session, state, null, null);
                return state.extra.dailyInfo.careerTry;
            }
        }

        /// <summary>The gates, normal and elite, that may drop the item, with the player's stars, their energy and whether they are open.</summary>
        public List<GateSimple> queryGateLoot(Session session, int goodsId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                var gates = new List<GateSimple>();
                foreach (GateDefine gate in Store.Table<GateDefine>())
                {
                    for (int mode = 0; mode <= 1; mode++)
                    {
                        GateLoot loot = mode == 1 ? gate.elite : gate.normal;
                        if (!loot.itemList.Any(i => i.itemId == goodsId)) continue;
                        gates.Add(new GateSimple
                        {
                            gateId = gate.gateId, name = gate.name, star = Battles.Stars(state, gate.gateId, mode == 1),
                            power = Battles.EnergyCost(state, mode == 1), mode = mode, isOpen = Battles.IsOpen(state, gate, mode == 1)
                        });
                    }
                }
                return gates;
            }
        }
    }
}
