using UnityEngine;

/// <summary>
/// Where the game's data lives: BasePath is the writable folder for downloaded resources and
/// configs (persistentDataPath), streamingAssetsPath the URL of the files shipped with the app,
/// which is read through WWW (on Android it is inside the package).
/// </summary>
public static class XmlUtils
{
    public static string BasePath
    {
        get { return Application.persistentDataPath + "/"; }
    }

    public static string streamingAssetsPath
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return Application.streamingAssetsPath + "/";
            }
            return "file://" + Application.streamingAssetsPath + "/";
        }
    }
}
