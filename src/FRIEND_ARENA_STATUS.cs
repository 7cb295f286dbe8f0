/// <summary>
/// PlayerFriendInfo.state values of the friend search list. APPLY_FRIEND marks a player who already
/// has a friend request from us: 44, the state OtherPlayerInfoView shows as "applied"
/// (Common.Relation.Applying).
/// </summary>
public enum FRIEND_ARENA_STATUS
{
    APPLY_FRIEND = 44,
}
