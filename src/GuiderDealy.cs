/*
 * Loops a hint effect. After delayTime the object shows for one second, then it and Parent hide
 * and PreFightGuider replays its animation, whose callback restarts the delay; the loop ends when
 * that callback is not invoked.
 */
using UnityEngine;

public class GuiderDealy : MonoBehaviour {

    // 延时函数
    public GameObject Parent;
    public float delayTime = 1f;
    private float playeTime;
	// Use this for initialization
	void Start () {
        this.gameObject.SetActive(false);
        playeTime = transform.GetComponent<ParticleSystem>().duration;
        Invoke("DelayFunc", delayTime);
	}

    void DelayFunc()
    {
        this.gameObject.SetActive(true);
        Invoke("RePlayAnimation", 1);
    }

    void RePlayAnimation()
    {
        this.gameObject.SetActive(false);
		Parent.SetActive(false);
        PreFightView.GuiderIns.PlayGuiderAnimation(DelayPlayLastAni);
    }

    void DelayPlayLastAni()
    {
        Invoke("DelayFunc", delayTime);
    }
}
