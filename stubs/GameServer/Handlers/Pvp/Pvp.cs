// What the servers keep and compute for the jobs of the pvp area: the arena (its order, shared with
// the rank lists of the social area, each player's best place, its tries and cooldown, the fight
// and its records and replays), the arena's and the team battle's exchange shops, robbing players
// for the fragments they hold (the search, the fight, revenge) and the 3v3 team battle (its
// entries, the rooms the matchmaker fills and fights out, the pushes that tell the room, the score
// ranking). The area's rules that no table holds are server.json's "pvp" part (server.pvp.json).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>A fight against another player's team (arena, robbery, revenge): both teams and its result.</summary>
    public sealed class PvpFight
    {
        public long id, enemyId;
        public int goodsId;
        public PvpRecord revenge;
        public List<Fighter> left, right;
        public Random random;
        public BattleField last;
        public ArenaTopChange change;
    }

    /// <summary>A shop of the area (arena, team battle): the goods it shows and those bought since its last refresh.</summary>
    public sealed class PvpShop
    {
        public readonly List<int> bought = new List<int>();
    }

    /// <summary>The last robbery search: the goods sought, the players found and those already robbed.</summary>
    public sealed class RobSearch
    {
        public bool isOpen;
        public int goodsId;
        public List<long> found = new List<long>();
        public readonly HashSet<long> robbed = new HashSet<long>();
    }

    /// <summary>A 3v3 room: its two groups (the player's first), the bouts fought and the timer that plays them.</summary>
    public sealed class MatchRoom
    {
        public List<PlayerState> one, two;
        public Dictionary<long, List<Fighter>> teams = new Dictionary<long, List<Fighter>>();
        public int state;
        public long progressId;
        public string fightState = string.Empty;
        public System.Threading.Timer timer;
        public bool closed;
    }

    public sealed partial class PlayerState
    {
        /// <summary>The best arena place the player has had (0: none yet).</summary>
        public int arenaBest;
        public PvpFight arenaFight, robFight;
        public readonly List<PvpArenaRecord> arenaRecords = new List<PvpArenaRecord>();
        public readonly PvpShop arenaShop = new PvpShop(), matchShop = new PvpShop();
        public RobSearch robSearch;
        public MatchRoom matchRoom;
        /// <summary>The timer that ends the player's team battle day.</summary>
        public System.Threading.Timer matchEnd;
        /// <summary>The player's team battle score (0: has not taken part).</summary>
        public int matchScore = -1;
    }

    public sealed partial class Store
    {
        private readonly object pvpSync = new object();
        private readonly Dictionary<long, BattleField> replays = new Dictionary<long, BattleField>();
        private int nextPvpRecordId = 900000;

        /// <summary>The pvp area's rules in server.json ("pvp").</summary>
        public JsonData PvpRules { get { return Server["pvp"]; } }

        public int PvpRecordId()
        {
            return System.Threading.Interlocked.Increment(ref nextPvpRecordId);
        }

        public void KeepReplay(long id, BattleField field)
        {
            lock (pvpSync) replays[id] = field;
        }

        public BattleField Replay(long id)
        {
            lock (pvpSync)
            {
                BattleField field;
                return replays.TryGetValue(id, out field) ? field : null;
            }
        }

        private bool arenaRecordsMade;

        /// <summary>
        /// Makes, on first use, the arena records the servers start with (server.json's pvp part,
        /// "arenaRecords"): each fight's two sides, with the places each had before and after.
        /// </summary>
        public void ArenaRecordsReady()
        {
            lock (pvpSync)
            {
                if (arenaRecordsMade) return;
                arenaRecordsMade = true;
                foreach (JsonData r in PvpRules["arenaRecords"])
                {
                    PlayerState attacker = FindPlayerById(Named((string)r["attacker"])), defender = FindPlayerById(Named((string)r["defender"]));
                    bool won = (bool)r["attackerWon"];
                    long time = Now - (int)r["hoursAgo"] * 3600000L;
                    var mine = Pvps.Record<PvpArenaRecord>(this, attacker, defender, PvpRecord.TYPE_ARENA_ATTACK, won, new List<Award>());
                    var theirs = Pvps.Record<PvpArenaRecord>(this, attacker, defender, PvpRecord.TYPE_ARENA_DEFEND, won, new List<Award>());
                    mine.createTime = theirs.createTime = time;
                    mine.atc = new ArenaTopChange { oldRank = (int)r["attackerRanks"][0], nowRank = (int)r["attackerRanks"][1] };
                    theirs.atc = new ArenaTopChange { oldRank = (int)r["defenderRanks"][0], nowRank = (int)r["defenderRanks"][1] };
                    lock (attacker.arenaRecords) attacker.arenaRecords.Add(mine);
                    lock (defender.arenaRecords) defender.arenaRecords.Add(theirs);
                }
            }
        }

        /// <summary>The player's place in the arena (from 1).</summary>
        public int ArenaRank(PlayerState p)
        {
            return ArenaOrder().IndexOf(p) + 1;
        }

        /// <summary>
        /// The winner takes the loser's place when the loser stood higher: the arena's order (kept
        /// with the social area's rank lists) is written anew with the two swapped.
        /// </summary>
        public void ArenaSwap(PlayerState winner, PlayerState loser)
        {
            lock (socialSync)
            {
                List<long> order = ArenaOrder().Select(p => p.player.playerId).ToList();
                int a = order.IndexOf(winner.player.playerId), b = order.IndexOf(loser.player.playerId);
                if (b >= a) return;
                order[a] = loser.player.playerId;
                order[b] = winner.player.playerId;
                arena.Clear();
                arena.AddRange(order);
            }
        }

        /// <summary>The team battle score of a player: its own, else the one server.json gives its account.</summary>
        public int MatchScore(PlayerState p)
        {
            if (p.matchScore < 0)
            {
                JsonData scores = PvpRules["teamBattle"]["scores"];
                p.matchScore = scores.Keys.Contains(p.account.name) ? (int)scores[p.account.name] : 0;
            }
            return p.matchScore;
        }
    }

    public static class Pvps
    {
        /// <summary>The area's own error codes; their texts are ExceptionEntity rows (ExceptionEntity.pvp.json).</summary>
        public const int CoolingDown = 46001;
        public const int NoBuysLeft = 46002;
        public const int NotEnoughScore = 46003;
        public const int NotEnoughApples = 46004;
        public const int NotEnoughTokens = 46005;
        public const int NoSuchRecord = 46006;
        public const int NotInRoom = 46007;
        public const int NotApplied = 46008;

        /// <summary>The player as the arena shows it.</summary>
        public static ArenaTopInfo TopInfo(Store store, PlayerState p)
        {
            int rank = store.ArenaRank(p);
            if (p.arenaBest == 0 || rank < p.arenaBest) p.arenaBest = rank;
            List<PlayerRole> team = Socials.Team(p);
            return new ArenaTopInfo
            {
                playerId = p.player.playerId, name = p.player.name, score = p.player.score, level = p.player.level,
                vipLevel = p.player.vipLevel, rank = rank, rankMax = p.arenaBest, head = p.player.head,
                suit = team.Count > 0 ? team[0].suit : 0, totalFighting = Socials.TeamFighting(store, p), roles = team.Select(Socials.Tiny).ToList()
            };
        }

        /// <summary>The other team, on the right.</summary>
        public static List<Fighter> Enemy(Store store, PlayerState other)
        {
            List<Fighter> team = Battles.Team(store, other);
            foreach (Fighter f in team) f.isLeft = false;
            return team;
        }

        public static BattlePosInfo PosInfo(PvpFight fight)
        {
            return new BattlePosInfo
            {
                progressId = fight.id, left = new List<TeamPosInfo> { Battles.PosInfo(fight.left) },
                right = new List<TeamPosInfo> { Battles.PosInfo(fight.right) }
            };
        }

        /// <summary>The fight fought out in one wave, with its result for the player (awards added later).</summary>
        public static BattleField Fight(Store store, PlayerState state, PvpFight fight)
        {
            var field = new BattleField
            {
                left = Battles.BattleTeam(fight.left), right = Battles.BattleTeam(fight.right), wave = 1, progressId = fight.id, terminal = true
            };
            field.record = Battles.Fight(store, fight.left, fight.right, fight.random);
            Player p = state.player;
            field.result = new BattleResult
            {
                leftWin = field.record.leftWin, roleDead = fight.left.Count(f => !f.Alive), roles = new List<LevelAndExp>(), list = new List<Award>(),
                player = new LevelAndExp { oldLevel = p.level, oldExp = p.exp, oldFullExp = p.levelMaxExp, newLevel = p.level, newExp = p.exp, newFullExp = p.levelMaxExp },
                mvpRoleId = fight.left.OrderByDescending(f => f.enmity).First().roleId, gateTry = new GateTry()
            };
            return field;
        }

        public static PvpFight NewFight(Store store, PlayerState state, PlayerState enemy)
        {
            var fight = new PvpFight { id = store.NextBattleId(), enemyId = enemy.player.playerId, left = Battles.Team(store, state), right = Enemy(store, enemy) };
            fight.random = new Random((int)fight.id);
            return fight;
        }

        /// <summary>A shop's goods (server.json's pvp part, "arenaMall" or "matchMall").</summary>
        public static List<Mall> Goods(Store store, string shop)
        {
            return Store.To<List<Mall>>(store.PvpRules[shop]);
        }

        /// <summary>A record of one side of a fight, naming the other player.</summary>
        public static T Record<T>(Store store, PlayerState attacker, PlayerState defender, int type, bool attackerWon, List<Award> awards) where T : PvpRecord, new()
        {
            bool attack = type == PvpRecord.TYPE_ATTACK || type == PvpRecord.TYPE_ARENA_ATTACK;
            PlayerState other = attack ? defender : attacker;
            bool won = attack == attackerWon;
            return new T
            {
                id = store.PvpRecordId(), attackId = attacker.player.playerId, defendId = defender.player.playerId, head = other.player.head,
                name = other.player.name, level = other.player.level, type = type, result = won ? PvpRecord.RESULT_WIN : PvpRecord.RESULT_LOSE,
                revenge = type == PvpRecord.TYPE_DEFEND && !won ? PvpRecord.CAN_REVENGE : PvpRecord.CANNOT_REVENGE,
                awardlist = awards, createTime = Store.Now, extra = string.Empty
            };
        }

        public static void TellDaily(Session session, PlayerState state)
        {
            session.Push("PushDailyInfo", state.extra.dailyInfo);
        }
    }
}
