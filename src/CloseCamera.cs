/*
 * Swaps the main camera for a close-up camera while battle UI is hidden. Each Play overload calls
 * Init to place closeCamera near a target, aims it, enables it in place of mainCamera and hides
 * the UI through ShowHideUI. Three of the overloads also orbit the camera with a DOTween tween.
 * UnPlay reverses the camera swap and shows the UI again.
 */
using UnityEngine;
using DG.Tweening;

public class CloseCamera : MonoBehaviour
{
    public Camera closeCamera;
    public Camera mainCamera;
    public Camera bossCloseup;
    public Camera summonCamera;
    public Camera summonBgCamera;
    void Start()
    {

    }

    /// <summary>
    /// Hiding always sets the UI panel alpha to 0 and deactivates the HP bar panel. Showing sets
    /// alpha back to 1 but reactivates the HP bar panel only when BattleView's showHp value is
    /// true, so HP bars stay hidden while that setting is false.
    /// </summary>
    public static void ShowHideUI(bool isShow)
    {
        if (UIManager.instance != null)
        {
            UIManager.instance.gameObject.GetComponent<UIPanel>().alpha = isShow ? 1 : 0;
        }

        if (ScenceInit.instance != null && ScenceInit.instance.hpBarPanel != null)
        {
            Log.e("ShowHideUI:" + BattleView.ins.showHp.value);

            if (isShow)
            {
                if (BattleView.ins.showHp.value == isShow)
                {
                    ScenceInit.instance.hpBarPanel.gameObject.SetActive(isShow);
                }
            }
            else
            {
                ScenceInit.instance.hpBarPanel.gameObject.SetActive(isShow);
            }
        }
    }


    public void Play(Charactor chara, float from, float to, float time = 2, float dis = 0.5f)
    {
        Debug.LogError("play dis is " + dis);
        ShowHideUI(false);
        Init(chara.transform, from, chara.closeLookPos.transform.localPosition.y, dis);
        closeCamera.transform.LookAt(chara.closeLookPos.transform);
        closeCamera.enabled = true;
        mainCamera.enabled = false;
        // The tween value f is never read, so every tween update rotates by this same fixed step,
        // and its sign follows from minus to; for from 30, to -30 and time 2 the step is 60 /
        // 1400, about 0.043 degrees per update.
        float offset = (from - to) / (time * 700);
        DOTween.To(delegate (float f)
        {
            closeCamera.transform.RotateAround(chara.transform.position, Vector3.up, offset);
        }, from, to, time);
    }


    /// <summary>
    /// 点攻击
    /// </summary>
    public void Play(Transform t, float from, float to, float time = 2, float height = 1, float dis = 0.6f)
    {
        Init(t, from, height, dis);
        closeCamera.transform.LookAt(t);
        closeCamera.enabled = true;
        mainCamera.enabled = false;
        float offset = (from - to) / (time * 700);
        DOTween.To(delegate (float f)
        {
            closeCamera.transform.RotateAround(t.position, Vector3.up, offset);
        }, from, to, time);

        ShowHideUI(false);
    }

    /// <summary>
    ///  随机攻击
    /// </summary>
    public void Play(Transform t, Vector3 lookPos, float from, float height = 1, float dis = 0.6f)
    {
        Init(t, from, height, dis);
        closeCamera.enabled = true;
        mainCamera.enabled = false;
        closeCamera.transform.LookAt(lookPos);

        ShowHideUI(false);
    }

    /// <summary>
    /// 物品视角的攻击和被攻击视角
    /// </summary>
    public void Play(Vector3 lookPos, Transform t, float from, float to, float time = 2, float height = 1, float dis = 0.6f)
    {
        Init(t, from, height, dis);
        closeCamera.transform.LookAt(lookPos);
        closeCamera.enabled = true;
        mainCamera.enabled = false;
        float offset = (from - to) / (time * 700);
        DOTween.To(delegate (float f)
        {
            closeCamera.transform.RotateAround(t.position, Vector3.up, offset);
        }, from, to, time);
        ShowHideUI(false);
    }


    /// <summary>
    /// Puts the camera at (0, height, dis) in t's local space with zero local rotation, then swings
    /// it by from degrees around t on the world up axis. It is then reparented to the scene root,
    /// which keeps its world pose, so it does not follow t afterwards.
    /// </summary>
    private void Init(Transform t, float from, float height, float dis)
    {
        Debug.LogError("before dis is :" + dis + " T IS:" + t);
        closeCamera.transform.parent = t;
        closeCamera.transform.localRotation = Quaternion.identity;
        closeCamera.transform.localPosition = Vector3.zero;
        closeCamera.transform.localPosition = new Vector3(0, height, dis);
        Debug.LogError("after dis is :" + closeCamera.transform.localPosition.z);
        closeCamera.transform.RotateAround(t.position, Vector3.up, from);
        closeCamera.transform.parent = ScenceInit.instance.transform;
    }

    /// <summary>
    /// The boss close-up object is always deactivated and speed lines are always turned off,
    /// whichever Play overload ran.
    /// </summary>
    public void UnPlay()
    {
        closeCamera.transform.parent = ScenceInit.instance.transform;
        closeCamera.enabled = false;
        bossCloseup.gameObject.SetActive(false);
        mainCamera.enabled = true;
        ScenceInit.instance.SetSpeedLine(false);
        ShowHideUI(true);
    }

}
