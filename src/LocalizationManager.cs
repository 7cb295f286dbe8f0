using System.Collections.Generic;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The game's texts by key, read once from Localization.txt in the app's streaming assets: one
/// "key=text" a line, where "\n" in a text is a line break and lines starting with "#" are
/// comments. A key without a text gives the key itself. Get with arguments fills the text's {0},
/// {1}... places.
/// </summary>
public class LocalizationManager
{
    private static LocalizationManager instance;

    private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

    public static LocalizationManager GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalizationManager();
            }
            return instance;
        }
    }

    private LocalizationManager()
    {
        // The file is read through WWW, as the app's streaming assets may sit inside its package.
        WWW www = new WWW(XmlUtils.streamingAssetsPath + "Localization.txt");
        while (!www.isDone)
        {
            Thread.Sleep(1);
        }
        if (www.error != null)
        {
            Debug.LogError("Localization.txt: " + www.error);
            return;
        }
        foreach (string line in Encoding.UTF8.GetString(www.bytes).Split('\n'))
        {
            int eq = line.IndexOf('=');
            if (line.StartsWith("#") || eq <= 0)
            {
                continue;
            }
            texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
        }
    }

    public string Get(string key)
    {
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }

    public string Get(string key, params object[] args)
    {
        return string.Format(Get(key), args);
    }
}
