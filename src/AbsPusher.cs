/*
 * Runs delegates passed in by other threads on Unity's main thread, and keeps per-key handler sets
 * in the static NetWorkDictionary.serverPusherHandlerMap. InvokeCallback queues a CoroutineStatus
 * and polls its isDone flag. The coroutine started in the constructor takes a queued item at each
 * frame end and runs it, which sets the flag. The queue and that flag are the state the two
 * threads share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AbsPusher:RemoteContext{
    /// <summary>
    /// One queued call: the handler, its arguments and the done flag that the calling thread polls.
    /// </summary>
    public class CoroutineStatus
    {
        public bool isDone;
        public RemoteHandler rh;
        public List<object> args = new List<object>();

        /// <summary>
        /// Sets isDone even when rh is null, so a null handler still releases the waiting thread.
        /// </summary>
        public void DoInvoke()
        {
            if (rh != null)
            {
                rh.DoInvoke(args);
            }
            isDone = true;
        }
    }

    

    //ctx表示回话
    protected RemoteContext ctx = null;
    protected MonoBehaviour target;

    protected AbsPusher(MonoBehaviour target)
    {
        this.target = target;
        // The drain loop runs on the given MonoBehaviour, so queued calls run only while that
        // object can run coroutines.
        Coroutine c = target.StartCoroutine_Auto(DoCallback());
    }

    private static RemoteContext defaultContext = new DefaultContext();

    /// <summary>
    /// Until SetContext supplies a context, a static DefaultContext shared by all pushers is
    /// returned; passing null brings that fallback back.
    /// </summary>
    public RemoteContext GetContext()
    {
        if (ctx == null)
        {
            return defaultContext;
        }
        return ctx;
    }

    public void SetContext(RemoteContext ctx)
    {
        this.ctx = ctx;
    }

    public BlockQueue<CoroutineStatus> queue = new BlockQueue<CoroutineStatus>();
    /// <summary>
    /// On timeout it returns without cancelling, so the queued handler can still run on a later
    /// frame.
    /// </summary>
    public void InvokeCallback(RemoteHandler rh,List<object> args)
    {
        CoroutineStatus cs = new CoroutineStatus();
        cs.isDone = false;
        cs.rh = rh;        
        cs.args = args;
        queue.Push(cs);

        //可控同步，不然会崩溃，不知道为什么
        System.DateTime now = System.DateTime.Now;

        //最多等待0.5秒，这个函数是后台线程调用
        while (!cs.isDone && System.DateTime.Now.Subtract(now).TotalSeconds < 0.5)
        {
            System.Threading.Thread.Sleep(3);//放弃3毫秒的时间片
        }
        Log.w("InvokeCallback");
    }

    /// <summary>
    /// Marks the call done only at the end of the frame after the handler ran.
    /// </summary>
    protected IEnumerator DoCallback(RemoteHandler rh, CoroutineStatus status)
    {
        rh.DoInvoke(status.args);
        yield return new WaitForEndOfFrame();
        status.isDone = true;
    }

    /// <summary>
    /// Runs at most one queued call per frame end, and never exits.
    /// </summary>
    protected IEnumerator DoCallback()
    {
        while (true)
        {
            if (queue.Count > 0)
            {
                CoroutineStatus cs = queue.NotBlockPeak();
                if (cs != null)
                {
                    cs.DoInvoke();
                }
            }
            yield return new WaitForEndOfFrame();
        }

    }

    /// <summary>
    /// Creates the key's set on first use; a delegate whose wrapper's successCallback equals an
    /// existing entry's is not added again, so registering twice leaves one entry.
    /// </summary>
    protected void RegistHandler(string key, System.Delegate d)
    {
        HashSet<RemoteHandler> set = null;
        bool isExist = NetWorkDictionary.serverPusherHandlerMap.TryGetValue(key, out set);
        if (!isExist)
        {
            set = new HashSet<RemoteHandler>();
            NetWorkDictionary.serverPusherHandlerMap.Add(key, set);
        }
        RemoteHandler rh = new RemoteHandler(d, this);
        RemoteHandler rh2 = find(rh, set);
        if (rh2 == null)
        {
            rh.relatedPusher = this;
            set.Add(rh);
        }
    }

    /// <summary>
    /// reg true subscribes the action under key PushScore; false removes it.
    /// </summary>
    public void PushScore(System.Action<int> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushScore", action);
        }
        else
        {
            UnregistHandler("PushScore", action);
        }
    }


    /// <summary>
    /// Same pattern, but under key PushShowName.
    /// </summary>
    public void Pushtest(System.Action<string> action, bool reg)
    {
        if (reg)
        {
            RegistHandler("PushShowName", action);
        }
        else
        {
            UnregistHandler("PushShowName", action);
        }
    }

    /// <summary>
    /// Unknown keys and unmatched delegates are ignored; matching uses the same successCallback
    /// equality as registration.
    /// </summary>
    protected void UnregistHandler(string action, System.Delegate d)
    {
        HashSet<RemoteHandler> set = null;
        bool isExist = NetWorkDictionary.serverPusherHandlerMap.TryGetValue(action, out set);
        if (!isExist)
        {
            return;
        }
        RemoteHandler rh = new RemoteHandler(d, this);
        RemoteHandler rh2 = find(rh, set);
        if (rh2 != null)
        {
            set.Remove(rh2);//判断存在才移除
        }
    }

    /// <summary>
    /// Linear scan: returns the first entry whose successCallback Equals the probe's, or null for a
    /// null set or no match.
    /// </summary>
    static protected RemoteHandler find(RemoteHandler h, HashSet<RemoteHandler> set)
    {
        if (set == null)
        {
            return null;
        }
        foreach (RemoteHandler item in set)
        {
            if (item.successCallback.Equals(h.successCallback))
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Removes the whole key from the static map, with every handler in it, whichever pusher
    /// registered it.
    /// </summary>
    protected void UnregistAction(string action)
    {
        NetWorkDictionary.serverPusherHandlerMap.Remove(action);
    }
}
