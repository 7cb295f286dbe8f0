using UnityEngine;
using DG.Tweening;

/// <summary>
/// Revive: restores hp by hpValue, returns to idle and hands straight back to the runner in the
/// same frame.
/// </summary>
public class CharactorState_Relive : CharactorState
{
    public float hpValue;

    void Start()
    {
        chara.ChangeHp(hpValue, true);

        CrossState(AnimState.f_Idle.ToString(), 1, 0.25f);
        CallRunnerSwitch();
        UnityEngine.Object.Destroy(this);

        // Destroy is deferred to the end of the frame, so this reset to the unmirrored scale still
        // runs.
        transform.localScale = Vector3.one;
    }
}
