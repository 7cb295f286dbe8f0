// The game server's PlayerStarHandler routes of star PvE (StarpveView, StarCardView): the day's
// cards (server.json's "activity"."starCards", shuffled once a day), face down (state 10) until
// flipped: a lucky card (type 0) gives its pieces (twice with the double stunt), a battle card
// (type 1) waits to be fought (20), a bomb (type 2) ends the day's cards; the clear stunt clears a
// battle card (50). Each stunt (1 double, 2 clear, 4 help, 8 reset) is used once a day; resetting
// deals the cards anew, from VIP 10. The help stunt lists the player's friends (the social area's
// links) with their teams. A flipped battle card is fought against its guard (the NpcRole rows of
// gate 11100 + (level - 1) / 20 * 10 + its stars, as StarCardView names it), with a friend's pets
// (help stunt) or for double rewards (double stunt); won, it is taken (40) for its rewards
// (server.json's "activity"."challengeLoots" of gate 10003, by the card's stars).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class PlayerState
    {
        public PlayerStar star;
        public DateTime starDay;
        /// <summary>The battle card's fight (its mode is the card's index), and whether its rewards are doubled.</summary>
        public BattleProgress starBattle;
        public bool starDouble;
    }

    public sealed partial class PlayerStarHandler : Handler
    {
        public const int NeedVip10 = 45010;
        public const int CardNotClosed = 45011;

        private List<StarCard> Deal()
        {
            List<StarCard> cards = Store.To<List<StarCard>>(Store.Activity["starCards"]);
            foreach (StarCard c in cards) c.state = 10;
            return cards.OrderBy(c => Activities.Random.Next()).ToList();
        }

        private PlayerStar Today(PlayerState state)
        {
            if (state.star == null || state.starDay != Activities.Today)
            {
                state.star = new PlayerStar { stuntState = 0, cardList = Deal() };
                state.starDay = Activities.Today;
            }
            return state.star;
        }

        public PlayerStar query(Session session)
        {
            PlayerState state = Player(session);
            lock (state) return Today(state);
        }

        /// <summary>Flips a face-down card (or clears a battle card with stunt 2), counting the day's flips.</summary>
        public object[] open(Session session, int cardIndex, int stunt)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerStar star = Today(state);
                if (cardIndex < 0 || cardIndex >= star.cardList.Count) throw new ServerError(Activities.NoSuchAward);
                StarCard card = star.cardList[cardIndex];
                if (stunt != 0 && (star.stuntState & stunt) != 0) throw new ServerError(Activities.AlreadyTaken);
                var awards = new List<Award>();
                if (stunt == 2 && card.type == 1 && card.state == 20)
                {
                    card.state = 50;
                }
                else
                {
                    if (card.state != 10) throw new ServerError(CardNotClosed);
                    state.extra.dailyInfo.turnCardCount++;
                    switch (card.type)
                    {
                        case 0:
                            card.state = 40;
                            awards.Add(new Award { type = Award.TYPE_ITEM, itemId = card.goodsId, num = card.starNum * (stunt == 1 ? 2 : 1) });
                            break;
                        case 1:
                            card.state = 20;
                            break;
                        default:
                            card.state = 20;
                            foreach (StarCard other in star.cardList.Where(c => c.state == 10)) other.state = 0;
                            break;
                    }
                }
                star.stuntState |= stunt;
                if (awards.Count > 0) Activities.Give(Store, session, state, awards);
                return new object[] { star, awards };
            }
        }

        /// <summary>The star PvE guide's first card (StarpveView.TouchCard(0), step 25,1): a lucky card, put first and flipped.</summary>
        public object[] newbieGuideOpenLucky(Session session)
        {
            return GuideOpen(session, 0, 0);
        }

        /// <summary>The guide's second card (step 25,2): a battle card, put second and flipped.</summary>
        public object[] newbieGuideOpenBattle(Session session)
        {
            return GuideOpen(session, 1, 1);
        }

        private object[] GuideOpen(Session session, int cardIndex, int type)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                List<StarCard> cards = Today(state).cardList;
                int found = cards.FindIndex(c => c.type == type && c.state == 10);
                if (found < 0) throw new ServerError(CardNotClosed);
                StarCard card = cards[found];
                cards[found] = cards[cardIndex];
                cards[cardIndex] = card;
                return open(session, cardIndex, 0);
            }
        }

        /// <summary>Deals the day's cards anew, once a day, from VIP 10.</summary>
        public PlayerStar reset(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerStar star = Today(state);
                if (state.player.vipLevel < 10) throw new ServerError(NeedVip10);
                if ((star.stuntState & 8) != 0) throw new ServerError(Activities.AlreadyTaken);
                star.cardList = Deal();
                star.stuntState |= 8;
                return star;
            }
        }
    
        /// <summary>The player's friends who may help in a star battle (the help stunt), with their teams.</summary>
        public List<OtherPlayer> help(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                if ((Today(state).stuntState & 4) != 0) throw new ServerError(Activities.AlreadyTaken);
            }
            return Store.LinksOf(state.player.playerId, Common.Relation.Accepted).Select(l => Store.FindPlayerById(l.other)).Where(p => p != null)
                .Select(p => new OtherPlayer
                {
                    playerId = p.player.playerId, name = p.player.name, sex = p.player.sex, vipLevel = p.player.vipLevel, level = p.player.level,
                    fighting = Socials.TeamFighting(Store, p), leagueName = "", faceLevel = p.player.faceLevel, head = p.player.head,
                    list = Socials.Team(p).Select(Socials.Tiny).ToList(), petList = new List<PlayerPet>(), cardList = new List<bool>()
                }).ToList();
        }

        /// <summary>Starts the fight of a flipped battle card, with a friend's pets or doubled (each stunt once a day).</summary>
        public object[] startFight(Session session, int cardIndex, long helpPlayerId, bool isDouble)
        {
            PlayerState state = Player(session);
            PlayerState helper = helpPlayerId == 0 ? null : Store.FindPlayerById(helpPlayerId);
            bool friend = helper != null && Store.LinksOf(state.player.playerId, Common.Relation.Accepted).Any(l => l.other == helpPlayerId);
            lock (state)
            {
                PlayerStar star = Today(state);
                if (cardIndex < 0 || cardIndex >= star.cardList.Count) throw new ServerError(Activities.NoSuchAward);
                StarCard card = star.cardList[cardIndex];
                if (card.type != 1 || card.state != 20) throw new ServerError(Activities.NotReached);
                int stunts = (isDouble ? 1 : 0) | (helpPlayerId != 0 ? 4 : 0);
                if ((star.stuntState & stunts) != 0) throw new ServerError(Activities.AlreadyTaken);
                if (helpPlayerId != 0 && !friend) throw new ServerError(Activities.NotReached);
                int gateId = 11100 + (state.player.level - 1) / 20 * 10 + card.starNum;
                var battle = new BattleProgress
                {
                    id = Store.NextBattleId(), gateId = gateId, mode = cardIndex,
                    left = Battles.Team(Store, state), waves = Battles.Waves(Store, gateId, 0)
                };
                if (battle.waves.Count == 0) throw new ServerError(Activities.NoSuchAward);
                battle.random = new Random((int)battle.id);
                state.starBattle = battle;
                state.starDouble = isDouble;
                star.stuntState |= stunts;
                List<PlayerPet> pets = helper == null ? new List<PlayerPet>()
                    : helper.extra.petList.Where(p => helper.extra.playerDefaultRole.pIds != null && helper.extra.playerDefaultRole.pIds.Contains(p.petId)).ToList();
                var pos = new BattlePosInfo
                {
                    progressId = battle.id, left = new List<TeamPosInfo> { Battles.PosInfo(battle.left) },
                    right = battle.waves.Select(Battles.PosInfo).ToList()
                };
                return new object[] { pos, pets };
            }
        }

        /// <summary>Fights the card's guard; won, the card is taken for its rewards. Asked again, the field fought is given again.</summary>
        public object[] nextFight(Session session, long progressId, int petId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerStar star = Today(state);
                BattleProgress battle = state.starBattle;
                if (battle == null || battle.id != progressId) throw new ServerError(Activities.NotReached);
                if (battle.over) return new object[] { star, battle.last };
                BattleField field = PVEChallengeHandler.Wave(Store, battle, battle.wave + 1);
                if (battle.over)
                {
                    StarCard card = star.cardList[battle.mode];
                    var loots = new List<Award>();
                    if (field.record.leftWin)
                    {
                        card.state = 40;
                        loots = Activities.Times(GoodsAttribute.stringToAwardList((string)Store.Activity["challengeLoots"]["10003"][card.starNum - 1]), state.starDouble ? 2 : 1);
                    }
                    field.result = PVEChallengeHandler.Result(state, battle, field, 0, loots, null);
                    Activities.Give(Store, session, state, loots);
                }
                battle.last = field;
                return new object[] { star, field };
            }
        }
    }
}
