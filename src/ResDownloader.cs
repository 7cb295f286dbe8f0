using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Fetches the zip packages of a resource index one by one and unpacks them into the data folder
/// (their entries are paths below it, e.g. Res/Xml/GateDefine.xml). StartDownload takes each
/// package not yet done from its URL; StartUnZipRes takes every package of the index bundled with
/// the app, from StreamingAssets/LocalRes/ under its key. After each package the index is saved
/// with that entry marked done, so an interrupted update goes on where it stopped.
/// </summary>
public class ResDownloader
{
	public Action<string> OnError;

	public Action<string> OnDownloadChange;

	public Action<string> OnFinishDownload;

	public Func<float> ProgressIndicator;

	private float progress;

	public ResDownloader()
	{
		ProgressIndicator = () => progress;
	}

	public void StartDownload(LandLoadingView llv, ResEntryInfo rei)
	{
		llv.StartCoroutine(Fetch(llv, rei, false));
	}

	public void StartUnZipRes(LandLoadingView llv, ResEntryInfo rei)
	{
		llv.StartCoroutine(Fetch(llv, rei, true));
	}

	private IEnumerator Fetch(LandLoadingView llv, ResEntryInfo rei, bool bundled)
	{
		List<ResEntry> entries = rei.resEntrieList;
		for (int i = 0; i < entries.Count; i++)
		{
			ResEntry entry = entries[i];
			if (entry.done && !bundled)
			{
				continue;
			}
			OnDownloadChange(entry.key + " (" + (i + 1) + "/" + entries.Count + ")");
			WWW www = new WWW(bundled ? XmlUtils.streamingAssetsPath + "LocalRes/" + entry.key : entry.url);
			yield return www;
			if (www.error != null)
			{
				OnError(www.error);
				yield break;
			}
			string file = DbUtil.path + entry.key;
			File.WriteAllBytes(file, www.bytes);
			ZipUtils zip = new ZipUtils();
			IEnumerator unzip = zip.UnzipWithStatus(file);
			while (unzip.MoveNext())
			{
				progress = (i + zip.Progress()) / entries.Count;
				yield return unzip.Current;
			}
			File.Delete(file);
			entry.done = true;
			progress = (i + 1f) / entries.Count;
			ConfigFile<ResEntryInfo> index = new ConfigFile<ResEntryInfo>();
			index.version = rei.version;
			index.list = new List<ResEntryInfo> { rei };
			DbUtil.SaveConfig(index);
		}
		OnFinishDownload(rei.version);
	}
}
