/*
 * Pressing Space logs the angle, from 0 to 180 degrees, between go1's right axis and the direction
 * from go1 to go2, measured in the horizontal plane.
 */
using UnityEngine;

public class TestScript : MonoBehaviour 
{
    public GameObject go1;
    public GameObject go2;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            GetAngle();
        }
    }

    void GetAngle()
    {
        Vector3 rightDir1 = go1.transform.right;
        Vector3 rightDir2 = go2.transform.position - go1.transform.position;
        
        //cosA = mod(dot(x1,x2)) / mod(x1)*mod(x2)
        rightDir1.Normalize();
        rightDir2.Normalize();
        // y is dropped after normalising, but the lengths are recomputed from x and z, so the
        // cosine is still that of the flattened vectors.
        rightDir1.y = 0;
        rightDir2.y = 0;

        float dot = Vector3.Dot(rightDir1,rightDir2);
        float mod1 = Mathf.Sqrt(rightDir1.x * rightDir1.x + rightDir1.z * rightDir1.z);
        float mod2 = Mathf.Sqrt(rightDir2.x * rightDir2.x + rightDir2.z * rightDir2.z);
        float cosVal = dot / (mod1 * mod2);
        Debug.Log("cos:"+cosVal);

        float angle = Mathf.Acos(cosVal) * Mathf.Rad2Deg;

        Debug.Log("角度为：" + angle);


    }
}
