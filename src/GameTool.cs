/*
 * Static helpers shared across the game: weighted random picks, coordinate conversion between
 * cameras and UI origins, resource loading with fallbacks, child cleanup, time conversion, bag and
 * config lookups, and screen adaptation. Loading generally tries a cache or the asset-bundle
 * helper first, then falls back to Resources and logs on failure. Screen adaptation fits a 960×540
 * design into the real screen. ResetNormalCamera must run before SetCarmera or SetCarmeraX,
 * because those read the NormalCamera and SpecailCamera fields it fills; ResetCameraSnapClient
 * runs it and also stores MainBgScale. Audio from outside the build loads in a coroutine hosted on
 * UIManager.instance and reaches the caller only through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameTool : MonoBehaviour
{
	/// <summary>
	/// Static cache for LoadResCaching, keyed by resource path; it holds loaded assets, not
	/// instances, and lasts as long as the class's static state.
	/// </summary>
	private static Dictionary<string, GameObject> cachingGameObejct = new Dictionary<string, GameObject>();

	/// <summary>
	/// Both fields are set by ResetNormalCamera and stay null until it runs, so SetCarmera and
	/// SetCarmeraX depend on it having run first.
	/// </summary>
	public static CameraInfo NormalCamera;

	public static CameraInfo SpecailCamera;

	/// <summary>
	/// Background scale from the last ResetCameraSnapClient call; zero until then.
	/// </summary>
	public static Vector3 MainBgScale = Vector3.zero;

	/// <summary>
	/// Turns off every MonoBehaviour on each object with the tag; FindGameObjectsWithTag returns
	/// only active objects, so inactive ones are left alone.
	/// </summary>
	public static void DisableMonoScriptByTag(string tagName)
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag(tagName);
		for (int i = 0; i < array.Length; i++)
		{
			MonoBehaviour[] components = array[i].GetComponents<MonoBehaviour>();
			MonoBehaviour[] array2 = components;
			foreach (MonoBehaviour monoBehaviour in array2)
			{
				monoBehaviour.enabled = false;
			}
		}
	}

	/// <summary>
	/// Mirror of DisableMonoScriptByTag with the same active-object limit; it enables every script,
	/// including ones that were off before the disable.
	/// </summary>
	public static void EnableMonoScriptByTag(string tagName)
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag(tagName);
		for (int i = 0; i < array.Length; i++)
		{
			MonoBehaviour[] components = array[i].GetComponents<MonoBehaviour>();
			MonoBehaviour[] array2 = components;
			foreach (MonoBehaviour monoBehaviour in array2)
			{
				monoBehaviour.enabled = true;
			}
		}
	}

	/// <summary>
	/// Instantiates the prefab at the origin with no parent and destroys it straight away, so the
	/// asset ends up loaded and any Awake on the active instance runs; Destroy removes the object
	/// at the end of the frame.
	/// </summary>
	public static void ExLoadPrefabByName(string name)
	{
		GameObject myGameObject = null;
		LoadPrefabAsGameObject(ref myGameObject, name, (Transform)null);
		Object.Destroy(myGameObject);
	}

	/// <summary>
	/// Weighted pick where p[i] is the weight of list[i]: a roll in [0, sum) is reduced by each
	/// weight in turn until it goes negative. With p = [1, 3] the roll is 0–3; 0 picks list[0] and
	/// 1–3 pick list[1], giving odds of 1:3. If no weight takes the roll below zero, as when all
	/// weights are zero, list[0] is returned.
	/// </summary>
	public static T xran<T>(List<T> list, List<int> p)
	{
		int num = Enumerable.Sum(p);
		int num2 = UnityEngine.Random.Range(0, num);
		for (int i = 0; i < p.Count; i++)
		{
			num2 -= p[i];
			if (num2 < 0)
			{
				return list[i];
			}
		}
		return list[0];
	}

	/// <summary>
	/// Needs calling every frame, since GetKeyDown is true only on the frame Escape goes down.
	/// </summary>
	public static void TestQuit()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// Turns a screen point into a position in the UI camera's local space: screen to world through
	/// the camera, then world to the camera transform's local frame. The input z sets the depth
	/// used by ScreenToWorldPoint.
	/// </summary>
	public static Vector3 ClickPos2UIPos(Vector3 v3)
	{
		var pos = v3;
		pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
		pos = UICamera.mainCamera.transform.InverseTransformPoint(pos);
		return pos;
	}

	/// <summary>
	/// Projects a point seen by cam3d onto the effect camera: the screen x and y from cam3d are
	/// kept, and z is replaced by the given depth, 40 by default, in front of camfx.
	/// </summary>
	public static Vector3 FxWorldPos(Vector3 pos, Camera cam3d, Camera camfx, int z = 40)
	{
		pos = cam3d.WorldToScreenPoint(pos);
		pos.z = z;
		pos = camfx.ScreenToWorldPoint(pos);
		return pos;
	}

	/// <summary>
	/// Maps a 3D world point to the 2D camera's world space at the same screen spot; z is zeroed so
	/// the result sits on the UI plane.
	/// </summary>
	public static Vector3 WorldTransScreen(Vector3 vWorld, Camera cam3d, Camera cam2d)
	{
		var screenPos = cam3d.WorldToScreenPoint(vWorld);
		var worldPos = cam2d.ScreenToWorldPoint(screenPos);
		worldPos.z = 0f;
		return worldPos;
	}

	/// <summary>
	/// Opposite direction: the screen z from cam2d, which is its distance to the point, is reused
	/// as the depth in front of cam3d, so the result depends on where cam2d sits.
	/// </summary>
	public static Vector3 ScreenTransWorld(Vector3 uiWorldPos, Camera cam3d, Camera cam2d)
	{
		var screenPos = cam2d.WorldToScreenPoint(uiWorldPos);
		var worldPos = cam3d.ScreenToWorldPoint(screenPos);
		return worldPos;
	}

	public static void ReplaceGameObject(ref GameObject oldGo, ref GameObject newGo)
	{
		// Position is set before parent, and the parent setter keeps world position, so newGo ends
		// up where oldGo was. Destroy of the old object is deferred to the end of the frame.
		newGo.transform.position = oldGo.transform.position;
		newGo.transform.parent = oldGo.transform.parent;
		Object.Destroy(oldGo);
	}

	/// <summary>
	/// Converts a point from a top-left origin with y down to a center origin with y up; in a
	/// 100×50 area, (0, 0) becomes (-50, 25).
	/// </summary>
	public static void TransformLU2C(ref float pX, ref float pY, float pWidth, float pHeight)
	{
		pX = (0f - pWidth) / 2f + pX;
		pY = pHeight / 2f - pY;
	}

	/// <summary>
	/// Converts from a bottom-left origin with y up to a center origin; in a 100×50 area, (0, 0)
	/// becomes (-50, -25).
	/// </summary>
	public static void TransformLB2C(ref float pX, ref float pY, float pWidth, float pHeight)
	{
		pX = (0f - pWidth) / 2f + pX;
		pY = pY - pHeight / 2f;
	}

	/// <summary>
	/// Inverse of TransformLU2C: in a 100×50 area, (-50, 25) returns to (0, 0).
	/// </summary>
	public static void TransformC2LU(ref float pX, ref float pY, float pWidth, float pHeight)
	{
		pX = pX + pWidth / 2f;
		pY = pHeight / 2f - pY;
	}

	/// <summary>
	/// Loads from the holonPrefab folder in Resources and instantiates; if the resource is missing,
	/// Instantiate receives null and throws. The name is set to prefabName so no clone suffix
	/// remains, and the position is applied after parenting, in world space.
	/// </summary>
	public static void LoadPrefabAsGameObject(ref GameObject myGameObject, Vector3 v3Position, string prefabName, Transform trParant)
	{
		var path = "holonPrefab/" + prefabName;
		Object prefab = Resources.Load(path);
		myGameObject = Object.Instantiate(prefab) as GameObject;
		myGameObject.transform.parent = trParant;
		myGameObject.transform.position = v3Position;
		myGameObject.name = prefabName;
	}

	/// <summary>
	/// Returns the asset itself, not an instance. A hit in the battle UI cache wins; on a miss the
	/// path goes through Load, and the result is not put back into that cache.
	/// </summary>
	public static GameObject LoadPrefabByPath(string path)
	{
		GameObject go = null;
		ResInstance.instance.cacheResBattleUI.TryGetValue(path, out go);
		if (go == null)
		{
			go = Load(path) as GameObject;
			Log.i("load 加载" + path);
		}
		return go;
	}

	/// <summary>
	/// Texture and material loads use the typed Load overload, which reads Resources only and skips
	/// the asset-bundle helper.
	/// </summary>
	public static Texture LoadTexture(string path)
	{
		var texture = Load(path, typeof(Texture)) as Texture;
		return texture;
	}

	public static Material LoadMaterial(string path)
	{
		var material = Load(path, typeof(Material)) as Material;
		return material;
	}

	/// <summary>
	/// Goes through the untyped Load, so the asset bundle is tried before Resources; the cast
	/// yields null if the asset is not a Texture2D.
	/// </summary>
	public static Texture2D LoadTextture2D(string path)
	{
		var texture = Load(path) as Texture2D;
		return texture;
	}

	public static Texture2D LoadTextture2DMirror(string path)
	{
		return LoadTextture2D("Mirror/Res/" + path);
	}

	public static Texture2D LoadTextture2DCached(string path)
	{
		return ResInstance.instance.textureDict[path];
	}

	/// <summary>
	/// There are three routes. With resOutside set, the outside cache handles the load and receives
	/// the callback. Otherwise, in development mode, Resources is tried and the callback runs at
	/// once only if that succeeds. If the texture is still null, the cache strategy loads it and
	/// the callback is not passed on.
	/// </summary>
	public static Texture2D LoadTextture2DCachedSwitch(string path, Action<Texture2D> action = null)
	{
		if (Global.resOutside)
		{
			return Global.cacheStrategry.LoadOutsideTexture("Res/" + path, action);
		}

		Texture2D tex = null;
		if (Global.isDevelopeMode)
		{
			tex = Resources.Load("Res/" + path, typeof(Texture2D)) as Texture2D;
			if (action != null && tex != null)
			{
				action(tex);
			}
		}

		if (tex == null)
		{
			tex = Global.cacheStrategry.LoadTextturae2D("Res/" + path);
		}
		return tex;
	}

	/// <summary>
	/// Takes the same development-mode route as above, but the fallback goes to textureDict's
	/// outside loader, which does receive the callback.
	/// </summary>
	public static Texture2D LoadOutsideTextture2DCached(string path, Action<Texture2D> action)
	{
		Texture2D tex = null;
		if (Global.isDevelopeMode)
		{
			tex = Resources.Load("Res/" + path, typeof(Texture2D)) as Texture2D;
			if (action != null && tex != null)
			{
				action(tex);
			}
		}

		if (tex == null)
		{
			tex = ResInstance.instance.textureDict.TryLoadOutside("Res/" + path, action);
		}
		return tex;
	}

	public static void LoadAudio(string path, Action<AudioClip> howToPlay)
	{
		ResInstance.instance.audios.PlayAudio(path, howToPlay);
	}

	/// <summary>
	/// Logs, then hands off to LoadAudioTryOutRes; the clip reaches howToPlay later, from a
	/// coroutine.
	/// </summary>
	public static void LoadAudioInRes(string path, Action<AudioClip> howToPlay)
	{
		Log.b("Loading:" + path);
		LoadAudioTryOutRes(path, howToPlay);
	}

	/// <summary>
	/// Passes the AudioClip overload as the callback, so the settings check happens once the clip
	/// is ready.
	/// </summary>
	public static void PlaySoundEffect(string soundUri)
	{
		LoadAudio(soundUri, PlaySoundEffect);
	}

	public static void PlaySoundEffect(AudioClip ac)
	{
		// GetInt returns 0 for a missing key, so effects stay silent until the setting has been
		// stored as 1.
		var soundEffect = PlayerPrefs.GetInt("sysEVSound");
		if (soundEffect == 1)
		{
			NGUITools.PlaySound(ac);
		}
	}

	/// <summary>
	/// Tries the asset-bundle helper first, then Resources; if both return null it logs an error
	/// and returns null, so callers must check the result.
	/// </summary>
	public static object Load(string path)
	{
		object go = null;
		go = ABHleper.ResLoad(path);
		if (go == null)
		{
			go = Resources.Load(path);
		}
		if (go == null)
		{
			Debug.LogError("Load filed:" + path);
		}
		return go;
	}

	/// <summary>
	/// Holds the request, the callback and the result for one load coroutine.
	/// </summary>
	class FuckingAudio
	{
		public WWW www;
		public AudioClip audioClip;
		public Action<AudioClip> howToPlay;
		public System.Object locker = new System.Object();

		public IEnumerator LoadAudioResOutside(string fileName)
		{
			// Yielding the WWW suspends the coroutine until the download ends.
			yield return www;
			if (www.isDone)
			{
				// The data is decoded as a compressed MPEG clip only when the error is empty or
				// null.
				if (www.error == string.Empty || www.error == null)
				{
					audioClip = www.GetAudioClipCompressed(false, AudioType.MPEG);
					if (www.assetBundle != null)
					{
						www.assetBundle.Unload(false);
					}
				}
			}
			if (audioClip != null)
			{
				howToPlay(audioClip);
				yield break;
			}
			// If the file could not be read or decoded, the clip is looked up under Res in
			// Resources by the bare file name; if that also fails, howToPlay is never called.
			Log.err("error:" + www.error);
			audioClip = Resources.Load("Res/" + fileName) as AudioClip;
			if (audioClip != null)
			{
				howToPlay(audioClip);
				yield break;
			}
		}
	}

	public static void LoadAudioTryOutRes(string fileName, Action<AudioClip> howToPlay)
	{
		// Builds a file URL to fileName.mp3 under the persistent data folder, or in development
		// mode under the project's Resources/Res folder. The load runs on UIManager.instance, so
		// the coroutine continues only while that behaviour is alive and active.
		var url = Application.persistentDataPath + "/Res/" + fileName + ".mp3";
		if (Global.isDevelopeMode)
		{
			url = Application.dataPath + "/Resources/Res/" + fileName + ".mp3";
		}
		url = "file:///" + url;
		WWW wwwInformation = new WWW(url);
		FuckingAudio f = new FuckingAudio();
		f.www = wwwInformation;
		f.howToPlay = howToPlay;
		UIManager.instance.StartCoroutine(f.LoadAudioResOutside(fileName));
	}

	/// <summary>
	/// Resources only, filtered by type.
	/// </summary>
	public static Object Load(string path, System.Type t)
	{
		return Resources.Load(path, t);
	}

	/// <summary>
	/// A cached non-null entry returns at once. A null result is stored too but fails this check,
	/// so a missing asset is retried on every call.
	/// </summary>
	public static GameObject LoadResCaching(string path)
	{
		GameObject go = null;
		cachingGameObejct.TryGetValue(path, out go);
		if (go != null)
		{
			return go;
		}

		go = LoadPrefabByPath(path);
		cachingGameObejct[path] = go;
		return go;
	}

	/// <summary>
	/// Loads the model into the young pool of the role cache, then reads it back through the
	/// cache's indexer.
	/// </summary>
	public static GameObject LoadCharaterByPath(string modelName)
	{
		CacheComplexRes complex = ResInstance.instance.cacheResMyRole;
		FxsLoader loader = new FxsLoader();
		loader.LoadModelSync(complex.Young, modelName);
		GameObject go = complex[modelName];
		return go;
	}

	/// <summary>
	/// The pool is keyed by prefabName without the prefix, so the same name under two prefixes
	/// shares one entry. Only non-null loads are stored, so misses are retried.
	/// </summary>
	public static GameObject CheckLoadSkillAndLoad(string prefixName, string prefabName)
	{
		var pool = ResInstance.instance.cacheResMyRole.Young;
		GameObject go = null;
		pool.TryGetValue(prefabName, out go);
		if (go == null)
		{
			go = UIManager.instance.Load(prefixName + prefabName);
		}
		else
		{
			return go;
		}
		if (go != null)
		{
			pool[prefabName] = go;
		}

		return go;
	}

	public static void LoadPrefabAsGameObject(ref GameObject myGameObject, string prefabName, Transform trParant)
	{
		LoadPrefabAsGameObject(ref myGameObject, Vector3.zero, prefabName, trParant);
	}

	/// <summary>
	/// Linear scan of the atlas's sprite list for an exact name match; returns false for a null
	/// sprite or atlas.
	/// </summary>
	public static bool ExistenceSprite(UISprite sprite, string spriteName)
	{
		if (sprite == null || sprite.atlas == null)
		{
			return false;
		}
		foreach (UISpriteData sd in sprite.atlas.spriteList)
		{
			if (sd.name == spriteName)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Each child is removed from the grid and queued for destruction. DetachChildren then
	/// unparents them at once, so childCount is zero this frame even though the objects are
	/// destroyed at frame end. repositionNow makes the grid lay itself out again.
	/// </summary>
	public static void DeleteGridChild(GameObject grid)
	{
		if (grid.transform.childCount > 0)
		{
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				grid.GetComponent<UIGrid>().RemoveChild(grid.transform.GetChild(i));
				UnityEngine.Object.Destroy(grid.transform.GetChild(i).gameObject);
			}
			grid.transform.DetachChildren();
		}
		grid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Same steps as DeleteGridChild, without the grid bookkeeping.
	/// </summary>
	public static void DeletChild(Transform t)
	{
		if (t.transform.childCount > 0)
		{
			for (int i = 0; i < t.transform.childCount; i++)
			{
				UnityEngine.Object.Destroy(t.transform.GetChild(i).gameObject);
			}
			t.transform.DetachChildren();
		}
	}

	/// <summary>
	/// Lowercase hex MD5 of the UTF-8 bytes: 16 bytes at two digits each via "x2" give 32
	/// characters.
	/// </summary>
	public static string Md5(string str)
	{
		MD5 md5 = MD5.Create();
		var hash = md5.ComputeHash(Encoding.GetEncoding("UTF-8").GetBytes(str));
		StringBuilder sb = new StringBuilder();
		for (var i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("x2"));
		}
		return sb.ToString();
	}

	/// <summary>
	/// Unlike DeletChild, the children stay attached until they are destroyed at frame end, so
	/// childCount does not change during this frame.
	/// </summary>
	public static void DeleteChildFromParent(GameObject parent)
	{
		if (parent.transform.childCount > 0)
		{
			foreach (Transform tr in parent.transform)
			{
				UnityEngine.Object.Destroy(tr.gameObject);
			}
		}
	}

	/// <summary>
	/// Current UTC time in whole seconds: the tick count minus a fixed tick offset, divided by
	/// 10,000,000 ticks per second.
	/// </summary>
	public static long TimeStamp()
	{
		return (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000;
	}

	/// <summary>
	/// Appending "0000" multiplies the value by 10,000, turning milliseconds into ticks, which are
	/// added to 1970-01-01 converted to local time. An input of 1500 gives 15,000,000 ticks, 1.5
	/// seconds after that start.
	/// </summary>
	public static DateTime getTime(long _time)
	{
		long lTime = _time;
		DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		long lTimeCon = long.Parse(lTime + "0000");
		TimeSpan toNow = new TimeSpan(lTimeCon);
		DateTime resultTime = startTime.Add(toNow);
		return resultTime;
	}

	/// <summary>
	/// The first pack with a matching id wins; no match gives 0.
	/// </summary>
	public static int GetBagPropNumById(int id)
	{
		Pack pack = UserInstance.instance.playerExtra.packList.Find(a =>
		{
			return a.goodsId == id;
		});
		int num = pack != null ? pack.goodsCount : 0;
		return num;
	}

	/// <summary>
	/// Null entries are skipped, and for duplicate ids the last pack wins, unlike
	/// GetBagPropNumById, which takes the first. A null list gives an empty dictionary.
	/// </summary>
	public static Dictionary<int, Pack> SnapBagToDict()
	{
		Dictionary<int, Pack> dict = new Dictionary<int, Pack>();
		if (UserInstance.instance.playerExtra.packList != null)
		{
			foreach (Pack p in UserInstance.instance.playerExtra.packList)
			{
				if (p != null)
				{
					dict[p.goodsId] = p;
				}
			}
		}
		return dict;
	}

	/// <summary>
	/// Head icons use the id's digits, so 1001 with isHeadIcon gives Icos/BigHeadIco/1001; other
	/// items map the id through ChapterHelper.IdToImg under Icos/Props/.
	/// </summary>
	public static string GetTextureByItemId(int itemId, bool isHeadIcon = false)
	{
		String texture = isHeadIcon ? "Icos/BigHeadIco/" : "Icos/Props/";
		texture += isHeadIcon ? itemId + string.Empty : ChapterHelper.IdToImg(itemId);
		return texture;
	}

	/// <summary>
	/// Returns the name of the first config entry with the id, or an empty string when none
	/// matches.
	/// </summary>
	public static string GetNameByItemId(int itemId)
	{
		ItemBase it = XmlSysConfig.ItemList.Find(a =>
			   {
				   return a.id == itemId;
			   });
		if (it != null)
		{
			return it.name;
		}
		return string.Empty;
	}

	/// <summary>
	/// The button at index gets sprite button_3 and the rest get button_01; normalSprite is cleared
	/// first and spriteName is then set directly. An index outside the list selects none.
	/// </summary>
	public static void ChangeButtonSelectState(List<UIButton> buttonList, int index)
	{
		for (int i = 0; i < buttonList.Count; i++)
		{
			var buttonSelect = index == i ? "button_3" : "button_01";
			buttonList[i].GetComponent<UIButton>().normalSprite = string.Empty;
			buttonList[i].GetComponent<UISprite>().spriteName = buttonSelect;
		}
	}

	/// <summary>
	/// Ratio of the screen aspect to the 960:540 design aspect, inverted when above 1 so the result
	/// is at most 1. A 2400×1080 screen gives 2.222/1.778 = 1.25, returned as 0.8; a 4:3 screen
	/// gives 0.75, returned as is.
	/// </summary>
	public static float zoomRate()
	{
		float currentAspec = Screen.width / (1f * Screen.height);
		float designWidth = 960f;
		float designHeight = 540f;
		float s = 1f;
		float rate = currentAspec / (designWidth / designHeight);
		if (rate > 1 && rate > 0)
		{
			rate = 1 / rate;
		}
		Log.b(rate);
		return rate;
	}

	/// <summary>
	/// Normal keeps the design aspect; special is built from the screen size itself, so its rect
	/// fills the whole view.
	/// </summary>
	public static void ResetNormalCamera(float w = 960f, float h = 540f)
	{
		NormalCamera = CreateCameraInfo(w, h);
		SpecailCamera = CreateCameraInfo(Screen.width, Screen.height);
	}

	/// <summary>
	/// Fits a w:h box inside the screen, centered. A wider screen gets a narrower viewport:
	/// 2400×1080 with 960×540 gives width 1080/(0.5625×2400) = 0.8 and x = 0.1, while a taller
	/// screen gets a shorter one. The field value depends only on the screen aspect: 25 at 16:9,
	/// about 12 at 2400×1080.
	/// </summary>
	private static CameraInfo CreateCameraInfo(float w, float h)
	{
		float currentAspect = Screen.width / (1f * Screen.height);
		float zoomRate = h / w;
		float shortPara, longPara, width, height;
		if (currentAspect > w / h)
		{
			width = Screen.height / (zoomRate * Screen.width);
			height = 1f;
		}
		else
		{
			width = 1f;
			height = Screen.width * zoomRate / Screen.height;
		}

		shortPara = (1f - width) / 2f;
		longPara = (1f - height) / 2f;
		Rect rect = new Rect(shortPara, longPara, width, height);
		return new CameraInfo(rect, w / h) { field = 29.29f * (16f / 9f - currentAspect) + 25f };
	}

	/// <summary>
	/// Copies NormalCamera's rect and aspect onto the camera; a null camera is ignored, and
	/// NormalCamera must already exist.
	/// </summary>
	public static void SetCarmera(Camera camera, float coefficient = 1, float w = 960f, float h = 540f)
	{
		if (camera == null)
			return;
		NormalCamera.Active(camera);
	}

	/// <summary>
	/// Uses the full-screen SpecailCamera; with withField set, the field of view becomes baseField
	/// plus the aspect offset.
	/// </summary>
	public static void SetCarmeraX(Camera camera, bool withField = false, float baseField = 25)
	{
		if (camera == null)
			return;
		SpecailCamera.ActiveWithField(camera, withField, baseField);
	}

	/// <summary>
	/// Same fit as CreateCameraInfo, but measured from the camera's own pixel size, which already
	/// reflects its current rect, instead of the screen.
	/// </summary>
	public static void SetCarmeraRelative(Camera camera, float coefficient = 1, float w = 960f, float h = 540f)
	{
		if (camera == null)
			return;
		float currentAspect = camera.pixelWidth / (1f * camera.pixelHeight);

		float p = h / w;
		float shortPara, longPara, width, height;
		if (currentAspect > w / h)
		{
			width = camera.pixelHeight / (p * camera.pixelWidth);
			height = 1f;
		}
		else
		{
			width = 1f;
			height = camera.pixelWidth * p / camera.pixelHeight;
		}

		shortPara = (1f - width) / 2f;
		longPara = (1f - height) / 2f;
		camera.rect = new Rect(shortPara, longPara, width, height);
		camera.aspect = w / h;

	}

	/// <summary>
	/// Computes the scale that lets a w×h background cover the screen, and also resets the cameras
	/// with their 960×540 defaults. 1920×1080 is wider than 4:3, so s = 720/1080 × 1920/960 ≈ 1.33;
	/// 1024×768 gives 720/768 = 0.94, which is raised to 1, so the background never shrinks.
	/// </summary>
	public static Vector3 ResetCameraSnapClient(float w = 960, float h = 720)
	{
		ResetNormalCamera();
		float p = h / w;
		float currentAspect = Screen.width / (1f * Screen.height);
		float s = 1f;
		if (currentAspect > w / h)
		{
			s = h / Screen.height * Screen.width / w;
		}
		else
		{
			s = h / Screen.height;
		}
		if (s < 1f)
		{
			s = 1f;
		}
		MainBgScale = new Vector3(s, s, 1f);
		return new Vector3(s, s, 1f);
	}

	/// <summary>
	/// Integer division groups levels by ten: sex 1 with level 37 gives face_1_3.
	/// </summary>
	public static string GetFaceTitle(int sex, int faceLevel)
	{
		return "face_" + sex + "_" + faceLevel / 10;
	}

	/// <summary>
	/// Start value plus level times increment, both read by item quality; a missing config entry
	/// counts as 0, and an unknown item gives 0. Start 10, increment 5 and level 4 give 30.
	/// </summary>
	public static int GetFurnitureFace(int id, int level)
	{
		ItemBase ib = Global.GetItemBaseById(id);
		if (ib == null)
		{
			return 0;
		}
		var key = "RARE_START_FACE-" + ib.quality;
		var first = GetFuncMallDataByKey(key);
		key = "RARE_INCREASE_FACE-" + ib.quality;
		var second = GetFuncMallDataByKey(key);
		return first + level * second;
	}

	/// <summary>
	/// Returns 0 for a missing key or a null entry, otherwise the entry's price.
	/// </summary>
	public static int GetFuncMallDataByKey(string key)
	{
		if (!XmlSysConfig.FuncMall.ContainsKey(key))
		{
			return 0;
		}
		FuncMall fm = XmlSysConfig.FuncMall[key];
		if (fm == null)
		{
			return 0;
		}
		return fm.price;
	}

	/// <summary>
	/// The server id is read from the last-server entry for the login id. Missing prefs come back
	/// as empty strings, so a key is still written.
	/// </summary>
	public static void SetTeamLevel(int level)
	{
		var loginId = PlayerPrefs.GetString("loginID");
		var keyserver = AccountModel.LAST_SERVICE + loginId;
		var serverid = PlayerPrefs.GetString(keyserver);
		keyserver = AccountModel.SERVICE_TAG + serverid + "_" + loginId;
		PlayerPrefs.SetString(keyserver, level.ToString());
	}

	/// <summary>
	/// Returns the text after the last slash; with no slash LastIndexOf gives -1, so the whole path
	/// comes back. a/b/c.xml gives c.xml.
	/// </summary>
	public static string GetXmlNameByPath(string path)
	{
		var name = path.Substring(path.LastIndexOf("/") + 1);
		return name;
	}

	/// <summary>
	/// True only when the house item exists and its typeDesc equals the fixed label.
	/// </summary>
	public static bool isDoll(int itemId)
	{
		HouseItem srcItem = Global.GetHouseItem(itemId);
		if (srcItem != null)
		{
			if (srcItem.typeDesc.Equals("娃娃"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// 重力调整适配横向左右
	/// </summary>
	/// <param name="s">UIPanel调整的控件</param>
	public static void GravityLeftRight(GameObject s)
	{

		// Ratio of the screen aspect to 16:9; at 2400×1080 it is 1.25, so x = 100 moves outward to
		// 125.
		float sharp = Screen.width * 9 / (16.0f * Screen.height);
		if (sharp <= 1.0f)   // 960/540=16/9 跳过宽屏适配
			return;
		Vector3 temp = s.transform.localPosition;
		float x = temp.x;
		temp.x = x * sharp;

		Debug.Log("Screen " + sharp + " x " + x + " temp.x " + temp.x);
		s.transform.localPosition = temp;
	}

	public static void GravityLeftRight(UISprite s)
	{
		float sharp = Screen.width * 9 / (16.0f * Screen.height);
		if (sharp <= 1.0f)   // 960/540=16/9 跳过宽屏适配
			return;
		Vector3 temp = s.transform.localPosition;
		float x = temp.x;
		// Scales the sprite's outer edge rather than its center, then adds back the half width, so
		// the sprite keeps its size. With x = -400, width 100 and ratio 1.25: (-450 × 1.25) + 50 =
		// -512.5.
		if (x < 0)
		{
			temp.x = (x - s.width / 2) * sharp + s.width / 2;
		}
		else
		{
			temp.x = (x + s.width / 2) * sharp - s.width / 2;
		}
		Debug.Log("Screen " + sharp + " x " + x + " temp.x " + temp.x);
		s.transform.localPosition = temp;
	}

	public static void GravityTop(Transform t, float rate = 2f)
	{
		if (t != null)
		{
			GravityTop(t.gameObject, rate);
		}
	}

	public static void GravityTop(GameObject go, float rate = 2f)
	{
		if (go == null)
		{
			return;
		}
		// Screen height in 960-wide design units, minus 540. At 1024×768 the height is 720, so d =
		// 180 and the object rises by 180/2 = 90 with the default rate; differences of 5 or less
		// are ignored.
		float p = 960;//参照分辨率
		float rBase = Screen.width / p;
		float height = Screen.height / rBase;
		int d = (int)height - 540;
		if (System.Math.Abs(d) > 5)
		{//有误差补偿
			Vector3 temp = go.transform.localPosition;
			go.transform.localPosition = new Vector3(temp.x, temp.y + d / rate, temp.z);
		}
	}
	public static void GravityBottom(Transform t, float rate = 2)
	{
		if (t != null)
		{
			GravityBottom(t.gameObject, rate);
		}
	}

	/// <summary>
	/// Mirror of GravityTop: the same offset moves the object down.
	/// </summary>
	public static void GravityBottom(GameObject go, float rate = 2f)
	{
		if (go == null)
		{
			return;
		}
		float p = 960;//参照分辨率
		float rBase = Screen.width / p;
		float height = Screen.height / rBase;
		int d = (int)height - 540;
		if (System.Math.Abs(d) > 5)
		{//有误差补偿
			Vector3 temp = go.transform.localPosition;
			go.transform.localPosition = new Vector3(temp.x, temp.y - d / rate, temp.z);
		}
	}

	public static string GetTimeStr(long tmpTime)
	{
		// Milliseconds are cut to whole seconds, then seven zeros turn them into ticks: 1500
		// becomes 1 second, or 10,000,000 ticks.
		long lTime = tmpTime / 1000;
		DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		long lTimeCon = long.Parse(lTime + "0000000");
		TimeSpan toNow = new TimeSpan(lTimeCon);
		DateTime resultTime = startTime.Add(toNow);
		// "HH" is the 24-hour clock, so morning and evening times print differently.
		string time = resultTime.ToString("yyyy年MM月dd日HH时mm分");
		return time;
	}
}
