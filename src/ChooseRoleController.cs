using System;

/// <summary>
/// The screen where the player picks roles before a fight or a replay: a PvE prop gate
/// (GateLootItem), a PvP defence line-up (PVPSearchView, PropInfo), or a revenge or replay from a
/// mail (EmailPublicItem). The screen itself is not in the code, so opening it is not known.
/// </summary>
public class ChooseRoleController : BaseController
{
    public RoleExecuteType executeType;

    /// <summary>
    /// The PvP record to revenge or replay.
    /// </summary>
    public int pvpRecordId;

    /// <summary>
    /// The gate of a PVE_PROP fight, and whether it is its common (not elite) mode.
    /// </summary>
    public int gateId;
    public bool common;

    public override void DoInit()
    {
        throw new NotImplementedException();
    }

    public override BaseView GetView()
    {
        throw new NotImplementedException();
    }
}
