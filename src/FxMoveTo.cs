/*
 * Flies an effect toward a target's position as seen by the UI camera. On arrival it adds anger to
 * a character and destroys itself.
 */
using UnityEngine;
public class FxMoveTo : MonoBehaviour
{
    public Charactor chara;

    public float addAnger;
    GameObject target;

    Vector3 offset = Vector3.zero;

    private float offsetSpeed = 15f;
    private float speed = 10f;
    public void Init(GameObject target, float speed, Vector3 startPos)
    {
        this.target = target;
        transform.position = startPos;

        // All components are positive before normalizing, so the sideways drift starts toward
        // positive x, y and z.
        offset = new Vector3(Random.Range(10, 50), Random.Range(10, 50), Random.Range(10, 50)).normalized;
    }

    void OnMoveOver()
    {
        if (chara != null)
        {
            float tempEnergy = chara.headEnergyItem.Energy;
            // addAnger is read as hundredths: 50 adds 0.5 to the current head energy.
            chara.SetAnger(tempEnergy + addAnger * 1f / 100);
        }
        Destroy(gameObject);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        var dir = CameraManager.Instance.UiCamera.WorldToScreenPoint(target.transform.position);

        dir.z = 40;
        var cur = dir - this.transform.position;
        this.transform.LookAt(dir);
        // 原地加速
        speed += Time.deltaTime * 120;
        // Speed grows by 120 per second while the drift shrinks by 10 per second. The drift turns
        // negative after 1.5 seconds, which bends the path back.
        offsetSpeed -= Time.deltaTime * 10;

        var nextPos = cur.normalized * Time.deltaTime * speed + offset * offsetSpeed * Time.deltaTime;

        transform.position = transform.position + nextPos;
        if (Vector3.Distance(transform.position, dir) < nextPos.sqrMagnitude) OnMoveOver();
    }
}
