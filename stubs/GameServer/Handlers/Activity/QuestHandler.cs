// The game server's QuestHandler routes of daily tasks and achievements (TaskAchievementView): the
// progress of each (its rows: DailyQuestDefine, QuestDefine by phase, AchievementAward for the
// point milestones), and claiming one or all finished ones and the milestones, after which the
// claimed ones' progress is pushed (PushDailyQuestProgress, PushQuestProgress), as the screen waits
// for to take claimed rows away. A player's progress at the start is server.json's
// "activity"."questProgress" (by account: daily and quest lists).
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class PlayerState
    {
        /// <summary>Daily task and achievement progress (null until first read), points, and milestones claimed.</summary>
        public List<QuestProgress> dailyQuests, quests;
        public int dailyPoint, questPoint;
        public List<int> dailyMilestones = new List<int>(), questMilestones = new List<int>();
    }

    public sealed partial class QuestHandler : Handler
    {
        private void Load(PlayerState state)
        {
            if (state.dailyQuests != null) return;
            JsonData all = Store.Activity["questProgress"];
            JsonData mine = all.Keys.Contains(state.account.name) ? all[state.account.name] : null;
            state.dailyQuests = mine == null ? new List<QuestProgress>() : Store.To<List<QuestProgress>>(mine["daily"]);
            state.quests = mine == null ? new List<QuestProgress>() : Store.To<List<QuestProgress>>(mine["quest"]);
        }

        public List<QuestDetail> queryQuestDetail(Session session)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Load(state);
                return new List<QuestDetail>
                {
                    new QuestDetail { type = QuestDetail.DAILY_QUEST, point = state.dailyPoint, questProgress = state.dailyQuests, achievements = state.dailyMilestones },
                    new QuestDetail { type = QuestDetail.QUEST, point = state.questPoint, questProgress = state.quests, achievements = state.questMilestones }
                };
            }
        }

        /// <summary>A finished daily task's award (award2 from level 100) and points; the task is then claimed.</summary>
        private List<Award> Daily(PlayerState state, QuestProgress p)
        {
            DailyQuestDefine d = Store.Table<DailyQuestDefine>().FirstOrDefault(q => q.id == p.id);
            if (d == null) throw new ServerError(Activities.NoSuchAward);
            p.status = 2;
            state.dailyPoint += state.player.level >= 100 ? d.awardPoint2 : d.awardPoint1;
            return state.player.level >= 100 ? d.award2 : d.award1;
        }

        /// <summary>A finished achievement phase's award and a point; the next phase follows, or the achievement is claimed.</summary>
        private List<Award> Quest(PlayerState state, QuestProgress p)
        {
            List<QuestDefine> phases = Store.Table<QuestDefine>().Where(q => q.questId == p.id).ToList();
            QuestDefine d = phases.FirstOrDefault(q => q.phase == p.phase);
            if (d == null) throw new ServerError(Activities.NoSuchAward);
            state.questPoint++;
            QuestDefine next = phases.FirstOrDefault(q => q.phase == p.phase + 1);
            if (next == null)
            {
                p.status = 2;
            }
            else
            {
                p.phase = next.phase;
                p.targetProgress = next.target;
                p.status = p.progress >= next.target ? 1 : 0;
            }
            return d.award;
        }

        private static QuestProgress Finished(List<QuestProgress> list, int id)
        {
            QuestProgress p = list.FirstOrDefault(q => q.id == id);
            if (p == null || p.status == 0) throw new ServerError(Activities.NotReached);
            if (p.status == 2) throw new ServerError(Activities.AlreadyTaken);
            return p;
        }

        public object[] receiveDailyQuestAward(Session session, int id)
        {
            return Claim(session, true, id);
        }

        public object[] receiveQuestAward(Session session, int id)
        {
            return Claim(session, false, id);
        }

        public object[] receiveAllDailyQuestAward(Session session)
        {
            return Claim(session, true, null);
        }

        public object[] receiveAllQuestAward(Session session)
        {
            return Claim(session, false, null);
        }

        /// <summary>
        /// The daily tasks' or achievements' awards of one finished task (id) or of all: the claimed ones
        /// are pushed back with their new state; the answer has the points, and for all the ids claimed.
        /// </summary>
        private object[] Claim(Session session, bool daily, int? id)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Load(state);
                List<QuestProgress> list = daily ? state.dailyQuests : state.quests;
                List<QuestProgress> done = id.HasValue ? new List<QuestProgress> { Finished(list, id.Value) } : list.Where(q => q.status == 1).ToList();
                if (done.Count == 0) throw new ServerError(Activities.NotReached);
                List<Award> awards = done.SelectMany(q => daily ? Daily(state, q) : Quest(state, q)).ToList();
                List<Award> given = Activities.Give(Store, session, state, awards);
                session.Push(daily ? "PushDailyQuestProgress" : "PushQuestProgress", done);
                int points = daily ? state.dailyPoint : state.questPoint;
                return id.HasValue ? new object[] { given, points } : new object[] { given, points, done.Select(q => q.id.ToString()).ToList() };
            }
        }

        /// <summary>A points milestone (AchievementAward: type 1 daily points, else achievement points), once.</summary>
        public object[] receiveAchievementAward(Session session, int id)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Load(state);
                AchievementAward a = Store.Table<AchievementAward>().FirstOrDefault(x => x.id == id);
                if (a == null) throw new ServerError(Activities.NoSuchAward);
                List<int> taken = a.type == 1 ? state.dailyMilestones : state.questMilestones;
                if (taken.Contains(id)) throw new ServerError(Activities.AlreadyTaken);
                if ((a.type == 1 ? state.dailyPoint : state.questPoint) < a.point) throw new ServerError(Activities.NotReached);
                taken.Add(id);
                return new object[] { Activities.Give(Store, session, state, a.award), id };
            }
        }
    }
}
