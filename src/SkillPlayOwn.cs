/*
 * Plays a skill aimed at the caster's own side, using friendRoles and fireRole where the enemy
 * version uses the target side. For artPlayType 2, SkillPlaying flies trajectory effects from the
 * caster to friends and reaches SkillPlayHit on arrival or after a one-second Invoke. Type 1,
 * other types, and type 2 without prefabs or friends hit at once. SkillPlayHit places hit effects
 * according to targetCount, and the base then adds the buffs.
 */
using UnityEngine;
using DG.Tweening;

public class SkillPlayOwn : SkillPlay
{

    protected override void SkillPlayHit()
    {
        if (skillPlayHit != null)
        {
            if (sc.targetCount == 1)
            {
                AddOneFx(skillPlayHit, st.friendRoles[0].gameObject);
            }
            else if (sc.targetCount == 2)
            {
                // With a count of 2, the hit effects go on targetFriendRoles[0] and
                // targetFriendRoles[1].
                for (int i = 0; i < 2; i++)
                {
                    AddOneFx(skillPlayHit, st.targetFriendRoles[i].gameObject);
                }
            }
            else
            {
                // Type "4" puts one effect at st.ownPos; otherwise every friend and the caster
                // each get one.
                if (sc.artPlayType == "4")//区域型
                {
                    AddOneFx(skillPlayHit, st.ownPos.gameObject);
                }
                else
                {
                    foreach (var item in st.friendRoles)
                    {
                        AddOneFx(skillPlayHit, item.gameObject);
                    }
                    AddOneFx(skillPlayHit, st.fireRole.gameObject);
                }
            }
        }

        base.SkillPlayHit();
    }

    protected override void SkillPlayBuff()
    {
        if (buffs != null && buffs.Count > 0)
        { 
            if (sc.targetCount == 1)
            {
                AddOneFx(buffs[0], st.friendRoles[0].gameObject, true);
            }
            else if (sc.targetCount == 2)
            {
                // Buff i goes on friend i until the buffs run out. For example, 2 buffs and 4
                // friends cover friends 0 and 1.
                for (int i = 0; i < st.friendRoles.Count; i++)
                {
                    if (i > buffs.Count - 1)
                    {
                        return;
                    }
                    AddOneFx(buffs[i], st.friendRoles[i].gameObject, true);
                }
            }
            else
            {
                // The loop runs to targetFriendRoles.Count but indexes friendRoles, so friendRoles
                // needs at least that many entries. The caster also gets buffs[0].
                for (int i = 0; i < st.targetFriendRoles.Count; i++)
                {
                    AddOneFx(buffs[0], st.friendRoles[i].gameObject, true);
                }
                AddOneFx(buffs[0], st.fireRole.gameObject, true);
            }
        }
    }

    protected override void SkillPlaying()
    {
        // If any check here fails, including missing prefabs or no friends, control falls past the
        // type 1 test to the immediate hit.
        if (int.Parse(sc.artPlayType) == 2 && skillPlayTrack != null && skillPlayTrack.Count > 0 && st.friendRoles != null && st.friendRoles.Count > 0)
        {
            if (sc.targetCount == 1)//单体
            {
                GameObject missionFx = CreatGo(skillPlayTrack[0]);
                fxList.Add(missionFx);
                missionFx.transform.parent = st.fireRole.gameObject.transform;
                missionFx.transform.localPosition = Vector3.zero;
                // The tween's OnComplete calls SkillPlayHit directly. This projectile is not
                // destroyed on arrival and stays until Clear.
                missionFx.transform.DOMove(st.friendRoles[0].gameObject.transform.position, 1f).OnComplete(SkillPlayHit);
            }
            else if (sc.targetCount == 2)//2人
            {
                // Prefab i flies to friend i, so friendRoles needs as many entries as there are
                // prefabs.
                for (int i = 0; i < skillPlayTrack.Count; i++)
                {
                    GameObject missionFx = CreatGo(skillPlayTrack[i]);
                    fxList.Add(missionFx);
                    missionFx.transform.parent = st.fireRole.gameObject.transform;
                    missionFx.transform.localPosition = Vector3.zero;
                    missionFx.transform.DOMove(st.friendRoles[i].gameObject.transform.position, 1f).OnComplete(delegate()
                    {
                        Destroy(missionFx);
                    });
                }
                Invoke("SkillPlayHit", 1f);
            }
            else//多体 
            {
                foreach (var item in st.friendRoles)
                {
                    GameObject missionFx = CreatGo(skillPlayTrack[0]);
                    fxList.Add(missionFx);
                    missionFx.transform.parent = st.fireRole.gameObject.transform;
                    missionFx.transform.localPosition = Vector3.zero;
                    // These tweens have no completion callback, so the projectiles remain until
                    // Clear.
                    missionFx.transform.DOMove(item.gameObject.transform.position, 1f);
                }
                Invoke("SkillPlayHit", 1f);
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
