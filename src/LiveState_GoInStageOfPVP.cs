/*
 * PVP entry variant. It moves the camera 5 units along x, then tweens it back over 2.5 seconds.
 * During the pan, the camera keeps looking at the cameras anchor and HP bars are refreshed each
 * frame. live.isOver is true for the pan and set false when it completes. Teams receive the PVP
 * team state, and their reports go to the inherited Complete.
 */
using UnityEngine;
using DG.Tweening;

public class LiveState_GoInStageOfPVP : LiveState_GoInStage
{

    void Start()
    {
        Vector3 v3 = CameraManager.Instance.MainCamera.transform.position;
        Vector3 v4 = CameraManager.Instance.MainCamera.transform.position;
        v4.x = v4.x + 5f;
        CameraManager.Instance.MainCamera.transform.position = v4;
        CameraManager.Instance.MainCamera.transform.LookAt(ScenePosField.Ins.cameras.transform);

        CameraManager.Instance.MainCamera.transform.DOMove(v3, 2.5f).OnUpdate(OnUpdate).OnComplete(delegate ()
        {
            live.isOver = false;
        });

        // Set right after the tween starts, so live.isOver is true for the whole pan.
        live.isOver = true;
        foreach (var item in live.teams)
        {
            TeamState_GoInStageOfPVP teamState = item.gameObject.AddComponent<TeamState_GoInStageOfPVP>();
            teamState.TeamOver = this.Complete;
        }

    }

    void OnUpdate()
    {
        CameraManager.Instance.MainCamera.transform.LookAt(ScenePosField.Ins.cameras.transform);
        live.UpdateHpBarPos();
    }
}
