/*
 * Dims or restores the battle scene by scaling the colors of renderers under objects tagged scene,
 * of terrain materials and of detail colors. SetSceneMask pairs a 0.5 multiplier with a 2
 * multiplier to undo it. isSetSceneMask lets ResetSceneMask undo only a mask that is applied. The
 * class also holds the team, skill and camera anchors that battle setup reads through Ins.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ScenePosField : MonoBehaviour
{

    private static ScenePosField ins;

    public static ScenePosField Ins
    {
        get
        {
            if (ins == null)
            {
                // Looked up on the object named ScenceInit, so that object must carry this
                // component.
                ins = GameObject.Find("ScenceInit").GetComponent<ScenePosField>();
            }
            return ins;
        }
    }

    public List<Transform> leftTeamPos;
    public List<Transform> rightTeamPos;
    public Transform skillPos;
    public Transform leftSkillPos;
    public Transform rightSkillPos;
    public Transform leftSkillClosePos;
    public Transform rightSkillClosePos;

    List<Renderer> sceneRenderers;

    /// <summary>
    /// Each terrain's original material type, recorded when the renderers are gathered, so SetColor
    /// can restore it for multipliers of 1 or more.
    /// </summary>
    Dictionary<Terrain, Terrain.MaterialType> terrains;

    bool isSetSceneMask = false;
    public List<Transform> battlePoss;
    public GameObject teamPoss;
    public Transform cameras;


    public List<Renderer> SceneRenderers
    {
        get
        {
            // Rebuilt whenever the cached list is empty, which also rebuilds the terrain map;
            // SetColor reads this property before it touches terrains.
            if (sceneRenderers == null || sceneRenderers.Count <= 0)
            {
                sceneRenderers = new List<Renderer>();

                GameObject[] goes = GameObject.FindGameObjectsWithTag("scene");
                foreach (var item in goes)
                {
                    Renderer[] renderers = item.GetComponentsInChildren<Renderer>();
                    sceneRenderers.AddRange(renderers);
                }

                //寻找场景s下的地形
                terrains = new Dictionary<Terrain, Terrain.MaterialType>();
                Terrain[] trs = GameObject.FindObjectsOfType<Terrain>();
                foreach (var item in trs)
                {
                    terrains.Add(item, item.materialType);
                }
            }
            return sceneRenderers;
        }
    }

    public void SetColor(float f)
    {
        foreach (var r in SceneRenderers)
        {
            if (r == null)
            {
                continue;
            }
            foreach (var m in r.materials)
            {
                if (m == null)
                {
                    continue;
                }

                // Alpha is forced to 1, so only the color channels change. Example: 0.5 on (0.8,
                // 0.6, 0.4) gives (0.4, 0.3, 0.2).
                Color c = m.color * f;
                c.a = 1;
                m.color = c;
            }
        }
        // Below 1, each terrain gets a new Legacy Diffuse material with its color scaled;
        // otherwise the recorded type is restored. Detail colors are scaled in both branches.
        if (f < 1)
        {
            foreach (var kv in terrains)
            {
                kv.Key.materialType = Terrain.MaterialType.Custom;
                Material mat = new Material(Shader.Find("Legacy Shaders/Diffuse"));
                mat.color = mat.color * f;
                kv.Key.materialTemplate = mat;

                foreach (DetailPrototype dp in kv.Key.terrainData.detailPrototypes)
                {
                    dp.healthyColor = dp.healthyColor * f;
                    dp.dryColor = dp.dryColor * f;
                }
            }
        }
        else
        {
            foreach (var kv in terrains)
            {
                kv.Key.materialType = kv.Value;
                foreach (DetailPrototype dp in kv.Key.terrainData.detailPrototypes)
                {
                    dp.healthyColor = dp.healthyColor * f;
                    dp.dryColor = dp.dryColor * f;
                }
            }
        }
    }

    public void SetSceneMask(bool flag)
    {
        if (flag)
        {
            // 0.5 followed later by 2 multiplies to 1, returning the colors to where they started.
            SetColor(0.5f);
        }
        else
        {
            SetColor(2f);
        }
        isSetSceneMask = flag;
    }

    public void ResetSceneMask()
    {
        // Only undoes a mask that is currently set, so repeated calls scale the colors just once.
        if (isSetSceneMask)
        {
            SetColor(2f);
            isSetSceneMask = false;
        }
    }
}
