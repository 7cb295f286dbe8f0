/*
 * Base driver for one skill animation. Init stores the skill config and the test scene, finds the
 * caster's CharactorEventListener and loads the effect prefabs. Play crossfades the caster into
 * its skill state and hooks the listener's begin, dispatch, hit and over events. Subclasses
 * override SkillPlaying to launch projectiles and then reach SkillPlayHit, which places hit and
 * buff effects. Every spawned effect is added to fxList so that Clear can remove it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SkillPlay : MonoBehaviour
{
    public string skillPath = string.Empty;
    public SkillConst sc;
    protected SkillTest st;

    protected CharactorEventListener cel;

    public GameObject skillPlayBefore;

    public GameObject skillPlayAfter;

    public List<GameObject> skillPlayTrack;

    public GameObject skillPlayHit;

    public List<GameObject> buffs;

    public List<GameObject> fxList = new List<GameObject>();

    /// <summary>
    /// Spawns fx as a child of role at its local origin. Non-buff effects are destroyed after 3.5
    /// seconds, while buffs stay until Clear.
    /// </summary>
    public void AddOneFx(GameObject fx, GameObject role, bool isBuff = false)
    {
        GameObject go = Instantiate(fx) as GameObject;
        fxList.Add(go);
        go.transform.parent = role.transform;
        go.transform.localPosition = Vector3.zero;

        if (!isBuff)
        {
            Destroy(go, 3.5f);
        }
    }

    public GameObject CreatGo(GameObject go)
    {
        GameObject missionFx = Instantiate(go) as GameObject;
        return missionFx;
    }

    public void LoadAllFx()
    {
        // Unused assets are unloaded before this skill's prefabs load. artEffectB and probbuff may
        // each name several prefabs separated by commas.
        Resources.UnloadUnusedAssets();
        skillPlayBefore = Load(sc.artEffectA);
        skillPlayHit = Load(sc.artEffectC);
        skillPlayTrack = GetFxs(sc.artEffectB);
        buffs = GetFxs(sc.probbuff);
    }

    public void Init(SkillConst sc, SkillTest st)
    {
        // Call this only after the caster's model is loaded, because the listener is read from
        // fireRole.role. st is assigned before LoadAllFx because Load reads st.skillPath.
        cel = st.fireRole.role.GetComponent<CharactorEventListener>();
        this.sc = sc;
        this.st = st;
        LoadAllFx();
    }

    public void Play()
    {
        st.fireRole.amin.CrossFade("skill", 0f);
        AddEvent();
    }

    public List<GameObject> GetFxs(string name)
    {
        List<GameObject> go = new List<GameObject>();

        if (!string.IsNullOrEmpty(name))
        {
            // For example, "a,b" loads "a" and "b". Names that load nothing are skipped, so the
            // list may be shorter than the number of names, or empty.
            if (name.IndexOf(',') >= 0)
            {
                //多个特效
                string[] nameArr = name.Split(',');
                foreach (string item in nameArr)
                {
                    GameObject temp = Load(item);
                    if (temp != null)
                    {
                        go.Add(temp);
                    }
                }
            }
            else
            {
                //单个gameobject
                GameObject temp = Load(name);
                if (temp != null)
                {
                    go.Add(temp);
                }
            }
        }

        return go;
    }

    public GameObject Load(string path)
    {
        // A name X loads the Resources path st.skillPath + X.
        path = st.skillPath + path;
        return Resources.Load(path) as GameObject;
    }

    protected virtual void AddEvent()
    {
        // Each handler removes itself when it runs. onHit is removed only in SkillPlayAftre, so
        // every hit event before onOver reaches SkillOnHit.
        cel.onBegin += SkillPlayBefore;
        cel.onSkillDispatch += SkillPlaying;
        cel.onHit += SkillOnHit;
        cel.onOver += SkillPlayAftre;
    }

    protected virtual void SkillPlayBefore()
    {
        cel.onBegin -= SkillPlayBefore;

        if (skillPlayBefore != null)
        {
            GameObject missionFx = CreatGo(skillPlayBefore);
            fxList.Add(missionFx);
            missionFx.transform.parent = cel.gameObject.transform;
            missionFx.transform.localPosition = Vector3.zero;
            Destroy(missionFx, 3.5f);
        } 
    }

    protected virtual void SkillPlaying()
    {
        cel.onSkillDispatch -= SkillPlaying;
    }

    protected virtual void SkillPlayAftre()
    {
        cel.onOver -= SkillPlayAftre;

        cel.onHit -= SkillOnHit;

        if (skillPlayAfter != null)
        {
            GameObject missionFx = CreatGo(skillPlayAfter);
            fxList.Add(missionFx);
            missionFx.transform.parent = cel.gameObject.transform;
            missionFx.transform.localPosition = Vector3.zero;
        }

        // This clears every onBegin subscriber, not only this instance's.
        cel.onBegin = null;
    }

    /// <summary>
    /// Runs on each onHit animation event. It does nothing here; the enemy subclass shakes the
    /// camera and plays hurt reactions.
    /// </summary>
    public virtual void SkillOnHit()
    {
    }

    protected virtual void SkillPlayHit()
    {
        SkillPlayBuff();
    }

    protected virtual void SkillPlayBuff()
    {
        if (buffs != null && buffs.Count > 0)
        { 
        }
    }

    public void Clear()
    {
        // Entries whose timed Destroy has already run stay in fxList until this clears the list.
        foreach (GameObject item in fxList)
        {
            Destroy(item);
        }

        fxList.Clear();
    }
}
