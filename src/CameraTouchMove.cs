/*
 * Orbits the camera around target every LateUpdate, at distance along the rotation given by y
 * (pitch) and x (yaw), easing there when damping is on. Right-button input clamps y and updates
 * the guide flags. When GuiderScale is off, the scroll wheel freezes the camera through canScroll
 * until the left button is released. adjustOver fires once the camera arrives.
 */
using UnityEngine;
public class CameraTouchMove : MonoBehaviour
{
    public static CameraTouchMove Instance;
    public Transform target;
    public float xSpeed = 200.0f;
    public float ySpeed = 200.0f;
    public float mSpeed = 10.0f;

    /// <summary>
    ///  旋转角度控制器 保持跟外部斜角度一致 y = 36 x =-45 寻找上次y的位置 以得到45度的效果s 
    /// </summary>
    public float x = 0;
    public float y = 0;

    public float startX = 0;
    public float startY = 0;

  
    //得到起始值
    private float s_x = 0;
    private float _temx = 0;
    	
    public float yMinLimit = -50f;
    public float yMaxLimit = 50f;
    public float distance = 2;
    public float minDistance = 2f;
    public float maxDistance = 30f;

    public bool needDamping = true;  //是否需要阻尼
    
    private float damping = 15.0f;    //阻尼系数
    private float offset = 1;         //跟随、看向偏移距离 

    public System.Action adjustOver;//调整度数
    public Vector3 beforePos = Vector3.zero;
    public float factor = 0.01f;



    private int rightNum;
    private int LeftNum;
    public float minX = 370f;
    public float maxX = 530f;
    public float minY = 170f;
    public float maxY = 240f;
    public float rateX = 0.02f;
    public float rateY = 0.02f;

    //移动偏移量
    public float houseOffset = 10;
 
    public bool isFirstStart = true;
    public bool canScroll = true;
    
    public bool moveCarmera;


    private bool isScroll;
 

    void Start()
    {
        // Static handle; the last instance to start wins.
        Instance = this;
        Vector3 angles = transform.eulerAngles;
        ReSet();
    }
    //摄像机大小 在看底装修的情况下 尽可能大点 方便添加物体
    public void ReSet()
    {
        distance = 5f;
        x = startX;
        y = startY;
    }

    void LateUpdate()
    {
        if (target)
        {
            //控制 鼠标右击 旋转摄像头
            if (Input.GetMouseButton(1) && MainDollHouseView.GuiderRotate)
            {
                // Outside the main dollhouse view, both speeds are set to 0.
                xSpeed = GetCurViewIsDollHouseMain() ? xSpeed : 0;//如果在添加家私界面 不能上下移动摄像机
                ySpeed = GetCurViewIsDollHouseMain() ? ySpeed : 0;
                y = ClampAngle(y, yMinLimit, yMaxLimit);
                MainDollHouseView.IsGuiderRotate = true;
                if(MainDollHouseView.Instance!=null)
                    MainDollHouseView.Instance.SetGetstrueByType(2,false);
               
            }
            if (Input.GetMouseButtonUp(0))
            {
                canScroll = true;
            }
            if (Input.GetAxis("Mouse ScrollWheel") != 0)
            {
                if (!GetCurViewIsDollHouse() && !GetCurViewIsDollHouseMain())
                {
                    return;
                }

                if (MainDollHouseView.GuiderScale)
                {
                    MainDollHouseView.Instance.SetGetstrueByType(1,false);
                }
                else
                {
                    // Freezing stops all camera updates until the left button is released, which
                    // is checked above.
                    canScroll = false;
                }
            }
            if (!canScroll)
                return;
            // Distance stays within minDistance to maxDistance, 2 to 30 by default.
            distance = Mathf.Clamp(distance, minDistance, maxDistance);
            
            //欧拉转四元数
            Quaternion targetRotation = Quaternion.Euler(y, x, 0);
            Vector3 targetNormal = new Vector3(0.0f, 0.0f, -distance);
            // For example, angles of 0,0 with distance 5 put the camera 5 units behind target
            // along -z.
            Vector3 targetPosition = targetRotation * targetNormal + target.position;

            if (needDamping)
            {
                //插值  速度*时间  平滑移动过去
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * damping);
                transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * damping);
            }
            else
            {	
                //直接赋值
                transform.rotation = targetRotation;
                transform.position = targetPosition;
            }
            // Unity's == on Quaternion and Vector3 is approximate, so eased motion also ends here
            // once it is close enough.
            if (adjustOver != null && transform.rotation == targetRotation && transform.position == targetPosition)
            {
                adjustOver();
                adjustOver = null;
            }
        }
    }
    /// <summary>
    /// 角度限制 大于360 减去360 小于-360 加上360
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        // For example, 370 wraps to 10 and is then clamped to [min, max].
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// 当前界面是否为娃娃屋主界面
    /// </summary>
    public bool GetCurViewIsDollHouseMain()
    {
        // This compares by view type, while GetCurViewIsDollHouse compares by instance.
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
