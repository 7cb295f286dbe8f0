/*
 * Builds platform-specific file paths and writes bytes under the persistent data folder, through a
 * lazily created single instance. Config lookups prefer a downloaded copy under persistent Res/Xml
 * and fall back to the bundled streaming-assets file.
 */
using System;
using System.IO;
using UnityEngine;



public class ToolFile {
	private static ToolFile _instance;
	
	
	
	//写入本地
	public void SaveFileInLocal(byte[] bs, string name) {
		
		string _dataPath = getSavePath_PersistentDataPath () + name;
		Debug.Log (bs.Length);
		try {
			if (	File.Exists(_dataPath)) {
				
				Debug.Log ("\n\t保存失败！\n错误原因：可能存在相同文件");
				// An existing file is deleted first, so a save replaces it; any exception during
				// delete or write is caught and dropped, so the caller sees no error.
				File.Delete(_dataPath);
			}
			
			FileStream fs=new FileStream(_dataPath,FileMode.Create);
			fs.Write(bs, 0, bs.Length);
			fs.Close();			
		}
		catch (Exception e) {
			
		}
		
	}
	
	//取资源路径
	public string getSavePath_StreamingAssets () {
		
		Debug.LogError ("currPlatform:"+Application.platform);
		// iOS keeps bundled assets under Data/Raw; on Android streamingAssetsPath is a jar URL,
		// which is why DbUtil checks for that prefix.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			
			return Application.dataPath + "/Raw/"	;
		}else if (Application.platform == RuntimePlatform.Android) {
			
			return Application.streamingAssetsPath + "/";
			
		}
		return Application.dataPath + "/StreamingAssets/" ;
	}
	
	//取存储路径
	public string getSavePath_PersistentDataPath () {
		return Application.persistentDataPath + "/";
	}

    public string GetConfigXml(string fileName)
    {
        return getSavePath_PersistentDataPath() + "Res/Xml/" + fileName + ".xml";
    }

    public string GetBaseConfigXml(string fileName)
    {
        return getSavePath_StreamingAssets() + fileName + ".xml";
    }
 
    //优先从下载取配置
    public string GetConfigXmlOrBase(string fileName)
    {
        // For Item this is persistentDataPath/Res/Xml/Item.xml; if that file is absent, the
        // streaming-assets path is returned without checking it exists.
        string updateFile = GetConfigXml(fileName);
        Debug.LogError("fileExists:" + File.Exists(updateFile) + "    path:" + updateFile);
        if (File.Exists(updateFile))
        {
            return updateFile;
        }
        return GetBaseConfigXml(fileName);
    }
    //判断是否存在下载魔改的
    public bool CheckConfigUpdateExists(string fileName)
    {
        string updateFile = GetConfigXml(fileName);
        if (File.Exists(updateFile))
        {
            return true;
        }
        return false;
    }
	public static ToolFile instance {
		get {
			if (_instance == null) {
				_instance = new ToolFile();
			}
			return _instance;
		}
	}	

}
