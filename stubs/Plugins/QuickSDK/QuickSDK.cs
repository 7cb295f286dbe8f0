// Stand-in for the QuickSDK channel SDK (quicksdk.QuickSDK). There is no channel here: init
// succeeds, pay answers unpaid, logout and exit succeed, and no optional function (user center,
// the channel's own exit dialog) exists. Login opens the channel's login screen, which is the
// device's: its answer is the message the player sends the listener (see QuickSDKListener). Each
// answer reaches the listener at the next frame as a message with JSON text, the way the native
// side's UnitySendMessage delivers it. What the game reports (role info) is only logged.
using System.Text;
using quicksdk.SimpleJSON;
using UnityEngine;

namespace quicksdk
{
    public partial class QuickSDK
    {
        private static QuickSDK instance;
        private QuickSDKListener listener;

        /// <summary>
        /// Payment answers unpaid (onPayFailed). Only a test may set this, to have pay answer
        /// onPaySuccess instead.
        /// </summary>
        public static bool testPayAnswersPaid;

        public static QuickSDK getInstance()
        {
            if (instance == null) instance = new QuickSDK();
            return instance;
        }

        public void setListener(QuickSDKListener listener)
        {
            this.listener = listener;
        }

        public void init()
        {
            Answer("onInitSuccess");
        }

        /// <summary>Opens the channel's login screen; the account chosen there answers the listener.</summary>
        public void login()
        {
            Debug.Log("QuickSDK stand-in: login screen opened");
        }

        public void logout()
        {
            Answer("onLogoutSuccess");
        }

        public void pay(OrderInfo orderInfo, GameRoleInfo gameRoleInfo)
        {
            Debug.Log("QuickSDK stand-in: pay " + orderInfo.goodsName + " x" + orderInfo.count + " for " + orderInfo.amount
                + " (order " + orderInfo.cpOrderID + ", role " + (gameRoleInfo == null ? "none" : gameRoleInfo.gameRoleID) + ")");
            Answer(testPayAnswersPaid ? "onPaySuccess" : "onPayFailed",
                "orderId", null, "cpOrderId", orderInfo.cpOrderID, "extraParam", orderInfo.extrasParams);
        }

        /// <summary>Without a channel exit dialog the game asks the player itself, so exit goes ahead.</summary>
        public void exit()
        {
            Answer(isChannelHasExitDialog() ? "onExitFailed" : "onExitSuccess");
        }

        public bool isChannelHasExitDialog()
        {
            return false;
        }

        public void updateRoleInfoWith(GameRoleInfo gameRoleInfo, bool isCreate)
        {
            Debug.Log("QuickSDK stand-in: role " + (isCreate ? "created" : "updated") + ": server " + gameRoleInfo.serverID
                + " " + gameRoleInfo.serverName + ", role " + gameRoleInfo.gameRoleID + " " + gameRoleInfo.gameRoleName
                + ", level " + gameRoleInfo.gameRoleLevel + ", vip " + gameRoleInfo.vipLevel);
        }

        /// <summary>The channel's number; 0, since there is no channel.</summary>
        public int channelType()
        {
            return 0;
        }

        /// <summary>The logged-in channel account's id; null, since no channel account logs in.</summary>
        public string userId()
        {
            return null;
        }

        public bool isFunctionTypeSupported(FuncType type)
        {
            return false;
        }

        public void enterUserCenter()
        {
            Debug.Log("QuickSDK stand-in: the channel has no user center");
        }

        /// <summary>Sends the listener a callback with name/value pairs of data, at the next frame.</summary>
        private void Answer(string callback, params string[] data)
        {
            var json = new StringBuilder("{\"callback\":").Append(JSONNode.Quote(callback));
            for (int i = 0; i + 1 < data.Length; i += 2)
            {
                json.Append(',').Append(JSONNode.Quote(data[i])).Append(':').Append(JSONNode.Quote(data[i + 1]));
            }
            string message = json.Append('}').ToString();
            Engine.Post(() =>
            {
                if (listener == null)
                {
                    Debug.LogWarning("QuickSDK stand-in: no listener for " + message);
                    return;
                }
                listener.gameObject.SendMessage(QuickSDKListener.MessageName, message, SendMessageOptions.DontRequireReceiver);
            });
        }
    }
}
