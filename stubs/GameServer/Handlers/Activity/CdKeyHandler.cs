// The game server's CdKeyHandler route (ConvertCode): a CD key of server.json's
// "activity"."cdKeys" (code: "type,itemId,num;...") gives its awards, once for each player.
using System.Collections.Generic;

namespace GameServer
{
    public sealed partial class PlayerState
    {
        public HashSet<string> cdKeysUsed = new HashSet<string>();
    }

    public sealed partial class CdKeyHandler : Handler
    {
        public const int NoSuchKey = 45012;

        public List<Award> exchange(Session session, string code)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                if (string.IsNullOrEmpty(code) || !Store.Activity["cdKeys"].Keys.Contains(code)) throw new ServerError(NoSuchKey);
                if (state.cdKeysUsed.Contains(code)) throw new ServerError(Activities.AlreadyTaken);
                state.cdKeysUsed.Add(code);
                return Activities.Give(Store, session, state, GoodsAttribute.stringToAwardList((string)Store.Activity["cdKeys"][code]));
            }
        }
    }
}
