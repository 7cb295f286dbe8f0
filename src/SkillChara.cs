/*
 * A character slot in the skill test scene. LoadRole replaces the current model with a prefab
 * loaded from Resources using the path held in SkillTest. PlayHurt plays the hurt animation and
 * spawns a two-second hit effect at skillPos.
 */
using UnityEngine;

public class SkillChara : MonoBehaviour
{
    public Animator amin;
    public GameObject role;
    public SkillTest skillTest;
    public bool isTarget;
    public Transform skillPos;

    public void LoadRole()
    {
        if (role != null)
        {
            Destroy(role);
        }

        GameObject roleObj = Resources.Load(skillTest.rolePath + skillTest.label_Role.text) as GameObject;
        if (roleObj == null)
        {
            Debug.Log("模型不存在");
            return;
        }

        GameObject mode = Instantiate(roleObj) as GameObject;
        mode.transform.localScale = Vector3.one;
        mode.transform.parent = this.transform; 
        mode.transform.localPosition = Vector3.zero;  
        if (isTarget)
        {
            // Target-side models are turned 180 degrees around Y so they face the opposite way
            // from the firing side.
            mode.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f)); 
        }
        role = mode;
        // amin is replaced with the new model's Animator, and PlayHurt relies on it.
        amin = role.GetComponent<Animator>(); 
    }

    public void PlayHurt()
    {
        amin.CrossFade("hurt", 0.5f);

        GameObject go = Instantiate(skillTest.hurt2) as GameObject;
        go.transform.position = skillPos.position;	
        Destroy(go, 2);
    }
}
