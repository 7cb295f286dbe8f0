/*
 * Startup screen that plays the OP.mp4 intro full screen, unless Global.ignoreOp is already set,
 * then moves straight to the loading-button screen. The flag is set after the first pass, so the
 * intro is not played on later visits.
 */
using UnityEngine;
using System.Collections;

[NoStaticTop]
[PrefabAttr("OP/Prefab_OP")]
[NoLoadingShow]
public class OPController : EasyBaseController<OPView>
{

}
[NoStaticTop]
[AppearEffect(AppearType.NONE)]
[NoLoadingShow]
public class OPView : EasyBaseView<OPController>
{
    public override void InitView()
    {
        StartCoroutine(InitManager());
    }
    IEnumerator InitManager()
    {
        if (!Global.ignoreOp)
        {
            Handheld.PlayFullScreenMovie("OP.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
            // Waits two frames after the movie call before going on.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }
		yield return new WaitForEndOfFrame();
        // Set whether or not the movie played, so any later return here skips it.
        Global.ignoreOp = true;
        UIManager.instance.NextMoudleImmediately(new LoadingButtonController());
    }

}
