/*
 * Tests DbUtil persistence: Start loads a saved Hello and logs each key and value, while kk builds
 * and saves a sample dictionary.
 */
using System;
using UnityEngine;
using ConsoleApplication1;
using System.Collections.Generic;

public class TestTransfer : MonoBehaviour 
{

    public void Start()
    {

        ff();
    }

    void kk()
    {
        Hello hh = new Hello();
        hh.dict.Add("aaa","bb34b");
        hh.dict.Add("asf","bbwb");
        hh.dict.Add("erg", "werhg");
        hh.dict.Add("erh", "refgq");
        hh.dict.Add("erwg", "bb1b");
        DbUtil.Save<Hello>(hh);
    }
    void ff()
    {
        Hello hh = DbUtil.Load<Hello>();
        foreach (String key in hh.dict.Keys)
        {
            Log.b(key + ":" + hh.dict[key]);
        }
    }

    public void ffff(bool list)
    {
        Debug.Log("OOOOKKKKK");
    }
    /// <summary>
    /// Read must mirror Write: the dictionary written by msg.Send is read back by its runtime type
    /// and replaces the current one.
    /// </summary>
    public class Hello : Complex
    {
        public Dictionary<String, String> dict = new Dictionary<string, string>();
        public override void Read(ReceiveMsg rm)
        {
            dict = (Dictionary<String, String>)rm.ReceiveObj(dict.GetType());
        }

        public override void Write(Message msg)
        {
            msg.Send(dict);
        }
    }
}
