/*
 * Orbits the camera around target at distance, with y as pitch and x as yaw, and can damp toward
 * the computed pose in each LateUpdate. Right-drag and the scroll wheel report guide gestures to
 * MainDollHouseView. A scroll while scaling is not allowed freezes camera updates until the left
 * button is released. adjustOver runs once when the camera reaches its pose.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class RotateCramera:MonoBehaviour
{
	public static RotateCramera ins;

    public Transform target;
    

    public float xSpeed = 200.0f;
    public float ySpeed = 200.0f;
    public float mSpeed = 10f;

    public float yMinLimit = -50f;
    public float yMaxLimit = 50f;

    public float distance = 2.0f;
	public float minDistance = 2f;
	public float maxDistance = 30f;

    public bool needDamping = true;
    private float damping = 15f;

    private float offset = 1f;

    private float s_x;
    private float _temx;
    private int rightNum = 0;
    private int LeftNum = 0;

    public Vector3 beforePos = Vector3.zero;

    public float factor = 0.01f;

    public float minX = 370f;
    public float maxX = 530f;
    public float minY = 170f;
    public float maxY = 240f;
    public float rateX = 0.02f;
    public float rateY = 0.02f;
    public float houseOffset = 10f;

    public Action adjustOver;
    public float x;
    public float y;
    public bool moveCarmera = false;
    public float startX;
    public float startY;
    bool isScroll;
    public bool isFirstStart = true;
    public bool canScroll = true;

    void Start()
    {
        ins = this;
        Vector3 angles = transform.eulerAngles;
        ReSet();
    }
    public void ReSet()
    {
        // Restores the default pose: distance 5 and the start angles.
        distance = 5;
        x = startX;
        y = startY;
    }

    void LateUpdate()
    {
        if (target)
        {
            if (Input.GetMouseButton(1) && MainDollHouseView.GuiderRotate)
            {
                // Both speeds drop to zero whenever the right button is held outside the main
                // dollhouse view.
                xSpeed = GetCurViewIsDollHouseMain() ? xSpeed : 0f;
                ySpeed = GetCurViewIsDollHouseMain() ? ySpeed : 0f;
                y = ClampAngle(y, yMinLimit, yMaxLimit);
                MainDollHouseView.IsGuiderRotate = true;
                if (MainDollHouseView.Instance != null)
                {
                    MainDollHouseView.Instance.SetGetstrueByType(2);
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
            }
            if (Input.GetMouseButton(0) && moveCarmera)
            {
            }
            if (Input.GetMouseButtonUp(0))
            {
                canScroll = true;
            }
            if (Input.GetAxis("Mouse ScrollWheel") != 0)
            {
                // Scrolling outside both dollhouse views skips this frame's camera update
                // entirely.
                if (!GetCurViewIsDollHouse() && !GetCurViewIsDollHouseMain())
                {
                    return;
                }
                if (!MainDollHouseView.GuiderScale)
                {
                    // Updates stay frozen until a left-button release sets canScroll back.
                    canScroll = false;
                }
                else
                    MainDollHouseView.Instance.SetGetstrueByType(1);
            }
            if (!canScroll)
                return;
            // With the default limits, a distance of 1 becomes 2 and a distance of 40 becomes 30.
            distance = Mathf.Clamp(distance, minDistance, maxDistance);

            Quaternion rotation = Quaternion.Euler(y, x, 0);

            Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
            // With x = y = 0 and distance 5, the camera sits 5 units behind target along -z,
            // facing it.
            Vector3 position = rotation * negDistance + target.position;
            
            if (needDamping)
            {
                // At 60 fps, each frame covers 15/60 = 0.25 of the remaining gap.
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * damping);
                transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * damping);
                if(SweepManager.Ins != null && SweepManager.Ins.camera_lj != null)
                {
                }
            }
            else
            {
                transform.rotation = rotation;
                transform.position = position;
            }
			// Unity's == on Vector3 and Quaternion is approximate, so this fires once damping has
			// effectively settled; clearing the callback keeps it to one call.
			if (adjustOver != null && transform.rotation == rotation && transform.position == position)
			{
				adjustOver();
				adjustOver = null;
			}
        }
    }

    /// <summary>
    /// The angle wraps once by 360 and is then clamped, so -400 becomes -40, which stays within
    /// -50..50.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
    public bool GetCurViewIsDollHouseMain()
    {
		if (UIManager.instance.getCurrUIController().GetView() is MainDollHouseView)
		{
			return true;
		}
        return false;
    }
    public bool GetCurViewIsDollHouse()
    {
        if (UIManager.instance.getCurrUIController().GetView() == DollHouseView.Instance)
        {
            return true;
        }
        return false;
    }
}
