using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays a skill that lands only on the caster. Hit and buff effects are attached to fireRole. Type
/// 2 with targetCount 1 runs a one-second tween whose end triggers the hit.
/// </summary>
public class SkillPlaySelf : SkillPlay
{
    protected override void SkillPlayHit()
    {
        if (skillPlayHit != null)
        {
            AddOneFx(skillPlayHit, st.fireRole.gameObject);
            SkillPlayBuff();
        }

        base.SkillPlayHit();
    }

    protected override void SkillPlayBuff()
    {
        if (buffs != null && buffs.Count > 0)
        {
            // Only the first buff prefab is used.
            AddOneFx(buffs[0].gameObject, st.fireRole.gameObject, true);
        }
    }

    protected override void SkillPlaying()
    {
        if (int.Parse(sc.artPlayType) == 2 && skillPlayTrack != null)
        {
            if (sc.targetCount == 1)//自己
            {
                GameObject missionFx = CreatGo(skillPlayTrack[0]);
                fxList.Add(missionFx);
                missionFx.transform.parent = st.fireRole.gameObject.transform;
                missionFx.transform.localPosition = Vector3.zero;
                // The tween moves to the caster's own position, where the effect already sits at
                // local zero, so it acts as a one-second delay before SkillPlayHit.
                missionFx.transform.DOMove(st.fireRole.gameObject.transform.position, 1f).OnComplete(SkillPlayHit);
            }
        }
        else if (int.Parse(sc.artPlayType) == 1)//立即
        {
            SkillPlayHit();
        }
        else//其他弹道
        {
            SkillPlayHit();
            Debug.Log("弹道 other");
        }
    }
}
