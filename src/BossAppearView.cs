/*
 * Shows the boss's name on entry and, 0.2 seconds later, collects and pauses every particle system
 * under the controller's character so that PlayParticle can resume them all together. Its data
 * comes from BossApperaController.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

[AppearEffect(AppearType.NONE)]
public class BossAppearView : EasyBaseView<BossApperaController>
{
    public UITexture top;
    public UITexture bottom;
    public UITexture light;

    public UILabel name;
    List<ParticleSystem> pss = new List<ParticleSystem>();

    public override void InitView()
    {
        name.text = GetController().name;
        StartCoroutine(Delay());
    }


    /// <summary>
    /// A PlayParticle call made before this coroutine finishes finds the list empty and plays
    /// nothing.
    /// </summary>
    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(.2f);
        ParticleSystem[] ttps =  GetController().chara.GetComponentsInChildren<ParticleSystem>();
        pss.AddRange(ttps);
        foreach (var p in pss)
        {
            p.Pause();
        }
    }

    public void PlayParticle()
    {
        foreach (var p in pss)
        {
           
            p.Play();
        }
    }

    void SetAnim()
    {
        // Top fills over 0.5 s, the light starts fading in at 0.2 s, and bottom fills from 0.5 s,
        // so bottom begins just as top completes.
        DOTween.To(f =>
        {
            top.fillAmount = f;
        }, 0, 1, .5f);

        DOTween.To(f =>
        {
            bottom.fillAmount = f;
        }, 0, 1, .5f).SetDelay(.5f);

        DOTween.To(f =>
        {
            light.alpha = f;
        }, 0, 1, .5f).SetDelay(.2f);
    }
	
}
