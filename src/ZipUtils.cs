/*
 * Packs folder contents into numbered zip archives and extracts archives into folders. Zip splits
 * one folder's top-level files across a fixed number of archives. ZipBySize and Compress walk a
 * whole tree through CompressTo, which starts a new numbered archive under savepath once the
 * current one reaches a byte threshold. UnZip extracts in one call. UnzipWithStatus is an instance
 * coroutine that counts entries first, then extracts them while Progress reports doneCount over
 * totalCount. Both extraction paths write each entry through DoUnzipFile.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;

public class ZipUtils {
    private int totalCount;
    private int doneCount;

    /// <summary>
    /// Number of extracted entries between frame yields, about totalCount/50 and at least 1; 120
    /// entries gives 2, so extraction spreads over about 60 frames.
    /// </summary>
    private int indicatorStep=1;

    /// <summary>
    /// Folder that receives the p0.zip, p1.zip and later archives from ZipBySize and from any
    /// rollover in CompressTo.
    /// </summary>
    public static string savepath=string.Empty;
    public static void Zip(string path,int count=1)
	{
		if (!Directory.Exists(path))
		{
			return ;
		}
		var imgs = Directory.GetFiles(path);
		// Integer division sets the files per archive, so 10 files with a count of 3 gives 3 each,
		// and the last archive also takes the remaining files.
		// A count of 0 throws DivideByZeroException.
		var num = imgs.Length/count;
		var index = 0;
		for (var i = 0; i < count; i++)
		{
			// Each archive is written inside the source folder itself, beside the files being
			// packed.
			ZipOutputStream s = new ZipOutputStream(File.Create(path+"\\p"+i+".zip"));
			var crc = new Crc32();
			for(var j=index;j< (i == count - 1 ? imgs.Length : num * (i+1));j++)
			{
				if (index >= imgs.Length)
				{
					index = imgs.Length - 1;
				}
				var f = File.OpenRead(imgs[index]);
				byte[] buffer = new byte[f.Length];
				f.Read(buffer, 0, buffer.Length);
				// Only the segment after the last backslash is kept, so the entries sit flat at
				// the archive root.
				var arr = imgs[index].Split('\\');
				var vName = arr[arr.Length - 1];
				ZipEntry entry = new ZipEntry(vName);
				entry.Size = f.Length;
				f.Close();
				// The CRC covers the whole file buffer and is set on the entry before
				// PutNextEntry.
				crc.Reset();
				crc.Update(buffer);
				entry.Crc = crc.Value;
				s.PutNextEntry(entry);
				s.SetLevel(6);
				s.Write(buffer, 0, buffer.Length);
				index++;
			}
			Console.WriteLine("zip:p"+i);
			s.Flush();
			s.Close();
		}
	}

	/// <summary>
	/// The size check runs only after a whole file is written, so an archive can pass size by part
	/// of a file.
	/// </summary>
	public static void ZipBySize(string path,int size)
	{
		ZipOutputStream s = new ZipOutputStream(File.Create(savepath+"\\p"+0+".zip"));
		int index=0;
		CompressTo(path,ref s,size,ref index);
		// Finish writes the central directory. If the last file triggered a rollover, the archive
		// finished here has no entries.
		s.Finish();
		s.Close();
	}

	/// <summary>
	/// index sets the number of the next rollover archive: a rollover writes p{index+1}.zip.
	/// </summary>
	public static void Compress(string source, ZipOutputStream s,int size,int index=0)
	{
		CompressTo(source,ref s,size,ref index);
	}

	/// <summary>
	/// s and index are passed by ref so that a rollover inside a nested folder replaces the stream
	/// and numbering for every later sibling.
	/// </summary>
	private static void CompressTo(string source, ref ZipOutputStream s,int size,ref int index)
	{
		string[] fileOrDirectory = Directory.GetFileSystemEntries(source);
		foreach (string var in fileOrDirectory)
		{
			if (Directory.Exists(var))
			{
				CompressTo(var,ref s,size,ref index);
			}
			else
			{
				using (FileStream fileStream = File.OpenRead(var))
				{
					byte[] source_byte = new byte[4096];
					int size2;
					// The entry name is the full path without its root, so C:\data\a.txt becomes
					// data\a.txt and folder structure is kept.
					ZipEntry entry = new ZipEntry(var.Replace(Path.GetPathRoot(var), string.Empty));  
					entry.DateTime = DateTime.Now;
					s.PutNextEntry(entry);
					do  
					{  
						// The loop ends when Read returns 0; the last Write of zero bytes adds
						// nothing.
						size2 = fileStream.Read(source_byte, 0, source_byte.Length);  
						s.Write(source_byte, 0, size2);  
					}  
					while (size2 > 0);  
				}
				if(s.Length>=size)
				{
					s.Finish();
					s.Close();
					index++;
					s = new ZipOutputStream(File.Create(savepath+"\\p"+index+".zip"));
				}
			}
		}
	}


	/// <summary>
	/// 解压缩
	/// </summary>
	/// <param name="path">压缩包绝对路径</param>
	public static void UnZip(string path,string dirName="Res")
	{
		try{
            Debug.LogError("开始解压："+path);
            if(!File.Exists (path)){
                return;
            }
			// The archive path must contain '/', and the target is a dirName folder beside the
			// archive.
			string dirPath = path.Substring(0, path.LastIndexOf('/'));
			dirPath=dirPath+"/"+dirName;
			if(!Directory.Exists(dirPath)){
				Directory.CreateDirectory(dirPath);
			}
            ZipInputStream zipInStream = new ZipInputStream(File.OpenRead (path));
            FileStream fs=null;
            ZipEntry zip=null;
            while((zip = zipInStream.GetNextEntry())!=null ){  
                if(!string.IsNullOrEmpty(zip.Name)){
                    DoUnzipFile(zip,zipInStream,dirPath);
                }                 
            }
            zipInStream.Close();
            Debug.Log("解压完成："+path);
        }
        catch(ExecutionEngineException e)//在操作过程CLR出错
        {
            Debug.Log("unzip error:"+e.ToString());
        }		
	}
    /// <summary>
    /// Returns a fraction from 0 to 1; 30 done of 120 gives 0.25.
    /// </summary>
    public float Progress(){
		if(totalCount<=0)
		{
			return 0f;
		}
		return doneCount*1.0f/totalCount;
	}

	/// <summary>
	/// The archive is read twice because ZipInputStream is forward-only: the first pass counts
	/// entries and the second extracts them into the archive's own folder.
	/// </summary>
	public IEnumerator UnzipWithStatus(string path,string dirName="Res")
	{
        string dirPath = path.Substring(0, path.LastIndexOf('/'));
        ZipEntry zip=null;
		ZipInputStream zipInStream = null;
        try{
		totalCount=0;
		doneCount=0;
		zipInStream = new ZipInputStream(File.OpenRead (path));
            Debug.LogError("开始解压："+path);
            if(!File.Exists (path)){
                GlobalManager.instance.messageController.Show("Path not exsists"+path);
                Debug.LogError("Path not exsists"+path);
                yield break;
            }
			if(!Directory.Exists(dirPath)){
				Directory.CreateDirectory(dirPath);
			}
			while((zip = zipInStream.GetNextEntry())!=null ){
				totalCount++;
			}
			indicatorStep=totalCount/50;
			if (indicatorStep<=0)
			{
				indicatorStep=1;
			}
            zipInStream.Close();
		}
		catch(System.Exception e)
		{
            GlobalManager.instance.messageController.Show("unzip error:"+e.ToString());
			Debug.Log("unzip error:"+e.ToString());
			if(zipInStream!=null)
			{
				zipInStream.Close();
			}
			zipInStream=null;
		}
		// A null stream means the counting pass failed, so extraction is skipped.
		if(zipInStream!=null)
		{
			zipInStream = new ZipInputStream(File.OpenRead (path));
			while((zip = zipInStream.GetNextEntry())!=null ){
				DoUnzipFile(zip,zipInStream,dirPath);
				doneCount++;
				if(doneCount%indicatorStep==0){
					yield return new WaitForEndOfFrame();
				}
			}
			try{
			zipInStream.Close();
			}
			catch(System.Exception e)
			{
                GlobalManager.instance.messageController.Show("unzip error:"+e.ToString());
				throw e;
			}
		}
        Debug.Log("解压完成："+path);
    }
    /// <summary>
    /// Reads the current entry from the shared stream until Read returns 0, meaning the entry has
    /// ended. On any error it shows messages, one with an Application.Quit callback, and then
    /// throws a new Exception that stops the caller's loop.
    /// </summary>
    private static void DoUnzipFile(ZipEntry zip,ZipInputStream zipInStream,string dirPath){
        try{
           if(!string.IsNullOrEmpty(zip.Name)){
                string path=dirPath;
                path=path+"/"+zip.Name;
                if(!IsInsideDirectory(path,dirPath)){
                    Debug.LogError("skip entry outside target folder:"+zip.Name);
                    return;
                }
                // Only a trailing '/' marks an entry as a directory.
                if(IsDirectory(path)){
                    if(!Directory.Exists(path)){
                        Directory.CreateDirectory(path);
                    }
                }
                else{
                FileStream fs=null;
                string parentPath=Path.GetDirectoryName(path);
                if(!Directory.Exists(parentPath)){
                    Directory.CreateDirectory(parentPath);
                }
                // An existing file at the target is deleted and recreated, not merged.
                if(File.Exists(path)){
                    File.Delete(path);
                }
                fs=File.Create(path);
                int size=2048;
                byte[] data=new byte[2048];
                while(true){                 
                    size=zipInStream.Read(data,0,data.Length);
					if(size>0){
                        fs.Write(data,0,size);
					}                    
                    else{
                       break;
                    }
                }
                fs.Close();
                }
            } 
        }
        catch(Exception e)
		{
            GlobalManager.instance.msgToastController.Show("解压文件错误"+e.Message);
            GlobalManager.instance.messageController.Show("解压失败，请保证有足够的存储空间后再试。", Application.Quit);
			throw (new Exception());
		}
    }
    private static bool IsInsideDirectory(string path,string dirPath){
        // The appended separator stops a sibling such as /a/Res2/x from matching the base /a/Res/.
        string basePath=Path.GetFullPath(dirPath).TrimEnd('/','\\')+Path.DirectorySeparatorChar;
        string fullPath=Path.GetFullPath(path);
        return fullPath.StartsWith(basePath,StringComparison.Ordinal);
    }
    private static bool IsDirectory(string path){
        if(path[path.Length-1]=='/'){
            return true;
        }
        return false;
    }

}
