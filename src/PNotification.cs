/*
 * A lazily created singleton that forwards local notification requests to methods on the current
 * Android activity through Unity's JNI bridge; sendMessage and sendMessageDelay only log on other
 * platforms.
 */
using UnityEngine;
public class PNotification {

    private static PNotification _instance;
    public static PNotification instance
    {
        get
        {
            if (_instance == null)
                _instance = new PNotification();

            return _instance;
        }
    }

    public void sendMessage(string title, string context, long delay, int ID)
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            sendMessageAndroidHD(title,context, delay, ID);
        }
        else
        {
            Debug.Log(Application.platform + " : was  not  fix ");
        }

    }
    public void sendMessageDelay(string tickerText, string title, string context, int delay, int ID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The activity object comes from UnityPlayer.currentActivity, so the named Java method
            // must exist on the game's activity class.
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("PNotification_SendMessageDelay", tickerText, title, context, delay, ID);
        }
        else
        {
            Debug.Log(Application.platform + " : was  not  fix ");
        }

    }
    public void sendMessageAfterConnect()
    {
    }
    private void sendMessageAndroid(string tickerText, string title, string context, int delay, int ID)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("PNotification_SendMessage", tickerText, title, context, delay, ID);
    }
    public void sendMessageAndroidHD(string title, string context, long delay, int ID)
    {
        Debug.Log("************sendMessageAndroidHD");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The HD call takes a different argument order: the ID converted to a string, the delay as
        // a long, then title and text, with no ticker text.
        jo.Call("PNotification_SendMessageHD",ID+string.Empty, delay, title, context);
    }


    //===========not  cross
    private void SendMessageImmediately(string title, string context)
    {
        // These helpers use the title as ticker text and pick an ID with Random.Range, which
        // excludes the upper bound for ints, so IDs fall in 200000 to 7999999.
        sendMessageAndroid(title, title, context, 0,Random.Range(200000, 8000000));
    }

    private void SendMessageDelay(string title, string context,int delay)
    {
        sendMessageAndroid(title, title, context, delay, Random.Range(200000, 8000000));
    }
    private void SendMessageDelayDefinedType(string title, string context, int delay,int type)
    {
        // Here the caller's type becomes the notification ID.
        sendMessageAndroid(title, title, context, delay, type);
    }
}
