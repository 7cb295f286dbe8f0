// The DataEye stand-in's record of what the game told it (DataEye itself sends its events to its
// servers; here they are kept in memory and logged with Debug.Log).
using System.Collections.Generic;
using UnityEngine;

public static partial class DataEyeLog
{
    private static readonly List<string> records = new List<string>();

    /// <summary>Every call so far, as "Class.method(arg, ...)", oldest first.</summary>
    public static IList<string> Records
    {
        get
        {
            lock (records) return records.ToArray();
        }
    }

    internal static void Record(string call, params object[] args)
    {
        var parts = new string[args.Length];
        for (int i = 0; i < args.Length; i++) parts[i] = args[i] == null ? "null" : args[i].ToString();
        string entry = call + "(" + string.Join(", ", parts) + ")";
        lock (records) records.Add(entry);
        Debug.Log("DataEye: " + entry);
    }
}
