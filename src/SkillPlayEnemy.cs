/*
 * Plays a skill aimed at the enemy side. SkillPlaying first unhooks the dispatch event, then
 * branches on artPlayType. Type 2 flies trajectory effects from the caster to the targets and
 * reaches SkillPlayHit when they land or after a one-second Invoke. Type 1 hits at once, and other
 * types either fly custom trajectories for skill 1007 or hit at once. targetCount chooses who is
 * affected: 1 means targetRole, 2 means the first two targetFriendRoles, and any other value means
 * every targetFriendRoles entry plus targetRole.
 */
using UnityEngine;
using DG.Tweening;

public class SkillPlayEnemy : SkillPlay
{
    public override void SkillOnHit()
    {
        Camera.main.transform.DOShakePosition(1, new Vector3(0.3f, 0.3f, 0), 30, 90, false);// 对象是mainCamera，震动了1秒，震动幅度里面是3个参数，震动程度和强度成正比，这里是30，震动的随机性为90，意味着震动的偏离程度会加大。

        if (sc.targetCount == 1)
        {
            st.targetRole.PlayHurt();
        }
        else if (sc.targetCount == 2)
        {
            // This needs at least two targetFriendRoles, and targetRole itself gets no hurt
            // reaction in this case.
            for (int i = 0; i < 2; i++)
            {
                st.targetFriendRoles[i].PlayHurt();
            }
        }
        else
        { 
            // Any other count, including 0 or 3 and above, hurts every friend of the target and
            // then the target itself.
            for (int i = 0; i < st.targetFriendRoles.Count; i++)
            {
                st.targetFriendRoles[i].PlayHurt();
            }
            st.targetRole.PlayHurt();
        }
    }

    protected override void SkillPlayHit()
    {
        Debug.Log(cel.name); 
        if (skillPlayHit != null)
        {
            if (sc.targetCount == 1)
            {
                AddOneFx(skillPlayHit, st.targetRole.skillPos.gameObject);
            }
            else if (sc.targetCount == 2)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddOneFx(skillPlayHit, st.targetFriendRoles[i].skillPos.gameObject);
                }
            }
            else
            {
                // artPlayType "4" puts one hit effect at st.targetPos instead of on each
                // character. The string is compared directly here, while SkillPlaying parses it as
                // an int.
                if (sc.artPlayType == "4")//区域型
                {
                    AddOneFx(skillPlayHit, st.targetPos.gameObject);
                }
                else
                {
                    // Here the effects go on each role's own object, not on its skillPos as they
                    // do when the count is 1 or 2.
                    foreach (var  item in st.targetFriendRoles)
                    {
                        AddOneFx(skillPlayHit, item.gameObject);
                    }
                    AddOneFx(skillPlayHit, st.targetRole.gameObject);
                }
            }
        }
        // The base SkillPlayHit calls SkillPlayBuff, so buffs follow the hit effects even when
        // there is no hit prefab.
        base.SkillPlayHit();
    }

    protected override void SkillPlayBuff()
    {
        if (buffs != null && buffs.Count > 0)
        {
            if (sc.targetCount == 1)
            {
                AddOneFx(buffs[0], st.targetRole.gameObject, true);
            }
            else if (sc.targetCount == 2)
            {
                // Buff i goes on target friend i until the buffs run out. For example, 3 friends
                // and 2 buffs put buffs[0] and buffs[1] on the first two friends.
                for (int i = 0; i < st.targetFriendRoles.Count; i++)
                {
                    if (i > buffs.Count - 1)
                    {
                        return;
                    }
                    AddOneFx(buffs[i], st.targetFriendRoles[i].gameObject, true);
                }
            }
            else
            {
                // Every friend of the target gets buffs[0], while targetRole itself gets no buff
                // here.
                for (int i = 0; i < st.targetFriendRoles.Count; i++)
                {
                    AddOneFx(buffs[0], st.targetFriendRoles[i].gameObject, true);
                }
            }
        }
    }

    protected override void SkillPlaying()
    { 
        base.SkillPlaying();

        // artPlayType is parsed as an int, so it must be numeric text or int.Parse throws.
        if (int.Parse(sc.artPlayType) == 2)
        {
            // Without trajectory prefabs or target friends, no projectile flies and the hit still
            // comes after one second.
            if (skillPlayTrack != null && skillPlayTrack.Count > 0 && st.friendRoles != null && st.targetFriendRoles.Count > 0)
            {
                if (sc.targetCount == 1)//单体
                {
                    GameObject missionFx = CreatGo(skillPlayTrack[0]);
                    fxList.Add(missionFx);
                    missionFx.transform.parent = st.fireRole.gameObject.transform;
                    missionFx.transform.position = st.fireRole.skillPos.position;
                    missionFx.transform.LookAt(st.targetRole.transform);
                    // The single projectile starts SkillPlayHit itself when its one-second linear
                    // tween completes, then destroys itself.
                    missionFx.transform.DOMove(st.targetRole.skillPos.position, 1f).OnComplete(delegate()
                    {
                        SkillPlayHit();
                        Destroy(missionFx);
                    }).SetEase(Ease.Linear);
                }
                else if (sc.targetCount == 2)//2人
                {
                    // Prefab i flies at target friend i, so targetFriendRoles needs at least as
                    // many entries as there are prefabs. The hit is timed by Invoke to match the
                    // one-second tweens.
                    for (int i = 0;i < skillPlayTrack.Count; i++)
                    {
                        GameObject missionFx = CreatGo(skillPlayTrack[i]);
                        fxList.Add(missionFx);
                        missionFx.transform.parent = st.fireRole.gameObject.transform;
                        missionFx.transform.localPosition = st.fireRole.skillPos.localPosition;
                        missionFx.transform.LookAt(st.targetFriendRoles[i].skillPos.transform);
                        missionFx.transform.DOMove(st.targetFriendRoles[i].skillPos.transform.position, 1f).OnComplete(delegate()
                        {
                            Destroy(missionFx);
                        });
                    }
                    Invoke("SkillPlayHit", 1f);
                }
                else//多体 
                {
                    foreach (var item in st.targetFriendRoles)
                    {
                        GameObject missionFx = CreatGo(skillPlayTrack[0]);
                        fxList.Add(missionFx);
                        missionFx.transform.parent = st.fireRole.gameObject.transform;
                        missionFx.transform.LookAt(item.transform);
                        missionFx.transform.localPosition = Vector3.zero;
                        missionFx.transform.DOMove(item.gameObject.transform.position, 1f).OnComplete(delegate()
                        {
                            Destroy(missionFx);
                        });
                    }
                    Invoke("SkillPlayHit", 1f);
                }
            }
            else
            {
                Invoke("SkillPlayHit", 1f);
            }
        }
        else if (int.Parse(sc.artPlayType) == 1)//立即
        {
            SkillPlayHit();
        }
        else//其他弹道
        {
            // Skill 1007 fires trajectory i at target friend i, stopping when the friends run out,
            // and then fires the last prefab at targetRole. For example, 3 prefabs and 2 friends
            // send prefabs 0 and 1 to the friends and prefab 2 to targetRole.
            if (sc.id == 1007)
            {
                for (int i = 0; i < skillPlayTrack.Count; i++)
                {
                    if(i >= st.targetFriendRoles.Count)
                    {
                        break;
                    }
                    GameObject missionFx = CreatGo(skillPlayTrack[i]);
                    fxList.Add(missionFx);
                    missionFx.transform.parent = st.fireRole.gameObject.transform;
                    missionFx.transform.localPosition = Vector3.zero;
                    missionFx.transform.LookAt(st.targetFriendRoles[i].skillPos.transform);
                    missionFx.transform.DOMove(st.targetFriendRoles[i].skillPos.transform.position, 1f).OnComplete(delegate()
                    {
                        Destroy(missionFx);
                    });
                }
                // skillPlayTrack must be non-empty here, since the index is Count - 1.
                GameObject missionFx2 = CreatGo(skillPlayTrack[skillPlayTrack.Count-1]);
                fxList.Add(missionFx2);
                missionFx2.transform.parent = st.fireRole.gameObject.transform;
                missionFx2.transform.localPosition = Vector3.zero;
                missionFx2.transform.LookAt(st.targetRole.skillPos.transform);
                missionFx2.transform.DOMove(st.targetRole.skillPos.transform.position, 1f).OnComplete(delegate()
                {
                    Destroy(missionFx2);
                });
                Invoke("SkillPlayHit", 1f);
            }
            else
            {
                // Other types that have no trajectory of their own reach the hit at once.
                SkillPlayHit();
                Debug.Log("弹道 other");
            } 
        }
    }
}
