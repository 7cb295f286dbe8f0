// The game server's RoleRingHandler routes: a role's ring of three passive-skill slots. A slot is
// opened for diamonds (RING_DOCK-slot); a refresh for gold (RING_FRESH-team level / 10) offers four
// random attributes (server.json roles.ringEffects); each draw from them for diamonds
// (RING-SELECT-draws made) picks one at random for the chosen slot, and the player keeps it
// (confirm) or draws again from those left.
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class RoleRingHandler : Handler
    {
        /// <summary>The role's slots and the attributes of its refresh still left.</summary>
        public object[] view(Session session, int roleId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Roles.Role(state, roleId);
                RoleRingState ring = Roles.Ring(state, roleId);
                return new object[] { Roles.Copy(ring.slots), Roles.Copy(ring.candidates) };
            }
        }

        /// <summary>Another player's role's slots (and its refresh in progress).</summary>
        public object[] viewOneRole(Session session, long playerId, int roleId)
        {
            Player(session);
            PlayerState other = Store.AllPlayers().FirstOrDefault(p => p.player.playerId == playerId);
            if (other == null) throw new ServerError(100, "no player " + playerId);
            lock (other)
            {
                Roles.Role(other, roleId);
                RoleRingState ring = Roles.Ring(other, roleId);
                return new object[] { Roles.Copy(ring.slots), Roles.Copy(ring.candidates) };
            }
        }

        public bool unlock(Session session, int roleId, int index)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Roles.Role(state, roleId);
                RoleRingState ring = Roles.Ring(state, roleId);
                if (index < 0 || index >= ring.slots.Count) throw new ServerError(100, "no slot " + index);
                if (ring.slots[index].effectId != RingPassiveSkill.SKILL_LOCK) throw new ServerError(Roles.AlreadyDone);
                FuncMall price = Roles.Price(Store, "RING_DOCK-" + index);
                Roles.PayDiamond(state, price == null ? 0 : price.price);
                ring.slots[index] = new RingPassiveSkill { effectId = RingPassiveSkill.SKILL_NONE };
                Roles.Tell(session, state, null, null);
                return true;
            }
        }

        /// <summary>Four new random attributes to draw from, in place of those left.</summary>
        public List<RingPassiveSkill> randomFresh(Session session, int roleId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Roles.Role(state, roleId);
                RoleRingState ring = Roles.Ring(state, roleId);
                FuncMall price = Roles.Price(Store, "RING_FRESH-" + state.player.level / 10);
                Roles.PayGold(state, price == null ? 0 : price.price);
                JsonData effects = Store.RoleRules["ringEffects"];
                ring.candidates.Clear();
                ring.drawn = null;
                ring.drawSlot = -1;
                for (int i = 0; i < 4; i++)
                {
                    JsonData e = effects[Roles.Random.Next(effects.Count)];
                    double min = (double)e["min"], max = (double)e["max"];
                    double val = min + Roles.Random.NextDouble() * (max - min);
                    val = max < 1 ? System.Math.Round(val, 2) : System.Math.Round(val);
                    ring.candidates.Add(new RingPassiveSkill { effectId = (int)e["effectId"], val = val });
                }
                Roles.Tell(session, state, null, null);
                return Roles.Copy(ring.candidates);
            }
        }

        /// <summary>
        /// Draws one of the attributes left for the slot index. Replies where it was among them,
        /// the attribute, and those left after it.
        /// </summary>
        public object[] randomSelect(Session session, int roleId, int index)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                Roles.Role(state, roleId);
                RoleRingState ring = Roles.Ring(state, roleId);
                if (ring.candidates.Count == 0) throw new ServerError(Roles.NothingToDraw);
                if (index < 0 || index >= ring.slots.Count || ring.slots[index].effectId == RingPassiveSkill.SKILL_LOCK) throw new ServerError(Roles.SlotLocked);
                FuncMall price = Roles.Price(Store, "RING-SELECT-" + (4 - ring.candidates.Count));
                Roles.PayDiamond(state, price == null ? 0 : price.price);
                int drawn = Roles.Random.Next(ring.candidates.Count);
                ring.drawn = ring.candidates[drawn];
                ring.drawSlot = index;
                ring.candidates.RemoveAt(drawn);
                Roles.Tell(session, state, null, null);
                return new object[] { drawn, Roles.Copy(new[] { ring.drawn })[0], Roles.Copy(ring.candidates) };
            }
        }

        /// <summary>Keeps the attribute drawn last in its slot; the rest of the refresh is dropped. Replies the slots.</summary>
        public List<RingPassiveSkill> confirm(Session session, int roleId)
        {
            PlayerState state = Player(session);
            lock (state)
            {
                PlayerRole role = Roles.Role(state, roleId);
                RoleRingState ring = Roles.Ring(state, roleId);
                if (ring.drawn == null) throw new ServerError(Roles.NothingToDraw);
                ring.slots[ring.drawSlot] = ring.drawn;
                ring.drawn = null;
                ring.drawSlot = -1;
                ring.candidates.Clear();
                Roles.Compute(Store, state, role);
                Roles.Tell(session, state, null, new List<PlayerRole> { role });
                return Roles.Copy(ring.slots);
            }
        }
    }
}
