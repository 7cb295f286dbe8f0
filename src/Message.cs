/*
 * Builds an outgoing packet. Each Send overload appends one byte chunk to onceSend and adds its
 * size to totalLength, and strings go as UTF-8 behind a variable-length size. Send(object)
 * dispatches on runtime type, recursing into lists, dictionaries and Complex values. Format then
 * prepends a 4-byte total that counts itself, flattens the chunks into one array and clears the
 * buffer, so one Message can build successive packets; FormatLocal flattens the same way without
 * the header.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ConsoleApplication1;
using UnityEngine;
///------------
///消息的格式
///
///[int长度|int消息ID|int方法ID(命名规范：类型+方法名，类型暂时不用处理)|方法参数]
///

public class Message
{
	public bool isReconnectMsg = false;

	public Route route;
    //发出后存储的id  方便绑定返回的关系
    public int msgId;
    
    public int autoRetryCount = 0;	


    //数据包长度
	private int totalLength;
    //发出的东西
	public List<byte[]> onceSend = new List<byte[]>();

	public string remoteFuncName;

    public Message()
    {
		totalLength = 0;
    }



    public void Send(bool data)
    {
        // Booleans travel as one byte, 1 or 0; Send(object) reuses this byte as a presence flag
        // for null and Complex values.
        Send(data ? (byte)1 : (byte)0);
    }



	public void Send(byte data){
		byte[] list = new byte[] {data};
		onceSend.Add(list);
		totalLength += list.Length;
	}

    public  void Send(float data)
    {
        // Floats go as invariant-culture text so the decimal separator never depends on locale:
        // 1.5f becomes length byte 3 followed by "1.5".
        Send(data.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

	public  void Send(short data)	{
		byte[] list = TypeConvert.getBytes(data, false);
		onceSend.Add(list);
		totalLength += list.Length;
	}

    public void Send(long data)
	{
       
        byte[] list = TypeConvert.getBytes(data, false);
        onceSend.Add(list);

        totalLength += list.Length;
    }

    public void  Send(int data)
	{
		byte[] list = TypeConvert.getBytes(data, false);
		onceSend.Add(list);

		totalLength += list.Length;
	}

	//数据长度+数据
	public void Send(string data){
		byte[] list = System.Text.Encoding.UTF8.GetBytes(data);
		SendLength(list.Length);
		onceSend.Add(list);

		totalLength += list.Length;
	}

    public void SendLength(int length)
	{

        // Seven bits per byte, with the high bit set on every byte but the last. Example: 300
        // gives 300/128 = 2 and 300%128 = 44, sent as 130 (2|128) then 44.
        if(length <= 127)//1个字节表示   1111111
        {
            byte l = (byte)length;
            Send(l);
        }
        else if(length <= 16129) // 2个字节表示   1111111 1111111
        {
            int l1 = length / 128;
            int l2 = (length % 128);

            l1 |= 128;

            Send((byte)l1);
            Send((byte)l2);

        }else if(length <= 2048383)//3个字节表示   1111111 1111111 1111111
        {
            // Example: 20000 gives 1, 28 and 32, sent as 129, 156, 32.
            int l1 = length / 128 / 128;
            int l2 = (length % (128 * 128) / 128);
            int l3 = (length  % 128);

            l1 |= 128;
            l2 |= 128;

            Send((byte)l1);
            Send((byte)l2);
            Send((byte)l3);
        }
    }



    public void Send(object c)
	{
        // Null writes a single false byte, matching the true byte written before a Complex value.
        if (c == null)
        {
            Send(false);
            return;
        }
		Type type = c.GetType();
		if (type == typeof(int))
		{
			Send((int)c);
		}
		else if (type == typeof(float))
		{
			Send((float)c);
		}

		else if (c.GetType() == typeof(string))
		{
            Send((string)c);
		}
		else if (c.GetType() == typeof(bool))
		{
            Send((bool)c);
		}
		else if (c.GetType() == typeof(long))
		{
            Send((long)c);
		}
		else if (c.GetType().Name == typeof(List<>).Name)
		{
			// Matching on Type.Name ("List`1") accepts a List of any element type, and each
			// element goes through Send(object).
			SendList((System.Collections.IList)c);
		}
        else if (c.GetType().Name == typeof(Dictionary<int, int>).Name)
        {
            // The Name check compares only "Dictionary`2", so a Dictionary with any key and value
            // types takes this branch.
            SendDict((System.Collections.IDictionary)c);
        }
        else if (typeof(Complex).IsAssignableFrom(c.GetType()))
        {
            Send(true);
            Complex co = (Complex)c;
            co.Write(this);
        }
	}

	public void SendList(System.Collections.IList list)
	{
		// The count goes first so the reader knows how many items follow.
		SendLength(list.Count);
		foreach (object item in list)
		{
			Send(item);
		}
	}

    public void SendDict(System.Collections.IDictionary dict)
    {
        SendLength(dict.Count);

        foreach (object key in dict.Keys)
        {
            object value = dict[key];
            // Entries alternate key, value, key, value, each sent through Send(object).
            Send(key);
            Send(value);
        }
	}


    //需要格式化了[#数据长度#,数据1,数据2,数据3]
    public byte[] Format()
	{
        //加4 是包体头占的位置
		this.totalLength += 4;
		// The header value includes its own 4 bytes: a lone Send(true) yields header 5 and a
		// 5-byte array.
		byte[] totalLength = TypeConvert.getBytes(this.totalLength, false);
		onceSend.Insert(0, totalLength); //拼接包体包头

		int i = 0;
		byte[] all = new byte[this.totalLength];
		foreach (byte[] b in onceSend)
		{
			foreach (byte one in b)
			{
				all[i] = one;
				i++;
			}
		}

		// Resetting lets the same Message start a fresh packet; calling Format again with no new
		// Sends gives a bare 4-byte header of value 4.
		this.totalLength = 0;
		onceSend.Clear();

		return all;
	}

    // 获取不带包头的字节数组
	public byte[] FormatLocal()
	{
		byte[] totalLength = TypeConvert.getBytes(this.totalLength, false);

		int i = 0;
		byte[] all = new byte[this.totalLength];
		foreach (byte[] b in onceSend)
		{
			foreach (byte one in b)
			{
				all[i] = one;
				i++;
			}
		}

		this.totalLength = 0;
		onceSend.Clear();

		return all;
	}




}
