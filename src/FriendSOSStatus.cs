/// <summary>
/// PlayerFriendInfo.sosStatus, the friend's doll house help state. 0 is no call for help
/// (FriendHouseInfo shows "go to his house"); 1 and 2 show the SOS mark, and 2 also plays its
/// tween. MainDollHouseView lists friends by sosStatus from high to low, the order FriendsView
/// gives as WAIT_FROM_HELP, WAIT_TO_HELP, DISABLED.
/// </summary>
public enum FriendSOSStatus
{
    DISABLED = 0,
    WAIT_TO_HELP = 1,
    WAIT_FROM_HELP = 2,
}
