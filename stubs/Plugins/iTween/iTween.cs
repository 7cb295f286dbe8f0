// Stand-in for iTween: ValueTo with a float from/to, run by an iTween component added to the target
// GameObject, which sends the "onupdate" message with each value and "oncomplete" at the end to
// the target, then removes itself; and Hash, which builds the argument table.
using System;
using System.Collections;
using UnityEngine;

public partial class iTween : MonoBehaviour
{
    private float from;
    private float to;
    private float time;
    private float delay;
    private string onUpdate;
    private string onComplete;
    private float elapsed;
    private bool finished;

    /// <summary>
    /// Tweens a float from "from" to "to" over "time" seconds, or at "speed" units a second, after
    /// "delay" seconds (iTween's defaults: 1 second, no delay, ease out expo).
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Hashtable a = Lowered(args);
        if (!a.ContainsKey("from") || !a.ContainsKey("to"))
        {
            Debug.LogError("iTween Error: ValueTo() requires a 'from' and 'to' value.");
            return;
        }
        var tween = target.AddComponent<iTween>();
        tween.from = Convert.ToSingle(a["from"]);
        tween.to = Convert.ToSingle(a["to"]);
        if (a.ContainsKey("speed"))
        {
            tween.time = Math.Abs(tween.to - tween.from) / Convert.ToSingle(a["speed"]);
        }
        else
        {
            tween.time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
        }
        tween.delay = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f;
        tween.onUpdate = a["onupdate"] as string;
        tween.onComplete = a["oncomplete"] as string;
    }

    /// <summary>A table from alternating names and values.</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table.Add(args[i], args[i + 1]);
        }
        return table;
    }

    private static Hashtable Lowered(Hashtable args)
    {
        var a = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        return a;
    }

    private static float EaseOutExpo(float t)
    {
        return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
    }

    private void Update()
    {
        if (finished) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float percent = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
        float value = from + (to - from) * EaseOutExpo(percent);
        if (onUpdate != null) gameObject.SendMessage(onUpdate, value, SendMessageOptions.DontRequireReceiver);
        if (percent >= 1f)
        {
            finished = true;
            if (onComplete != null) gameObject.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
            Destroy(this);
        }
    }
}
