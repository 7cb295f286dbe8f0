// The game server's PlayerStarHandler routes of star PvE (StarpveView, StarCardView): the day's
// cards (server.json's "activity"."starCards", shuffled once a day), face down (state 10) until
// flipped: a lucky card (type 0) gives its pieces (twice with the double stunt), a battle card
// (type 1) waits to be fought (20), a bomb (type 2) ends the day's cards; the clear stunt clears a
// battle card (50). Each stunt (1 double, 2 clear, 4 help, 8 reset) is used once a day; resetting
// deals the cards anew, from VIP 10. The help stunt lists the player's friends (the social area's
// links) with their teams.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class PlayerState
    {
        public PlayerStar star;
        public DateTime starDay;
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
                    fighting = Socials.TeamFighting(p), leagueName = "", faceLevel = p.player.faceLevel, head = p.player.head,
                    list = Socials.Team(p).Select(Socials.Tiny).ToList(), petList = new List<PlayerPet>(), cardList = new List<bool>()
                }).ToList();
        }
    }
}
