/*
 * Each frame, after the Animator has updated, this turns the head so its forward axis points from
 * the head toward the target's position. Start logs the head's starting Euler angles once.
 */
using UnityEngine;

public class HeadLookAt : MonoBehaviour
{
    public Transform head;
    public GameObject body;

    public GameObject target;
    public Vector3 upward;
    Vector3 def;

     void Start()
    {
        print("head eulerAngles:" + head.transform.eulerAngles);
    }
    void LateUpdate()
    {

        var oldHeadOri = head.forward;
        var dir = target.transform.position - head.position;

        var oldRotation = head.rotation;
        var lookAt = Quaternion.Inverse(oldRotation);

        head.rotation = Quaternion.LookRotation(dir);

        var newRotation = Quaternion.LookRotation(dir);

        
    }
}
