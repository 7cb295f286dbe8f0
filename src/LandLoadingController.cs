/*
 * Holds settings a caller fills before the loading screen opens. LandLoadingView copies
 * onComplete, startLoading and autoFinish at init, and reads subStart, isVersion, asyncLoading,
 * asyncLoadingStart and nextModule from here.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Collections.Generic;

[PrefabAttr("LandLoading/Prefab_LandLoading")]
[NoStaticTop]
public class LandLoadingController : EasyBaseController<LandLoadingView>
{
    public float startProgress = 0;

    public float subStart = 0;
    public float subEnd = 1;

    public Action onComplete;

	public bool autoFinish = true;

    public Action<LandLoadingView> startLoading;

    public IEnumerator asyncLoadingStart;

    public bool asyncLoading;
    public bool isVersion;
    public BaseController nextModule;

    public System.Action AfterComplete;
}
