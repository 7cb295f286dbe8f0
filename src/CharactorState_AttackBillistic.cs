/*
 * Ranged attack that stays in place: the attack clip plays, onBegin triggers bac.Before, and onHit
 * launches a projectile from the attacker's skillPos2 toward the target's. The projectile tweens
 * over billisticTime with an InQuart ease; on arrival it applies Hit, is removed and ends the
 * state with Over. Without a projectile prefab, the same Hit and Over follow a billisticTime
 * delay.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Assets.Script.Battle.Other.Closeup;

public class CharactorState_AttackBillistic : CharactorState_Attack
{

    void Start()
    {
        Guider();
    }
    public override void RunAnim()
    {

        GetBac();
        CrossState(attackState.ToString());
        this.chara.eventListener.onBegin += Begin;
    }
    /// <summary>
    /// 伤害开始计算
    /// </summary>
    protected void Begin()
    {
        // Each handler unsubscribes itself first, so it fires once per attack.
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
        AudioPlay.GetInstance().LoadEffectOnceWithAudioName("battleCommon/Ballistic");
        this.chara.eventListener.onHit -= Launch;
        if (bac.billisticGo != null)
        {
            GameObject go =  GameObject.Instantiate(this.bac.billisticGo, chara.skillPos2.position, Quaternion.identity) as GameObject;
            go.transform.DOMove(target.skillPos2.position, billisticTime).OnComplete(() =>
            {
                Hit();//计算伤害
                GameObject.Destroy(go, 0.1f);//销毁投射物
                Over();//状态结束
            }).SetEase(Ease.InQuart);
            go.transform.DOLookAt(target.skillPos2.position, billisticTime);
            go.AddComponent<Destroy>().lifetime = billisticTime + 0.2f;
        }
        else
        {
            // The delay runs as a coroutine on runner.live, not on this component.
            this.runner.live.StartCoroutine(DelyExecute());
        }

    }
    IEnumerator DelyExecute()
    {
        yield return new WaitForSeconds(billisticTime);
        ActtackDieCloseup();
        Hit();
        Over();
    }
}
