/*
 * A sweepable object that faces cameraLj each frame and can fade its _TintColor alpha.
 * ClickCleanLj hides the bubble after destroyDelay; 0.4 s later the object removes itself from
 * SweepManager's list, calls CleanAward and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class SweepGameObject : MonoBehaviour
{
    public GameObject paopaoObj;
    public MeshRenderer mr;
    public float destroyDelay = 2.5f;
    public bool isChangeAlpha;

    // Use this for initialization
    void Start()
    {
    }

    protected IEnumerator DelayedDestroy()
    {
        yield return new WaitForSeconds(destroyDelay);
        paopaoObj.SetActive(false);
        yield return new WaitForSeconds(0.4f);
        SweepManager.Ins.objList.Remove(gameObject);
        SweepManager.Ins.CleanAward();
        Destroy(gameObject);
    }

    void LateUpdate()
    {
        transform.LookAt(MangeDollHouse.Instance.cameraLj.transform);
        ChangeAlpha();
    }
    public void ClickCleanLj()
    {
        StartCoroutine(DelayedDestroy());
    }

    void ChangeAlpha()
    {
        if (mr != null && isChangeAlpha)
        {
            Color color = mr.material.GetColor("_TintColor");
            if (color.a <= 0)
            {
                isChangeAlpha = false;
                return;
            }
            // Alpha drops by 0.02 per frame, so full alpha takes 50 frames, and fading stops once
            // it reaches 0.
            color.a -= 0.02f;
            mr.material.SetColor("_TintColor", color);
        }
    }


}
