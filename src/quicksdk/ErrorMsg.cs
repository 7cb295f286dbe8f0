/*
 * Carries an error message; UserInfo derives from it, so its instances carry errMsg too.
 */
namespace quicksdk
{
    public class ErrorMsg
    {
        public string errMsg;
    }
}
