// Stand-in for QuickSDK's listener (quicksdk.QuickSDKListener): the MonoBehaviour the SDK answers.
// The SDK's answers arrive as a message with JSON text (as the native side's UnitySendMessage
// delivers them); the listener reads it and calls the matching method, which the game overrides.
using quicksdk.SimpleJSON;
using UnityEngine;

namespace quicksdk
{
    public abstract partial class QuickSDKListener : MonoBehaviour
    {
        /// <summary>The message the SDK's answers are sent as.</summary>
        internal const string MessageName = "onQuickSDKMessage";

        public abstract void onInitSuccess();

        public abstract void onInitFailed(ErrorMsg message);

        public abstract void onLoginSuccess(UserInfo userInfo);

        public abstract void onLoginFailed(ErrorMsg errMsg);

        public abstract void onLogoutSuccess();

        public abstract void onLogoutFailed();

        public abstract void onPaySuccess(PayResult payResult);

        public abstract void onPayCancel(PayResult payResult);

        public abstract void onPayFailed(PayResult payResult);

        public abstract void onExitSuccess();

        public abstract void onExitFailed();

        /// <summary>
        /// One answer from the SDK: {"callback": name of the method above, and its data:
        /// "errMsg"; "uid", "userName", "token"; or "orderId", "cpOrderId", "extraParam"}.
        /// </summary>
        private void onQuickSDKMessage(string json)
        {
            JSONNode msg = JSONNode.Parse(json);
            string callback = msg["callback"].Value;
            switch (callback)
            {
                case "onInitSuccess": onInitSuccess(); break;
                case "onInitFailed": onInitFailed(new ErrorMsg { errMsg = msg["errMsg"].Value }); break;
                case "onLoginSuccess":
                    onLoginSuccess(new UserInfo
                    {
                        uid = msg["uid"].Value,
                        userName = msg["userName"].Value,
                        token = msg["token"].Value,
                        errMsg = msg["errMsg"].Value
                    });
                    break;
                case "onLoginFailed": onLoginFailed(new ErrorMsg { errMsg = msg["errMsg"].Value }); break;
                case "onLogoutSuccess": onLogoutSuccess(); break;
                case "onLogoutFailed": onLogoutFailed(); break;
                case "onPaySuccess": onPaySuccess(ReadPayResult(msg)); break;
                case "onPayCancel": onPayCancel(ReadPayResult(msg)); break;
                case "onPayFailed": onPayFailed(ReadPayResult(msg)); break;
                case "onExitSuccess": onExitSuccess(); break;
                case "onExitFailed": onExitFailed(); break;
                default:
                    Debug.LogError("QuickSDK: unknown callback '" + callback + "' in " + json);
                    break;
            }
        }

        private static PayResult ReadPayResult(JSONNode msg)
        {
            return new PayResult
            {
                orderId = msg["orderId"].Value,
                cpOrderId = msg["cpOrderId"].Value,
                extraParam = msg["extraParam"].Value
            };
        }
    }
}
