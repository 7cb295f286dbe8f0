using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Collections;

public class DbUtil {
	public const string fileSuffix=".xml";

    public static string path = XmlUtils.BasePath;
    public static string RES_BASE_PATH = XmlUtils.BasePath + RES_PREFIX;
    public static string XML_BASE_PATH = RES_BASE_PATH + "Xml/";
	public const string MIRROR_RES_PREFIX = "Mirror/Res/";
    public const string RES_PREFIX = "Res/";

	public static byte[] Encode<T> (T o) where T:ConsoleApplication1.Complex {
		Message msg = new Message ();
		msg.Send (o);
		byte[] bts=msg.FormatLocal();
		return bts;
	}
	
	public static byte[] EncodeList<T> (List<T> o) where T:ConsoleApplication1.Complex {
		Message msg = new Message ();
		msg.SendList (o);
		byte[] bts=msg.FormatLocal();
		return bts;
	}	
	
	public static T Decode<T> (byte[] bts) where T:ConsoleApplication1.Complex{
		ReceiveMsg rm=new ReceiveMsg(bts);
		T o=(T)rm.ReceiveObj(typeof(T));
		return o;
	}
	
	public static void Save<T>(T obj)where T:ConsoleApplication1.Complex
	{
		Save<T>(obj,string.Empty,string.Empty);
	}
	
	
	public static void Save<T>(byte[] bts, string key = "") {
		try
		{
			string fileName =typeof(T).Name+key;

            fileName = path + fileName + fileSuffix;

			Log.i("Write to "+fileName);
			File.WriteAllBytes(fileName,bts);
		}
		catch(Exception e)
		{
			throw e;
		}
	}
	
	public static byte[] Save<T>(T obj,string key, string saveName="")where T:ConsoleApplication1.Complex{
	    try
		{
			string fileName=obj.GetType().Name+key;
			if(saveName!=string.Empty)
				fileName=saveName;
            if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);

			}
			bool isHaveSuffix = Path.GetExtension(fileName).Equals(fileSuffix);
            string suffix = isHaveSuffix ? string.Empty : fileSuffix;
            fileName = path + fileName + suffix;
			byte[] bts= Encode<T>(obj);
			Log.i("Write to "+fileName);
			Log.i(bts);
			File.WriteAllBytes(fileName,bts);
			return bts;
		}
		catch(Exception e)
		{
			throw e;
		}
	}
	
	
	public static byte[] SaveList<T> (List<T> obj,string key) where T:ConsoleApplication1.Complex
	{
		try
		{
			string fileName=key;
			if(!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			bool isHaveSuffix = Path.GetExtension(fileName).Equals(fileSuffix);
			string suffix = isHaveSuffix?string.Empty: fileSuffix;
			fileName=path+fileName+suffix;
			byte[] bts= EncodeList<T>(obj);
			Log.i("Write to "+fileName);
			Log.i(bts);
			File.WriteAllBytes(fileName,bts);
			return bts;
		}
		catch(Exception e)
		{
			throw e;
		}
	}


	public static T Load<T>() where T:ConsoleApplication1.Complex{
		return Load<T>(string.Empty);
	}
	
	public static T Load<T>( string key) where T: ConsoleApplication1.Complex{
		try
		{
			string name=typeof(T).Name+key;
            name = XML_BASE_PATH + name + fileSuffix;
            Log.i("Load from " + name);
			if(!File.Exists(name)){
				return LoadFromAssets<T>(key);
			}
			byte[] bts=File.ReadAllBytes(name);	
			Log.i(bts);
			T o= Decode<T>(bts);
			return o;
		}catch(Exception e){
			Log.e (e);
			return null;
		}
		
	}

	public static byte[] LoadTxt<T> (string key) where T:ConsoleApplication1.Complex {
		try
		{
			string name =typeof(T).Name+key;
            if (Global.isDevelopeMode)
                name = Application.dataPath + "/Resources/Res/Xml/" + name + fileSuffix;
            else
                name = XML_BASE_PATH + name + fileSuffix;
            Log.i("Load from " + name);
#if UNITY_IOS || UNITY_EDITOR
			if(!File.Exists(name)){
				return new byte[0];
			}
#endif
			byte[] bts=File.ReadAllBytes(name);
			Log.i(bts);
			return bts;
		}catch(Exception e){
			return new byte[0];			
		}
	}
	
	public static T LoadFromAssets<T>(string key) where T:ConsoleApplication1.Complex{
        try
        {

            string name = typeof(T).Name + key;
            string wwwName = XmlUtils.streamingAssetsPath + name + fileSuffix;
            WWW www = new WWW(wwwName);
            if (www.error != null)
            {
                Debug.Log("www error:" + www.error);
            }
            while (!www.isDone)
            {
                if (www.error != null)
                {
                    break;
                }
            }
            byte[] bts = www.bytes;
            T o = Decode<T>(bts);
            return o;
        }
        catch (Exception e)
        {
            throw e;
        }
	}
	
	
	public static ConfigFile<T> LoadConfigInData<T>()where T:ConsoleApplication1.Complex
	{
		try{
			string fileName =typeof(T).Name;
            fileName = path +  fileName+ fileSuffix;
            Debug.LogError("path is : " + fileName);
			if(!File.Exists(fileName)){
				return null;
			}
			Log.w("Load from "+fileName);
			byte[] bts=File.ReadAllBytes(fileName);	
			return Decode<ConfigFile<T>>(bts);
		}catch(Exception e){
			Log.e (e);
			return null;
		}
	}
	
	
	
	public static ConfigFile<T> LoadConfig<T>()where T:ConsoleApplication1.Complex
	{
		try{
			string fileName =typeof(T).Name;
            if (Global.isDevelopeMode)
                fileName = Application.dataPath + "/Resources/Res/Xml/" + fileName + fileSuffix;
            else
                fileName = XML_BASE_PATH + fileName + fileSuffix;
			if(!File.Exists(fileName)){
			    return  LoadConfigFromAssets<T>();
			}
			Log.w("Load from "+fileName);
			byte[] bts=File.ReadAllBytes(fileName);	
			return Decode<ConfigFile<T>>(bts);
		}catch(Exception e){
			Log.e (e);
			return null;
		}
	}
	
	
	
	public static ConfigFile<T> LoadConfigFromAssets<T>(string name= "")where T:ConsoleApplication1.Complex
	{
		try{
			
			string fileName =typeof(T).Name;
			if(name != string.Empty)
				fileName =name;
            string wwwName = XmlUtils.streamingAssetsPath + fileName + fileSuffix;

            if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
            {
                fileName = UnityEngine.Application.streamingAssetsPath + "/" + fileName + fileSuffix;
                byte[] bts1 = File.ReadAllBytes(fileName);
                ConfigFile<T> obj1 = Decode<ConfigFile<T>>(bts1);
                if (obj1 == null)
                    Log.i("ReadAllBytes obj is null");
                return obj1;
			}
            
			var www = new WWW(wwwName);
			if (www.error != null)
			{
				Debug.Log("www error:" + www.error);
			}
			while (!www.isDone)
			{
				if (www.error != null)
				{
					break;
				}
			}
			byte[] bts = www.bytes;
            ConfigFile<T> o = Decode<ConfigFile<T>>(bts);
            return o;
		}catch(Exception e){
			Debug.LogError("LoadConfigFromAssets fileName:"+typeof(T).Name+"          info:"+ e.Message);
			return null;
		}
	}
	

	
public static ConfigFile<T> LoadConfigFromAssetsByIos<T>()where T:ConsoleApplication1.Complex
	{	
		try{
			
				string fileName =typeof(T).Name;
				
				fileName = UnityEngine.Application.streamingAssetsPath + "/" +fileName+ fileSuffix;
				
				if(!File.Exists(fileName))
				{
					return LoadConfigFromAssets<T>();
					
				}
				Log.w("Load from "+fileName);
				byte[] bts=File.ReadAllBytes(fileName);
				
				Log.w("ReadAllBytes lenght" + (bts.Length));
				ConfigFile<T> o= Decode<ConfigFile<T>>(bts);
				
				
				if(o==null)
				{
					Log.w("ReadAllBytes obj is null");
				}
			
			return o;
		}catch(Exception e){
			
			Log.i(e);
			
			return null;
		}
	}
	
	public static byte[] SaveConfig<T>(ConfigFile<T> obj) where T : ConsoleApplication1.Complex
	{
		 try
		{
			string fileName=typeof(T).Name;
			if(!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			bool isHaveSuffix = Path.GetExtension(fileName).Equals(fileSuffix);
			string suffix = isHaveSuffix ? string.Empty : fileSuffix;
            fileName = path + fileName + suffix;

			Log.i("save "+fileName);
			byte[] bts= EncodeConfig<T>(obj);
			Log.b("Write to "+fileName);
			File.WriteAllBytes(fileName,bts);
			return bts;
		}
		catch(Exception e)
		{
			throw e;
		}
	}

	public static byte[] EncodeConfig<T>  (ConfigFile<T> o) where T:ConsoleApplication1.Complex {
		Message msg = new Message ();
		msg.Send (o);
		byte[] bts=msg.FormatLocal();
		return bts;
	}

    public static  ConfigFile<T> LoadConfigFile<T>(string key) where  T : ConsoleApplication1.Complex
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            return LoadConfig<T>();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return LoadConfigFromAssetsByIos<T>();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string configPath = ToolFile.instance.GetConfigXmlOrBase(key);
            if (configPath.StartsWith("jar:file:///"))
            {
                return LoadConfigFromAssets<T>();
            }
            return LoadConfig<T>();
        }
        else
        {
            throw new System.Exception("Undefined config: " + key);
        }
    }

    public static void SaveData<T>(T obj) where T : ConsoleApplication1.Complex
    {
        Save<T>(obj);
    }

    public static T LoadData<T>() where T : ConsoleApplication1.Complex
    {
        try
        {
            string name = typeof(T).Name;
            name = path + name + fileSuffix;
            if (!File.Exists(name))
            {
                return null;
            }
            Log.w("Load from " + name);
            byte[] bts = File.ReadAllBytes(name);
            return Decode<T>(bts);
        }
        catch (Exception e)
        {
            Log.e(e);
            return null;
        }
    }

    public static void DownloadResSuccess()
    {
    }

    public static void DownloadResFailed()
    {
    }

    public static void CreateResourceDir(string category)
    {
        string dir = XML_BASE_PATH;
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        string dir1 = dir + category;
        if(!Directory.Exists(dir1))
        {
            Directory.CreateDirectory(dir1);
        }
    }

    static byte[] emptyBytes = null;

    //默认图片1x1
    public static Texture2D LoadResourceTexture(string resPath, Action<Texture2D> callback)
    {
        if (emptyBytes == null)
        {
            emptyBytes = GameTool.LoadTextture2DCached("empty").EncodeToPNG();
        }

        Texture2D l = new Texture2D(1, 1, TextureFormat.RGBA4444, false);
        l.LoadImage(emptyBytes);

        string uri = XmlUtils.BasePath + resPath + ".png";

        UIManager.instance.StartCoroutine(LoadImageLater(uri, l, callback));
        
        return l;
    }

    static IEnumerator LoadImageLater(string uri, Texture2D l, Action<Texture2D> callback)
    {
        yield return new WaitForEndOfFrame();

        if (!File.Exists(uri))
        {
            Log.b("NOT EXISTS:" + uri);
            if (callback != null)
            {
                callback(null);
            }
            yield break;
        }
        byte[] bts = File.ReadAllBytes(uri);
        l.wrapMode = TextureWrapMode.Clamp;

        bool loaded = l.LoadImage(bts);
        if (!loaded)
        {
            if (callback != null)
            {
                callback(null);
            }
            Debug.LogError("NOT Loaded:" + uri);
        }
        else
        {
            Log.b(uri);
            if (callback != null)
            {
                callback(l);
            }
        }
    }

    public static void SaveResource(string baseUrl, string suffixName)
    {
        UIManager.instance.StartCoroutine(DownloadRes(baseUrl, suffixName, DownloadResSuccess, DownloadResFailed));
    }
    //下载资源文件到指定位置
    public static IEnumerator DownloadRes(string baseUrl, string suffixName, Action success, Action failed)
    {
        WWW www = new WWW(baseUrl);
        yield return www;
        if (www.isDone == true && www.error == null)
        {
            byte[] data = www.bytes;
            File.WriteAllBytes(XmlUtils.BasePath + suffixName, data);
            success();
        }
        else {
            failed();
        }
    }

    public static string LoadText(string fileName)
    {
        try
        {
            if (Global.isDevelopeMode)
                fileName = Application.dataPath + "/Resources/Res/Xml/" + fileName;
            else
                fileName = XML_BASE_PATH + fileName;

            Log.i("Load from " + fileName);
            #if UNITY_IOS
			if(!File.Exists(fileName)){
				return string.Empty;
			}
            #endif
            byte[] bts = File.ReadAllBytes(fileName);
            string text = System.Text.Encoding.UTF8.GetString(bts);
            Log.i(text);
            return text;
        }
        catch (Exception e)
        {
            return string.Empty;
        }
    }

    public static byte[] LoadFileBytes(string fileName)
    {
        if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            fileName = UnityEngine.Application.streamingAssetsPath + "/" + fileName;
            if (!File.Exists(fileName))
            {
                UnityEngine.Debug.LogError("not find file path：" + fileName);
                return null;
            }
            byte[] bts1 = File.ReadAllBytes(fileName);
            return bts1;
        }
        else
        {
            fileName = XmlUtils.streamingAssetsPath + fileName; 
            var readDataWww = new WWW(fileName);
            if (readDataWww.error != null)
            {
                Debug.Log("www error:" + readDataWww.error);
            }
            while (!readDataWww.isDone)
            {
                if (readDataWww.error != null)
                {
                    break;
                }
            }
            return readDataWww.bytes;
        }
    }
}
