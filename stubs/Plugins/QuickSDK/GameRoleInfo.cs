// Stand-in for QuickSDK's role data (quicksdk.GameRoleInfo): the player's role as the game reports
// it to the SDK with updateRoleInfoWith and pay.
namespace quicksdk
{
    public partial class GameRoleInfo
    {
        public string serverName;
        public string serverID;
        public string gameRoleName;
        public string gameRoleID;
        public string gameRoleLevel;
        public string gameRoleBalance;
        public string vipLevel;
        public string partyName;
    }
}
