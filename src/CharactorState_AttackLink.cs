using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Beam attack: a line is drawn from attacker to target and damage is applied at once.
/// </summary>
public class CharactorState_AttackLink : CharactorState_Attack
{
    public GameObject lineGo;

    void Start()
    {
        Guider();
    }
    public override void RunAnim()
    {

        GetBac();
        CrossState(attackState.ToString());
        this.chara.eventListener.onBegin += Begin;
        ActtackDieCloseup();
    }
    protected void Begin()
    {
        this.chara.eventListener.onBegin -= Begin;
        bac.Before();
        //动画播放到投射物出现的地方
        this.chara.eventListener.onHit += Launch;

    }
    /// <summary>
    /// 投射物开始飞行
    /// </summary>
    protected void Launch()
    {
        this.chara.eventListener.onHit -= Launch;
        if (bac.billisticGo != null)
        {
            // Every LineRenderer in the prefab is pointed at both characters, so the prefab's own
            // position does not matter.
            lineGo = GameObject.Instantiate(this.bac.billisticGo, Vector3.zero, Quaternion.identity) as GameObject;
            LineRenderer[] ls = lineGo.GetComponentsInChildren<LineRenderer>();
            foreach (var lR in ls)
            {
                lR.SetPosition(0, chara.skillPos2.position);
                lR.SetPosition(1, target.skillPos2.position);
            }
        }
        // Damage is applied immediately; the beam only stays visible for moveTime before the state
        // ends, so the animation's own end (which Hit listens for) does not end it.
        Hit();
        this.chara.eventListener.onOver -= Over;
        this.runner.live.StartCoroutine(DelyExecute());
    }
    IEnumerator DelyExecute()
    {
        yield return new WaitForSeconds(moveTime);
        GameObject.Destroy(lineGo);
        Over();
    }
}
