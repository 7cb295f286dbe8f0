// The game server's MailHandler routes: the mailbox (the player's mails and PvP records), reading
// a mail, collecting its attachments, deleting it, and reading a PvP record. The red points of
// mail and robbery follow what is left unread or uncollected.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class MailHandler : Handler
    {
        public object[] queryList(Session session)
        {
            PlayerState state = Me(session);
            lock (state.mails) return new object[] { state.mails.ToList(), state.pvpRecords.ToList() };
        }

        public Mail read(Session session, long id)
        {
            PlayerState state = Me(session);
            Mail mail = Find(state, id);
            mail.isRead = 1;
            RedPoints(state);
            return mail;
        }

        /// <summary>Gives the mail's attachments, once.</summary>
        public bool receive(Session session, long id)
        {
            PlayerState state = Me(session);
            Mail mail = Find(state, id);
            if (mail.isReceive != 0 || mail.awardlist == null || mail.awardlist.Count == 0) throw new ServerError(Socials.NothingToReceive);
            List<Pack> packs = Shop.Give(Store, state, mail.awardlist);
            mail.isReceive = 1;
            mail.isRead = 1;
            RedPoints(state);
            Shop.Tell(session, state, packs);
            return true;
        }

        public bool delete(Session session, long id)
        {
            PlayerState state = Me(session);
            Mail mail = Find(state, id);
            lock (state.mails) state.mails.Remove(mail);
            RedPoints(state);
            return true;
        }

        /// <summary>A PvP record of the mailbox, now read by the player on its side.</summary>
        public PvpRecord readPvpRecord(Session session, int id)
        {
            PlayerState state = Me(session);
            PvpRecord record = state.pvpRecords.FirstOrDefault(r => r.id == id);
            if (record == null) throw new ServerError(Socials.NoSuchMail);
            if (record.type == PvpRecord.TYPE_DEFEND) record.isDefenderRead = true;
            else record.isAttackerRead = true;
            RedPoints(state);
            return record;
        }

        /// <summary>The player, once the mails the servers start with are given.</summary>
        private PlayerState Me(Session session)
        {
            Store.SocialReady();
            return Player(session);
        }

        private static Mail Find(PlayerState state, long id)
        {
            Mail mail;
            lock (state.mails) mail = state.mails.FirstOrDefault(m => m.id == id);
            if (mail == null) throw new ServerError(Socials.NoSuchMail);
            return mail;
        }

        private static void RedPoints(PlayerState state)
        {
            RedPointInfo red = state.extra.lastingInfo.redPointInfo;
            lock (state.mails)
            {
                red.hasNewMail = state.mails.Any(m => m.isRead == 0 || (m.isReceive == 0 && m.awardlist != null && m.awardlist.Count > 0))
                    ? RedPointInfo.POINT_SHOW : RedPointInfo.POINT_HIDE;
            }
            red.hasNewRobRecord = state.pvpRecords.Any(r => r.type == PvpRecord.TYPE_DEFEND && r.result == PvpRecord.RESULT_LOSE && !r.isDefenderRead)
                ? RedPointInfo.POINT_SHOW : RedPointInfo.POINT_HIDE;
        }
    }
}
