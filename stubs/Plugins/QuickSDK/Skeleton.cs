using UnityEngine;
namespace quicksdk { public class QuickSDK {} public class GameRoleInfo {} public class OrderInfo {} public enum FuncType {}
public abstract class QuickSDKListener : MonoBehaviour {
 public abstract void onInitSuccess(); public abstract void onInitFailed(ErrorMsg message); public abstract void onLoginSuccess(UserInfo userInfo); public abstract void onLoginFailed(ErrorMsg errMsg);
 public abstract void onLogoutSuccess(); public abstract void onLogoutFailed(); public abstract void onPaySuccess(PayResult payResult); public abstract void onPayCancel(PayResult payResult); public abstract void onPayFailed(PayResult payResult);
 public abstract void onExitSuccess(); public abstract void onExitFailed(); } }
namespace quicksdk.SimpleJSON { public class JSONNode { public static JSONNode Parse(string s) { throw new System.NotImplementedException(); } } }
