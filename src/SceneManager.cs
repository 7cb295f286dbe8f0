/*
 * A lazily found singleton on the object named SceneManager, with a helper that places the
 * close-up camera in front of a target and aims it at that target.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{

    private static SceneManager instance;

    public static SceneManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("SceneManager").GetComponent<SceneManager>();
            }
            return SceneManager.instance;
        }
    }

    public Camera closeUpCamera;

    public void OpenCloseUpCam(GameObject go, float duration)
    {
        Camera cam = instance.closeUpCamera;
        // Puts the camera two units along the target's forward direction and one unit up. Zeroing
        // the pitch after LookAt keeps the view level.
        Vector3 pos = go.transform.position + go.transform.forward * 2;
        pos.y++;
        cam.transform.position = pos;
        cam.transform.LookAt(go.transform);
        Vector3 euler = cam.transform.eulerAngles;
        euler.x = 0;
        cam.transform.eulerAngles = euler;
    }

    public void CloseCloseUpCam()
    {
    }
}
