/*
 * Runs the tutorial hints on the lineup screen. step counts completed drops (0, 1, then 2) and is
 * exposed as GetGuiderStep, which DragItem reads and increments. SetGuiderAnimationShowByStep
 * clones a hint animation for a non-negative index, or removes it and moves the finger hint for a
 * negative one; in SiSi mode it always shows clone 2 except for index -2, which removes it. Each
 * new clone replaces the previous one held in obj_moveAni. GuiderDealy replays that clone through
 * PlayGuiderAnimation.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreFightGuider : MonoBehaviour {

    private GameObject obj_moveAni;
	public GameObject obj_subFinger;
    public List<GameObject> guiderActionList;
    public List<Transform> boxColliderList;
    private int step;
    public bool isPlayAnimation = true;
    public const int Step_index_1 = 0;
    public const int Step_index_2 = 1;
    public const int Step_index_3 = 0;
    public const int Step_index_4 = 1;
    public const int Step_1 = 0;
    public const int Step_2 = 1;
    public const int Step_3 = 2;
    public const int POS_KONGQUE = 1;
    public const int POS_WANGMO = 3;
    public const int POS_SISI = 4;
    public const int KONGQUE = 3;
    public const int LOLI = 2;
    public const int SISI = 4;
    // Use this for initialization

    public void Init()
    {
        // Starts with the step 0 hint.
        SetGuiderAnimationShowByStep(0);

        bool state = PreFightView.Instance.IsGuider;
        // Enables the first three colliders only during the tutorial; boxColliderList needs at
        // least three entries.
        for (int i = 0; i < 3; i++)
        {
            boxColliderList[i].gameObject.SetActive(state);
        }
    }

    public void SetGuiderAnimationShowByStep(int index, bool isTrue = false)
    {
        if (PreFightView.Instance.isGuiderSiSi)
        {
            if (index == -2)
            {
                Destroy(obj_moveAni);
                PreFightView.Instance.SetFingerPosByIndex(2, true);
                return;
            }

            if (obj_moveAni != null)
                Destroy(obj_moveAni);
            AddGuiderAnimation(2, 2);
            PreFightView.Instance.SetFingerPosByIndex(2,false);
            return;
        }


        if (PreFightView.Instance.IsGuider)
        {
            // A negative index clears isPlayAnimation, which stops PlayGuiderAnimation from
            // calling GuiderDealy back.
            isPlayAnimation = index >= 0 ? true : false;
            if (index >= 0 && step < 2)
            {
                if (obj_moveAni != null)
                    Destroy(obj_moveAni);
                
                AddGuiderAnimation(index, PreFightView.GuiderIns.GetGuiderStep);
                // DragItem passes index 1 with isTrue after the first correct drop, and that
                // advances NewbieGuideView.
                if (index == 1)
                {
                    if (isTrue)
                    {
                        NewbieGuideView.Instance.ExecuteNext();
                    }
                }
            }
            else
            {
                Destroy(obj_moveAni);
                // Step 2 means both drops are done: the colliders are swapped, the guide advances,
                // and the finger moves to position 0.
                if (step == 2)
                {
                    SetBoxColliderByStep(0);
                    NewbieGuideView.Instance.ExecuteNext();
					PreFightView.Instance.SetFingerPosByIndex(0, false);
                }
                else
                {
					PreFightView.Instance.SetFingerPosByIndex(PreFightView.GuiderIns.GetGuiderStep, true);
                }
            }
        }
    }

    private void AddGuiderAnimation(int index, int step)
    {
        PreFightView.Instance.SetFingerPosByIndex(step,false);
        // The clone takes the template's parent and local position, scale and rotation, so it
        // appears where the template sits. The step parameter hides the field of the same name.
        obj_moveAni = GameObject.Instantiate(guiderActionList[index]) as GameObject;
        obj_moveAni.transform.parent = guiderActionList[index].transform.parent;
        obj_moveAni.transform.localPosition = guiderActionList[index].transform.localPosition;
        obj_moveAni.transform.localScale = guiderActionList[index].transform.localScale;
        obj_moveAni.transform.localRotation = guiderActionList[index].transform.localRotation;
        obj_moveAni.SetActive(true);
    }

    /// <summary>
    /// The callback runs only while playing is allowed and a clone exists.
    /// </summary>
    public void PlayGuiderAnimation(System.Action callBack)
    {
        if (isPlayAnimation)
        {
            if (obj_moveAni != null)
            {
                obj_moveAni.SetActive(true);
                callBack();
            }
        }
    }

    public int GetGuiderStep
    {
        get
        {
            return step;
        }
        set
        {
            step = value;
        }
    }

    /// <summary>
    /// Disables the collider at step and enables the other of the first two. Step 0 turns collider
    /// 0 off and collider 1 on; any other step turns collider 0 on.
    /// </summary>
    public void SetBoxColliderByStep(int step)
    {
        boxColliderList[step].gameObject.SetActive(false);
        int index;
        if (step == 0)
        {
            index = 1;
        }
        else
        {
            index = 0;
        }
        boxColliderList[index].gameObject.SetActive(true);

        NewbieGuideView.Instance.finger.SetActive(true);
    }


}
