/*
 * Plays the run animation while tweening to the stage position over runTime seconds. It then
 * passes the character to Over, if set, and removes itself.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class CharactorState_Run : CharactorState
{
    public float runTime = 1.5f;

    public Action<Charactor> Over;

	void Start ()
    {
        CrossState(AnimState.f_Run.ToString(), 1, 0.25f);
        transform.DOMove(chara.stagePosition.transform.position, runTime).OnComplete(OnOver);
    }

    void OnOver()
    {
        if (Over != null)
        {
            Over(chara);
        }
        UnityEngine.Object.Destroy(this);
    }
}
