// The game server's DailyQuestionHandler routes (the daily quiz, AnswerQuestionView): the quiz is
// open in the hours of the player's gameWorldConfig, lasts five minutes and has 20 questions, taken
// in turn from the Question table's rows; the right choices are server.json's
// "activity"."quizAnswers". A right answer gives the gold of the type 22 AwardConfig row; the
// ranking is today's players by right answers, with the rewards of the type 20 (rank) and type 21
// (right answers) rows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>One player's quiz of a day.</summary>
    public sealed class QuizState
    {
        public DateTime day;
        public bool started, finished;
        public int index, correct, gold, lastChoose;
        public bool lastResult;
        public DateTime startedAt;
    }

    public sealed partial class PlayerState
    {
        public QuizState quiz;
    }

    public sealed partial class DailyQuestionHandler : Handler
    {
        public const int Questions = 20;
        public const int Seconds = 300;
        public const int NotOpen = 45007;

        private static QuizState Today(PlayerState state)
        {
            if (state.quiz == null || state.quiz.day != Activities.Today) state.quiz = new QuizState { day = Activities.Today };
            return state.quiz;
        }

        private static bool Open(PlayerState state)
        {
            GameWorldConfig c = state.extra.gameWorldConfig;
            TimeSpan now = DateTime.Now.TimeOfDay;
            return now >= TimeSpan.Parse(c.dailyQuestionStart) && now <= TimeSpan.Parse(c.dailyQuestionEnd);
        }

        private long QuestionId(int index)
        {
            List<Question> rows = Store.Table<Question>();
            return rows[(index - 1) % rows.Count].id;
        }

        private DailyQuestionInfo Info(PlayerState state)
        {
            QuizState q = Today(state);
            int status = q.finished ? 4 : q.started ? 3 : Open(state) ? 2 : 1;
            return new DailyQuestionInfo
            {
                playerId = state.player.playerId, name = state.player.name, status = status, questionIndex = q.index,
                questionId = q.index > 0 ? QuestionId(q.index) : 0, award = q.gold, correctSum = q.correct, result = q.lastResult,
                isToday = true, lastTime = q.started ? Math.Max(0, Seconds - (int)(DateTime.Now - q.startedAt).TotalSeconds) : Seconds,
                lastResult = q.lastResult, lastChoose = q.lastChoose
            };
        }

        public DailyQuestionInfo getMyDailyQuestionInfo(Session session)
        {
            PlayerState state = Player(session);
            lock (state) return Info(state);
        }

        /// <summary>Starts today's quiz with its first question.</summary>
        public DailyQuestionInfo start(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                QuizState q = Today(state);
                if (!Open(state)) throw new ServerError(NotOpen);
                if (q.started) throw new ServerError(Activities.AlreadyTaken);
                q.started = true;
                q.startedAt = DateTime.Now;
                q.index = 1;
                return Info(state);
            }
        }

        /// <summary>Answers the current question with choice 1 to 4, once; a right one gives the gold.</summary>
        public DailyQuestionInfo answer(Session session, int selection)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                QuizState q = Today(state);
                if (!q.started || q.finished) throw new ServerError(NotOpen);
                if (q.lastChoose > 0) throw new ServerError(Activities.AlreadyTaken);
                long id = QuestionId(q.index);
                q.lastChoose = selection;
                q.lastResult = (int)Store.Activity["quizAnswers"][id.ToString()] == selection;
                if (q.lastResult)
                {
                    q.correct++;
                    AwardConfig c = Store.AwardConfigs().FirstOrDefault(a => a.type == AwardConfig.TYPE_每日答题每题奖励);
                    List<Award> awards = c == null ? new List<Award>() : GoodsAttribute.stringToAwardList(c.lootInfo);
                    q.gold += awards.Where(a => a.type == Award.TYPE_GOLD).Sum(a => a.num);
                    Activities.Give(Store, session, state, awards);
                }
                if (q.index >= Questions) q.finished = true;
                return Info(state);
            }
        }

        /// <summary>The next question, once the current one is answered.</summary>
        public DailyQuestionInfo getNextQuestion(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                QuizState q = Today(state);
                if (!q.started || q.finished) throw new ServerError(NotOpen);
                if (q.lastChoose == 0) throw new ServerError(Activities.NotReached);
                q.index++;
                q.lastChoose = 0;
                q.lastResult = false;
                return Info(state);
            }
        }

        /// <summary>Today's players who answered, most right answers first.</summary>
        public List<DailyQuestionInfo> getRank(Session session)
        {
            Player(session);
            return Store.AllPlayers().Where(p => p.quiz != null && p.quiz.day == Activities.Today && p.quiz.started)
                .OrderByDescending(p => p.quiz.correct).Take(10).Select(p => { lock (p) return Info(p); }).ToList();
        }

        /// <summary>The rewards of the ranking's places (type 20) and of the numbers of right answers (type 21).</summary>
        public object[] getAwardConfig(Session session)
        {
            Player(session);
            Func<int, List<AwardPack>> packs = type => Store.AwardConfigs().Where(c => c.type == type)
                .Select(c => new AwardPack { id = c.subType, name = c.name ?? "", awards = GoodsAttribute.stringToAwardList(c.lootInfo), extra = "" }).ToList();
            return new object[] { packs(AwardConfig.TYPE_每日答题排名奖励), packs(AwardConfig.TYPE_每日答题答对题目数奖励) };
        }
    }
}
