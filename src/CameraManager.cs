using UnityEngine;

/// <summary>
/// The cameras of a battle scene, on an object in that scene: the 3D camera that films the
/// battle (MainCamera), the camera of the scene's background (sceneCamera), the NGUI camera
/// (UiCamera) and the mask shown over the scene during a form change or a multi-hit close
/// combat (sceneMask). Instance is the one in the loaded scene, set when it wakes.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance;

    public Camera MainCamera;

    public Camera sceneCamera;

    public Camera UiCamera;

    public GameObject sceneMask;

    void Awake()
    {
        Instance = this;
    }
}
