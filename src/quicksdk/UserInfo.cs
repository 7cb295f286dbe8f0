/*
 * User identity fields plus the inherited errMsg for reporting failures.
 */
namespace quicksdk
{
    public class UserInfo : ErrorMsg
    {
        public string uid;
        public string userName;
        public string token;
    }
}
