// Stand-in for QuickSDK's optional channel functions (quicksdk.FuncType), asked about with
// QuickSDK.isFunctionTypeSupported.
namespace quicksdk
{
    public enum FuncType
    {
        QUICK_SDK_FUNC_TYPE_ENTER_USER_CENTER
    }
}
