/*
 * Exposes one subscribe and unsubscribe method per server push. Each method is a thin wrapper that
 * forwards a fixed string key and a typed callback to AbsPusher's RegistHandler or
 * UnregistHandler. PushDefault keeps no fields, so every registration lives in the base class,
 * which is built from the MonoBehaviour given to the constructor. The Action's type argument
 * states the payload shape a handler for that key receives. A caller subscribes with reg true and
 * later calls the same method with reg false to drop the handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The server's push messages: each method registers (reg true) or removes a handler for the push
/// whose key is the method's name. The server names its pushes with the same keys.
/// </summary>
public class PushDefault : AbsPusher
{
    /// <summary>
    /// Hands target straight to AbsPusher and adds nothing, so all setup tied to target happens in
    /// the base constructor.
    /// </summary>
    public PushDefault(MonoBehaviour target) : base(target)
    {
    }

    /// <summary>
    /// A handler here receives the whole batch of notices from one push as a single
    /// List&lt;Notice&gt;, not one call per notice.
    /// </summary>
    public void PushNotice(Action<List<Notice>> action, bool reg)
    {
        // reg only picks the direction, and both branches use the same literal key, so adding and
        // removing through this method always address the same push name.
        if (reg)
        {
            RegistHandler("PushNotice", action);
        }
        else
        {
            UnregistHandler("PushNotice", action);
        }
    }

    /// <summary>
    /// The key string appears in both branches, so renaming it means editing both; otherwise
    /// removal would look under a different key than registration used.
    /// </summary>
    public void PushPackUpdate(Action<List<Pack>> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushPackUpdate", action);
        }
        else
        {
            UnregistHandler("PushPackUpdate", action);
        }
    }

    /// <summary>
    /// Role changes are typed as a list, so one call can carry several PlayerRole entries.
    /// </summary>
    public void PushRoleUpdate(Action<List<PlayerRole>> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushRoleUpdate", action);
        }
        else
        {
            UnregistHandler("PushRoleUpdate", action);
        }
    }

    /// <summary>
    /// Unlike the list-typed pushes above, this one hands the handler a single Player object.
    /// </summary>
    public void PushPlayerInfo(Action<Player> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushPlayerInfo", action);
        }
        else
        {
            UnregistHandler("PushPlayerInfo", action);
        }
    }

    /// <summary>
    /// Delivers one PlayerCareer per call, under the key "PushPlayerCareer".
    /// </summary>
    public void PushPlayerCareer(Action<PlayerCareer> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushPlayerCareer", action);
        }
        else
        {
            UnregistHandler("PushPlayerCareer", action);
        }
    }

    /// <summary>
    /// Delivers one PlayerActivity per call.
    /// </summary>
    public void PushPlayerActivity(Action<PlayerActivity> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushPlayerActivity", action);
        }
        else
        {
            UnregistHandler("PushPlayerActivity", action);
        }
    }

    /// <summary>
    /// The key and the method name are both "PushExtendUpdate", while the payload type is
    /// PlayerExtend.
    /// </summary>
    public void PushExtendUpdate(Action<PlayerExtend> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushExtendUpdate", action);
        }
        else
        {
            UnregistHandler("PushExtendUpdate", action);
        }
    }

    /// <summary>
    /// Takes a bare int; PushMissionReceive, PushSessionNotLogin and PushSessionKill share the
    /// Action&lt;int&gt; shape. One method can therefore be registered on several of these keys,
    /// with each registration kept under its own key.
    /// </summary>
    public void PushNewMail(Action<int> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushNewMail", action);
        }
        else
        {
            UnregistHandler("PushNewMail", action);
        }
    }

    /// <summary>
    /// The payload is a List&lt;int&gt;, the same shape as PushPlayerAch, but the key differs, so
    /// registering here does not subscribe to achievements.
    /// </summary>
    public void PushMissionFinish(Action<List<int>> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushMissionFinish", action);
        }
        else
        {
            UnregistHandler("PushMissionFinish", action);
        }
    }

    /// <summary>
    /// Single int payload, kept under "PushMissionReceive" and separate from PushMissionFinish's
    /// list of ints.
    /// </summary>
    public void PushMissionReceive(Action<int> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushMissionReceive", action);
        }
        else
        {
            UnregistHandler("PushMissionReceive", action);
        }
    }

    /// <summary>
    /// Same Action&lt;int&gt; shape as PushSessionKill but a distinct key, so each needs its own
    /// registration.
    /// </summary>
    public void PushSessionNotLogin(Action<int> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushSessionNotLogin", action);
        }
        else
        {
            UnregistHandler("PushSessionNotLogin", action);
        }
    }

    /// <summary>
    /// Registered separately from PushSessionNotLogin even when the same handler is passed to both.
    /// </summary>
    public void PushSessionKill(Action<int> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushSessionKill", action);
        }
        else
        {
            UnregistHandler("PushSessionKill", action);
        }
    }

    /// <summary>
    /// The only two-argument handler: an int then a string, in the order Action&lt;int, string&gt;
    /// declares.
    /// </summary>
    public void PushServerMsg(Action<int, string> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushServerMsg", action);
        }
        else
        {
            UnregistHandler("PushServerMsg", action);
        }
    }

    /// <summary>
    /// One DailyInfo per call.
    /// </summary>
    public void PushDailyInfo(Action<DailyInfo> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushDailyInfo", action);
        }
        else
        {
            UnregistHandler("PushDailyInfo", action);
        }
    }

    /// <summary>
    /// One ChargeInfo per call.
    /// </summary>
    public void PushChargeInfo(Action<ChargeInfo> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushChargeInfo", action);
        }
        else
        {
            UnregistHandler("PushChargeInfo", action);
        }
    }

    /// <summary>
    /// A List&lt;int&gt; payload under "PushPlayerAch"; the key is not shared with the other
    /// List&lt;int&gt; push.
    /// </summary>
    public void PushPlayerAch(Action<List<int>> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushPlayerAch", action);
        }
        else
        {
            UnregistHandler("PushPlayerAch", action);
        }
    }

    /// <summary>
    /// Shares the List&lt;QuestProgress&gt; type with PushDailyQuestProgress, yet registers only
    /// under "PushQuestProgress". A handler meant for both lists must be passed to both methods.
    /// </summary>
    public void PushQuestProgress(Action<List<QuestProgress>> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushQuestProgress", action);
        }
        else
        {
            UnregistHandler("PushQuestProgress", action);
        }
    }

    /// <summary>
    /// One PlayerPet per call.
    /// </summary>
    public void PushPlayerPet(Action<PlayerPet> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushPlayerPet", action);
        }
        else
        {
            UnregistHandler("PushPlayerPet", action);
        }
    }

    /// <summary>
    /// One PetPlace per call.
    /// </summary>
    public void PushPetPlace(Action<PetPlace> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushPetPlace", action);
        }
        else
        {
            UnregistHandler("PushPetPlace", action);
        }
    }

    /// <summary>
    /// The daily counterpart of PushQuestProgress: same payload type, separate key.
    /// </summary>
    public void PushDailyQuestProgress(Action<List<QuestProgress>> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushDailyQuestProgress", action);
        }
        else
        {
            UnregistHandler("PushDailyQuestProgress", action);
        }
    }

    /// <summary>
    /// The only method whose name and key lack the Push prefix, so the key is exactly
    /// "PlayerDefaultRole". A push named with the prefix would not reach this handler.
    /// </summary>
    public void PlayerDefaultRole(Action<PlayerDefaultRole> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PlayerDefaultRole", action);
        }
        else
        {
            UnregistHandler("PlayerDefaultRole", action);
        }
    }

    /// <summary>
    /// Garments arrive as a list, so one call can update several RoleGarment entries.
    /// </summary>
    public void PushRoleGarmentUpdate(Action<List<RoleGarment>> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushRoleGarmentUpdate", action);
        }
        else
        {
            UnregistHandler("PushRoleGarmentUpdate", action);
        }
    }

    /// <summary>
    /// Equipment arrives as a List&lt;RoleEquip&gt;, mirroring the garment push above.
    /// </summary>
    public void PushRoleEquip(Action<List<RoleEquip>> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushRoleEquip", action);
        }
        else
        {
            UnregistHandler("PushRoleEquip", action);
        }
    }

    /// <summary>
    /// A List&lt;DollHouseItem&gt; per call.
    /// </summary>
    public void PushDollHouseItemUpdate(Action<List<DollHouseItem>> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushDollHouseItemUpdate", action);
        }
        else
        {
            UnregistHandler("PushDollHouseItemUpdate", action);
        }
    }

    /// <summary>
    /// One LastingInfo per call.
    /// </summary>
    public void PushLastingInfo(Action<LastingInfo> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushLastingInfo", action);
        }
        else
        {
            UnregistHandler("PushLastingInfo", action);
        }
    }

    /// <summary>
    /// One RedPointInfo per call.
    /// </summary>
    public void PushRedPoint(Action<RedPointInfo> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushRedPoint", action);
        }
        else
        {
            UnregistHandler("PushRedPoint", action);
        }
    }

    /// <summary>
    /// The list form of friend help; PushFriendHelpOne below carries a single FriendHelpInfo under
    /// its own key, so list and single pushes need separate handlers.
    /// </summary>
    public void PushFriendHelp(Action<List<FriendHelpInfo>> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushFriendHelp", action);
        }
        else
        {
            UnregistHandler("PushFriendHelp", action);
        }
    }

    /// <summary>
    /// The single-entry form, registered independently of PushFriendHelp.
    /// </summary>
    public void PushFriendHelpOne(Action<FriendHelpInfo> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushFriendHelpOne", action);
        }
        else
        {
            UnregistHandler("PushFriendHelpOne", action);
        }
    }

    /// <summary>
    /// One PlayerFeedbackInfo per call.
    /// </summary>
    public void PushFeedback(Action<PlayerFeedbackInfo> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushFeedback", action);
        }
        else
        {
            UnregistHandler("PushFeedback", action);
        }
    }

    /// <summary>
    /// The payload is a plain string handed to the handler as is.
    /// </summary>
    public void PushUserEvent(Action<string> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushUserEvent", action);
        }
        else
        {
            UnregistHandler("PushUserEvent", action);
        }
    }

    /// <summary>
    /// Uses the same TalkMessage type as PushTalkMessage, but the keys differ, so a handler added
    /// here sees only "PushUserSpeak" pushes.
    /// </summary>
    public void PushUserSpeak(Action<TalkMessage> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushUserSpeak", action);
        }
        else
        {
            UnregistHandler("PushUserSpeak", action);
        }
    }

    /// <summary>
    /// One PvpMatchRoom per call.
    /// </summary>
    public void PushRoomUpdate(Action<PvpMatchRoom> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushRoomUpdate", action);
        }
        else
        {
            UnregistHandler("PushRoomUpdate", action);
        }
    }

    /// <summary>
    /// The payload is a single bool.
    /// </summary>
    public void PushPvpMatchEnd(Action<bool> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushPvpMatchEnd", action);
        }
        else
        {
            UnregistHandler("PushPvpMatchEnd", action);
        }
    }

    /// <summary>
    /// One PvpMatchInfo per call.
    /// </summary>
    public void PushPvpMatchFightInfo(Action<PvpMatchInfo> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushPvpMatchFightInfo", action);
        }
        else
        {
            UnregistHandler("PushPvpMatchFightInfo", action);
        }
    }

    /// <summary>
    /// One WorldChatMessage per call.
    /// </summary>
    public void PushWorldChatMessage(Action<WorldChatMessage> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushWorldChatMessage", action);
        }
        else
        {
            UnregistHandler("PushWorldChatMessage", action);
        }
    }

    /// <summary>
    /// The second TalkMessage push, kept apart from PushUserSpeak by its key.
    /// </summary>
    public void PushTalkMessage(Action<TalkMessage> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushTalkMessage", action);
        }
        else
        {
            UnregistHandler("PushTalkMessage", action);
        }
    }
}
