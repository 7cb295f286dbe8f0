/*
 * Decodes one received payload by moving a cursor forward through a byte array. Fixed-size values
 * come from ReadSize, and strings, lists and dictionaries carry a length from ReceiveLength.
 * ReceiveObj dispatches by type and builds Complex objects by reflection, and those objects read
 * their own fields through this same reader. Every read advances the shared cursor, so callers
 * must request fields in exactly the order they were written, or all later fields shift.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ConsoleApplication1;
using System.Text;
using System.Globalization;

public class ReceiveMsg
{
    public byte[] msg;

    /// <summary>
    /// Index of the next unread byte; within this class only ReadSize advances it.
    /// </summary>
    public int cur;

    int segment = 0;

    public ReceiveMsg(byte[] msg)
    {
        this.msg = msg;

        Log.d("READ:");
        Log.dl(msg);
    }

    byte [] ReadSize(int size)
    {
        // Bad sizes are rejected before cur is touched, so a failed read leaves the cursor in
        // place: with 10 bytes and cur at 8, ReadSize(4) throws and cur stays 8.
        if (size < 0 || size > msg.Length - cur)
        {
            throw new IndexOutOfRangeException();
        }
        byte[] ret = new byte[size];
        Array.Copy(msg, cur, ret, 0, size);
        cur += size;
        return ret;
    }

    /// <summary>
    /// Floats and doubles travel as UTF-8 text with a length prefix, not as raw bytes. Parsing
    /// uses the invariant culture, so the decimal separator does not depend on the device.
    /// </summary>
    public float ReceiveFloat()
    {
        string str = ReceiveString();
        return float.Parse(str, CultureInfo.InvariantCulture);
    }

    public double ReceiveDouble()
    {
        string str = ReceiveString();
        return double.Parse(str, CultureInfo.InvariantCulture);
    }

    public short ReceiveShort()
    {
        byte[] arr = ReadSize(2);
        // The false flag is passed to every TypeConvert call in this class, so all numeric fields
        // share one byte order.
        short num = TypeConvert.getShort(arr, false);
        return num;
    }

    public int ReceiveInt()
    {
        byte[] arr = ReadSize(4);
        int num = TypeConvert.getInt(arr, false);
        return num;
    }

    public long ReceiveLong()
    {
        byte[] arr = ReadSize(8);
        long num = TypeConvert.getLong(arr, false);
        return num;
    }

    public bool ReceiveBool()
    {
        byte[] arr = ReadSize(1);
        bool ret = TypeConvert.getBool(arr, false);
        return ret;
    }

    public byte ReceiveByte()
    {
        byte[] arr = ReadSize(1);
        byte num = TypeConvert.getByte(arr, false);
        return num;
    }

    public string ReceiveString()
    {
        int size = ReceiveLength();
        byte[] arr = ReadSize(size);
        var str = Encoding.UTF8.GetString(arr);
        return str;
    }

    public string ReceiveStringX()
    { 
        int size = ReceiveLength();

        byte[] arr = ReadSize(size);

        var str = Encoding.UTF8.GetString(arr);
        return str;
    }

    /// <summary>
    /// Matches ReceiveObj except that it never pauses; nested list and dictionary elements still go
    /// through ReceiveObj.
    /// </summary>
    public object ReceiveObjPartiable(Type c)
    {
        if (c == typeof(int))
        {
            int ret = ReceiveInt();
            return ret;
        }
        else if (c == typeof(float))
        {
            return ReceiveFloat();
        }
        else if (c == typeof(string))
        {
            return ReceiveString();
        }
        else if (c == typeof(bool))
        {
            return ReceiveBool();
        }
        else if (c == typeof(long))
        {
            return ReceiveLong();
        }
        else if (c.IsSubclassOf(typeof(Complex)))
        {
            // Each nested object is preceded by a one-byte presence flag; false returns null and
            // reads nothing further for it.
            bool have = ReceiveBool();
            if (!have)
            {
                return null;
            }
            object ret = Activator.CreateInstance(c);
            Complex ret2 = (Complex)ret;
            ret2.Read(this);
            return ret2;
        }
        else if (c.Name == typeof(List<>).Name)
        {
            Type innerType = c.GetGenericArguments()[0];
            return ReceiveList(innerType);
        }
        else if (c.Name == typeof(Dictionary<int, int>).Name)
        {
            Type keyType = c.GetGenericArguments()[0];
            Type valueType = c.GetGenericArguments()[1];
            return ReceiveDict(keyType, valueType);
        }
        else if (c == typeof(byte))
        {
            byte ret = ReceiveByte();
            return ret;
        }
        // An unrecognised type returns null without consuming any bytes, so the cursor does not
        // move for it.
        return null;
    }

    public object ReceiveObj(Type c)
    {
        if (c == typeof(int))
        {
            int ret = ReceiveInt();
            return ret;
        }
        else if (c == typeof(float))
        {
            return ReceiveFloat();
        }
        else if (c == typeof(string))
        {
            return ReceiveString();
        }
        else if (c == typeof(bool))
        {
            return ReceiveBool();
        }
        else if (c == typeof(long))
        {
            return ReceiveLong();
        }
        else if (c.IsSubclassOf(typeof(Complex)))
        {
            // While other network messages are waiting, a worker thread sleeps 5 ms each time the
            // cursor passes another 500 bytes, which spreads a large decode over time; the main
            // thread never sleeps here.
            if (Global.cacheStrategry.HasNetMessageWait())
            {
                int calSegment = cur / 500;
                // segment rises by only one per call, so if cur jumps from 300 to 1600 (calSegment
                // 3), the following Complex reads each advance it one step until it reaches 3.
                if (calSegment > segment)
                {
                    segment++;
                    if (System.Threading.Thread.CurrentThread.ManagedThreadId != Global.MainThreadId)
                    {
                        System.Threading.Thread.Sleep(5);
                    }
                }
            }
            bool have = ReceiveBool();
            if (!have)
            {
                return null;
            }
            object ret = Activator.CreateInstance(c);
            Complex ret2 = (Complex)ret;
            ret2.Read(this);

            return ret2;
        }
        else if (c.Name == typeof(List<>).Name)
        {
            Type innerType = c.GetGenericArguments()[0];
            return ReceiveList(innerType);
        }
        else if (c.Name == typeof(Dictionary<int, int>).Name)
        {
            Type keyType = c.GetGenericArguments()[0];
            Type valueType = c.GetGenericArguments()[1];
            return ReceiveDict(keyType, valueType);
        }
        else if (c == typeof(byte))
        {
            byte ret = ReceiveByte();
            return ret;
        }
        return null;
    }

    public IDictionary ReceiveDict(Type kt, Type vt)
    {
        int count = ReceiveLength();
        // The dictionary type is built at run time from the requested key and value types, so the
        // result can be cast to the concrete Dictionary.
        Type mapType = typeof(Dictionary<, >).MakeGenericType(new Type[]{ kt, vt});
        // creating instance
        object map = Activator.CreateInstance(mapType);
        IDictionary map2 = map as IDictionary;
        for (int i = 0; i < count; i++)
        {
            object key = ReceiveObj(kt);
            object val = ReceiveObj(vt);
            // IDictionary.Add throws on a repeated key, or on a null key such as an absent Complex
            // key, and that aborts the whole read.
            map2.Add(key, val);
            Log.b(key + ":" + val);
        }
        return map2;
    }

    public IList ReceiveList(Type c)
    {
        // A count of 0 yields an empty list rather than null; absent Complex elements are added as
        // null entries.
        int count = ReceiveLength();
        Type listType = typeof(List<>).MakeGenericType(new Type[] { c });
        object list = Activator.CreateInstance(listType);
        IList list2 = list as IList;

        for (int i = 0; i < count; i++)
        {
            object item = ReceiveObj(c);
            list2.Add(item);
        }
        return list2;
    }
    
    public int ReceiveLength()
    {
        // A length takes one to three bytes. A first byte up to 0x7f is the value itself, so 5
        // reads as 5. Above that, its low seven bits form the high part: 0x81 then 0x05 gives 1 *
        // 128 + 5 = 133. A third byte is read only when the second is also above 0x7f.
        byte c1 = ReceiveByte();
        if (c1 <= 0x7f)
        {
            return c1;
        }
        else
        {
            int ret1 = c1 & 0x7f;
            byte c2 = ReceiveByte();
            if (c2 <= 0x7f)
            {
                int ret2 = ret1 * 128 + c2;
                return ret2;
            }
            else
            {
                byte c3 = ReceiveByte();
                int ret3 = ret1 * 128 * 128 + c2 * 128 + c3;
                return ret3;
            }
        }
    }
    
    public byte[] GetAll()
    {
        // Returns the reader's own array, not a copy, so any change to it is seen by later reads.
        return msg;
    }
}
