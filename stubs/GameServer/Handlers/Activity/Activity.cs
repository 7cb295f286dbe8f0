// What the servers keep for the jobs of the activity area (welfare screen, activity centre, tasks,
// quiz, CD keys, challenge modes): each player's claims and progress, the area's part of
// server.json ("activity": sign-in month, reward packs, quiz, CD keys...), and giving awards to the
// player and the pack with the pushes that tell the client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class PlayerState
    {
        /// <summary>Days signed this month, and the days whose VIP double was given.</summary>
        public int signedDays;
        public HashSet<int> signInDoubled = new HashSet<int>();
        public HashSet<int> levelAwardsTaken = new HashSet<int>();
        public HashSet<int> festivalTaken = new HashSet<int>();
    }

    public sealed partial class Store
    {
        public JsonData Activity { get { return Server["activity"]; } }

        /// <summary>Reward packs of server.json's "activity" part: [{"id", "name", "awards": "type,itemId,num|..."}].</summary>
        public List<AwardPack> ActPacks(string key)
        {
            var packs = new List<AwardPack>();
            foreach (JsonData p in Activity[key])
            {
                packs.Add(new AwardPack
                {
                    id = (int)p["id"], name = p.Keys.Contains("name") ? (string)p["name"] : "",
                    awards = GoodsAttribute.stringToAwardList((string)p["awards"]), extra = p.Keys.Contains("extra") ? (string)p["extra"] : ""
                });
            }
            return packs;
        }
    }

    public static class Activities
    {
        /// <summary>The area's error codes, whose texts are ExceptionEntity rows (ExceptionEntity.activity.json).</summary>
        public const int NotReached = 45001;
        public const int AlreadyTaken = 45002;
        public const int NoSuchAward = 45003;

        public static readonly Random Random = new Random();

        public static DateTime Today { get { return DateTime.Now.Date; } }

        public static DateTime Local(long ms)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(ms).ToLocalTime();
        }

        /// <summary>Gives awards to the player and the pack, and tells the client what changed.</summary>
        public static List<Award> Give(Store store, Session session, PlayerState state, List<Award> awards)
        {
            var changed = new List<Pack>();
            Roles.Give(store, state, awards, changed, null);
            Tell(session, state, changed);
            return awards;
        }

        public static void Tell(Session session, PlayerState state, List<Pack> packs)
        {
            Roles.Tell(session, state, packs, null);
        }

        public static List<Award> Times(List<Award> awards, int times)
        {
            return awards.Select(a => new Award { type = a.type, itemId = a.itemId, num = a.num * times }).ToList();
        }
    }
}
