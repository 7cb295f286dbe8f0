/*
 * Each LateUpdate, fits this camera's viewport to the screen rectangle that two world-space corner
 * transforms span as seen by the source camera, and scales its orthographic size to match.
 */
using UnityEngine;

/// <summary>
/// UI只能显示到正交相机为止，这会导致UI在屏幕外的物体消失，使用多相机叠加解决问题，
/// 只需要把UIViewport挂载到使用使用的相机上，就可以非常简单正确的显示，比如正六边形的棋盘。
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();
        // A source camera left unset falls back to Camera.main.
        if (sourceCamera == null) { sourceCamera = Camera.main; }
    }
    
    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            var p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
            var p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Example: on a 1000x500 screen with corners at screen (100,400) and (600,150), the
            // rect is x 0.1, y 0.3, width 0.5, height 0.5.
            var viewportRect = new Rect(p0.x / Screen.width, p1.y / Screen.height, (p1.x - p0.x) / Screen.width, (p0.y - p1.y) / Screen.height);
            // The size follows the height fraction: height 0.5 with fullSize 1 gives 0.5.
            var viewportSize = fullSize * viewportRect.height;

            if (viewportRect != mCam.rect) mCam.rect = viewportRect;
            if (mCam.orthographicSize != viewportSize) mCam.orthographicSize = viewportSize;
        }
    }
}
