namespace Common
{
    /// <summary>
    /// The relation between the player and another player (PlayerFriendInfo.state,
    /// OtherPlayerAndFriend.state). OtherPlayerInfoView gives three of the numbers: 40 is a friend,
    /// 43 is no relation yet (the "add friend" button) and 44 a request sent by us. Accepting (a
    /// request to us, waiting for our answer) and Applied (a request to us that we refused,
    /// FriendsItem.CallBackReject) take the two numbers between; which one is which is not written
    /// in the client.
    /// </summary>
    public enum Relation
    {
        Accepted = 40,
        Accepting = 41,
        Applied = 42,
        CannotAccost = 43,
        Applying = 44,
    }
}
