/*
 * Default platform hooks for resource caching, memory release and socket setup, which
 * IOSCacheStrategy overrides in part. Most methods act on the shared ResInstance singleton. They
 * clear the battle cache after a fight and drop loaded textures before memory is freed. Textures
 * are looked up either in the permanent dictionary or through the ordinary texture dictionary. The
 * flag methods return fixed defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Net.Sockets;

public class CacheStrategy
{
      //游戏结束
      public virtual void AfterBattleFinish()
      {
          // Logs the count before clearing, so the log shows how many resources the finished
          // battle left cached.
          Log.b("Cached Res Count:"+ResInstance.instance.cacheResMyRole.Young.Count);
          ResInstance.instance.cacheResMyRole.Young.Clear();
          ResInstance.instance.cacheResMyRole.ClearYoungContainer();
      }

        public virtual List<PlayerRole> LoginLoad()
      {
          List<PlayerRole> onBattleRoles = UserInstance.OnBattleRoles();
          return onBattleRoles;
       }

        public virtual List<RoleConfig> LoginModelLoad() {
            return new List<RoleConfig>();
        }

        //转生界面(释放多余的纹理和资源)
        public virtual void ReleaseMemForIntoDollhouse() 
        {
            ResInstance.instance.textureDict.Clear();
            // Drops the common cache reference first, so that reference no longer counts as a use
            // when UnloadUnusedAssets runs.
            ResInstance.instance.cacheResCommon = null;
            Resources.UnloadUnusedAssets();
        }

      //取得已加载的texture
      public virtual Texture2D LoadTextturae2D(String path)
      {
            return ResInstance.instance.textureDict[path];
      }

      //混策略专用
      public virtual bool HasTurnInEffect() {
            return false;
      }

      //针对ios设备
      public virtual bool HasHighEffect() {
          return false;
      }

      public virtual Texture2D LoadOutsideTexture(string path, Action<Texture2D> callback)
      {
          if (ResInstance.instance.permTextureDict.ContainsKey(path))
          {
              Texture2D tex = ResInstance.instance.permTextureDict.GetInCache(path);
            // The callback fires only for a non-null cached texture; a null one is still returned
            // from this branch without calling back.
            if (callback != null && tex != null)
            {
                callback(tex);
            }
            // In development mode the returned texture is reloaded from Resources, after the
            // callback has already received the cached one.
            if (Global.isDevelopeMode)
            {
                Debug.Log( "vaue is " +  path);
                tex = Resources.Load(path, typeof(Texture2D)) as Texture2D;
            }
            return tex;
          }
          else
          {
              // Paths missing from the permanent dictionary go to the regular texture dictionary,
              // which also receives the callback.
              return ResInstance.instance.textureDict.TryLoadOutside(path, callback);
          }
      }

      public virtual bool HasNetMessageWait() {
          return true;
      }

      public virtual Socket CreateSocket() {
          return new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      }

      /// <summary>
      /// Returns the address unchanged; the iOS strategy rewrites IPv4 addresses instead.
      /// </summary>
      public virtual string ConverIP(string ipAddr) {
          return ipAddr;
      }
}
