/*
 * Lets the player drag a character entry out of a scroll list onto a numbered lineup slot. A drag
 * event (StartMoveItem) sets startMove. LateUpdate then waits for the pointer to travel far enough
 * left of where it was pressed and sets canCreate, so the next drag event spawns a 3D model of the
 * role. While the button is held, the model follows the pointer and the scroll view is pinned in
 * place. On release, a ray from MangPrefight's main camera picks a slot collider, the role is
 * assigned through MangPrefight and PreFightView, and the model is destroyed; PreFightView's
 * tutorial state limits which items and slots are accepted.
 */
using UnityEngine;
public class DragItem : MonoBehaviour
{
    public int selectIndex = -1;
    
    /// <summary>
    /// The dragged 3D model. It is null whenever no model drag is in progress; CreateRoleModel
    /// creates it, and release or ResetDragData destroys it.
    /// </summary>
    private GameObject role;
    public GameObject parent;

    /// <summary>
    /// True from model creation until release or reset; it gates both the follow step and the drop
    /// handling in LateUpdate.
    /// </summary>
    public bool isStartMove;

    public Camera camera;

    public GameObject itemParent;

    public UIScrollView scrollView;

    /// <summary>
    /// The scroll view position and panel clip offset are captured when the model is created and
    /// written back every frame while dragging, so the list does not scroll under the drag.
    /// </summary>
    public Vector3 scrollPos;

    public Vector2 scrollOffset;

    public GameObject grid;

    public int RoleId;

    public bool selectRole;

    public Transform selectTrans;

    public int selectRoleId;

    /// <summary>
    /// Set by a drag event and cleared on release or once leftward travel passes the threshold.
    /// </summary>
    public bool startMove;

    /// <summary>
    /// Set once leftward travel passes the threshold and cleared by the next StartMoveItem call,
    /// which spawns the model.
    /// </summary>
    public bool canCreate;

    /// <summary>
    /// Its parity picks the leftward swipe threshold: 60 pixels when even, 120 when odd.
    /// </summary>
    public int sigleNum;

    /// <summary>
    /// World offset from the pointer to the model at press time, added while following so the model
    /// keeps its grab point instead of snapping to the cursor.
    /// </summary>
    private Vector3 offsetPos;
    void Start()
    {
        
    }
    /// <summary>
    /// 开始移动
    /// </summary>
    public void StartMoveItem(GameObject go, Vector2 delta)
    {
        //需要滑动切换人物时，
        if (PreFightView.Instance.IsGuider && !PreFightView.Instance.isGuiderSiSi) 
        {
            // In the non-SiSi tutorial, dragging is allowed only at step 0 on the item named 3 and
            // at step 1 on the item named 2; step 0 with item "2" returns without starting a drag.
            // The item name must parse as an integer or Convert throws.
            int guiderStep = PreFightView.GuiderIns.GetGuiderStep;
            //1. 引导动画结束时，再次滑动
            if (guiderStep > 1) return;
            //2. 当前的role非指定的role，return
            int rolePosIndex = System.Convert.ToInt32(transform.name);
            if ((guiderStep == 0 && rolePosIndex != 3) || 
                (guiderStep == 1 && rolePosIndex != 2))
                return;
            // Index -1 makes PreFightGuider clear isPlayAnimation, destroy the hint clone and move
            // the finger hint.
            PreFightView.GuiderIns.SetGuiderAnimationShowByStep(-1, false);
        }

        //3. 寺寺的pos不能移动
        if (PreFightView.Instance.isGuiderSiSi)
        {
            // In SiSi mode, index -2 destroys the hint clone and shows the finger at position 2.
            PreFightView.GuiderIns.SetGuiderAnimationShowByStep(-2, false);
        }

        startMove = true;
        // canCreate is cleared before creating, so further drag events in the same gesture do not
        // spawn extra models.
        if (role == null && canCreate)
        {
            canCreate = false;
            CreateRoleModel();
        }
    }

    void CreateRoleModel()
    {
        // Scroll state is saved here so the follow step can hold the list still for the rest of
        // the drag.
        scrollPos = scrollView.transform.position;
        scrollOffset = scrollView.GetComponent<UIPanel>().clipOffset;
        // The item's name is parsed as the role id for the fashion model; the copy keeps the same
        // name.
        int roleId = System.Convert.ToInt32(transform.name);
        role = Fashion.GetFashionModel(roleId);
        role = GameObject.Instantiate(role) as GameObject;
        role.transform.parent = parent.transform;
        role.name = transform.name;
        // The item's x and y are combined with the parent's screen depth and converted back
        // through the main camera, placing the model at the parent's distance from the camera.
        Vector3 tmpPos1 = Camera.main.WorldToScreenPoint(parent.transform.position);

        Vector3 tmpPos = transform.position;
        tmpPos.z = tmpPos1.z;
        tmpPos = Camera.main.ScreenToWorldPoint(tmpPos);
        role.transform.position = tmpPos;
        role.transform.localScale = new Vector3(7, 7, 7);
        role.layer = 8;
        // Setting a GameObject's layer does not change its children, so each child Transform gets
        // layer 8 as well.
        Transform[] transArr = role.transform.GetComponentsInChildren<Transform>();

        foreach (Transform item in transArr)
        {
            item.gameObject.layer = 8;
        }

        // The model is turned toward the camera only around the vertical axis, because y is
        // flattened, with z shifted by -50 before the look rotation is built.
        Vector3 dir = Camera.main.transform.position - role.transform.position;
        dir.y = 0;
        dir.z -= 50;
        Quaternion q = Quaternion.identity;
        q.SetLookRotation(dir);
        role.transform.rotation = q;
        isStartMove = true;
    }

    Vector2 tmpPos;

    void LateUpdate()
    {
        // This block runs before the release block within the same frame, so a press records the
        // grab offset before any drop is handled.
        if (Input.GetMouseButtonDown(0) && role != null)
        {
            offsetPos = Vector3.zero;
            Vector3 tmpPos = camera.WorldToScreenPoint(role.transform.position);
            Vector3 tmpPos1 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, tmpPos.z);
            tmpPos1 = camera.ScreenToWorldPoint(tmpPos1);
            offsetPos = role.transform.position - tmpPos1;
        }

        if (Input.GetMouseButtonUp(0) && isStartMove)
        {
            Vector3 tmpPos = camera.WorldToScreenPoint(role.transform.position);
            Vector3 mousePoint = Input.mousePosition;
            // A screen point at z = 1 gives a world point one unit in front of the main camera;
            // the ray runs from the camera through that point.
            mousePoint.z = 1;
            mousePoint = MangPrefight.Instacne.mainCamera.ScreenToWorldPoint(mousePoint);
            Vector3 dir = mousePoint - MangPrefight.Instacne.mainCamera.transform.position;
            // Slot colliders are named by slot index; a hit on any other object counts as no
            // slot.
            ray = new Ray(MangPrefight.Instacne.mainCamera.transform.position, dir * 9999);
            RaycastHit hit;
            int hitPosIndex = -1;
            int parsedPosIndex;
            if (Physics.Raycast(ray, out hit, 99999) && int.TryParse(hit.transform.name, out parsedPosIndex))
            {
                hitPosIndex = parsedPosIndex;
                if (PreFightView.Instance.IsGuider)
                {
                    // && binds tighter than ||, so any one clause rejects the drop: step 0 off
                    // slot 1, step 1 off slot 3, or SiSi mode off slot 4. A rejected drop resets
                    // and returns, skipping the tutorial advance below.
                    if (PreFightView.GuiderIns.GetGuiderStep == 0 && hitPosIndex != 1
                        || (PreFightView.GuiderIns.GetGuiderStep == 1 && hitPosIndex != 3 || PreFightView.Instance.isGuiderSiSi && hitPosIndex != 4))
                    {
                        ResetDragData();
                        return;
                    }
                }
                DoRoleChaneByPosIndex(hit.transform.name);
            }
            // In SiSi mode a miss resets, and a hit advances the guide. At steps 0 and 1, a hit
            // increments the step: step 0 dropped on slot 1 becomes step 1 and shows animation 1
            // with isTrue, which advances NewbieGuideView. Step 1 dropped on slot 3 becomes step 2
            // and passes -1. A miss replays the current step's animation.
            if (PreFightView.Instance.IsGuider)
            {
                if (PreFightView.Instance.isGuiderSiSi)
                {
                    if (hitPosIndex == -1)
                        ResetDragData();
                    else
                    {
                        PreFightView.Instance.SetFingerPosByIndex(2, false);
                        NewbieGuideView.Instance.ExecuteNext();
                    }
                }
                else if (PreFightView.GuiderIns.GetGuiderStep < 2)
                {
                    int anitionType = PreFightView.GuiderIns.GetGuiderStep;
                    bool isTrue = false;

                    if (hitPosIndex != -1)
                    {
                        PreFightView.GuiderIns.GetGuiderStep++;
                        anitionType = PreFightView.GuiderIns.GetGuiderStep > 1 ? -1 : PreFightView.GuiderIns.GetGuiderStep;
                        isTrue = true;
                    }
                    PreFightView.GuiderIns.SetGuiderAnimationShowByStep(anitionType, isTrue);
                }
            }


            // The model is dropped whether or not a slot was hit.
            isStartMove = false;
            Destroy(role);
            role = null;
        }
        // The model stays at its own screen depth and follows the pointer plus the grab offset.
        if (Input.GetMouseButton(0) && isStartMove)
        {
            Vector3 tmpPos = camera.WorldToScreenPoint(role.transform.position);
            Vector3 tmpPos1 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, tmpPos.z);
		
            tmpPos1 = camera.ScreenToWorldPoint(tmpPos1);
            tmpPos1 += offsetPos;
            role.transform.position = tmpPos1;
            scrollView.transform.position = scrollPos;
            scrollView.GetComponent<UIPanel>().clipOffset = scrollOffset;
        }



        if (Input.GetMouseButtonDown(0))
        {
            // This assigns the Vector2 field, not the block-local Vector3 variables of the same
            // name.
            tmpPos = Input.mousePosition;
        }


        // Only leftward travel counts. With a press at x = 500 and the pointer at x = 400, the
        // difference is -100: enough when sigleNum is even (threshold -60) but not when it is odd
        // (threshold -120).
        if (Input.GetMouseButton(0) && startMove)
        {
            if (sigleNum % 2 == 0)
            {
                if (Input.mousePosition.x - tmpPos.x < -60)
                {
                    startMove = false;
                    canCreate = true;
                }
            }
            else
            {
                if (Input.mousePosition.x - tmpPos.x < -120)
                {
                    startMove = false;
                    canCreate = true;
                }
            }
        }
        // If the gesture never armed a model during a tutorial drag, the current step's hint is
        // shown again. Both flags are then cleared so the next press starts fresh.
        if (Input.GetMouseButtonUp(0))
        {
            if (!canCreate)
            {
                if (PreFightView.Instance.IsGuider && startMove)
                {
                    PreFightView.GuiderIns.SetGuiderAnimationShowByStep(PreFightView.GuiderIns.GetGuiderStep, false);

                    if (PreFightView.Instance.isGuiderSiSi)
                        NewbieGuideView.Instance.finger.SetActive(true);
                }
            }
            startMove = false;
            canCreate = false;


        }
    }

    /// <summary>
    /// Shows the hint for the current tutorial step again and discards the model without assigning
    /// a slot.
    /// </summary>
    private void ResetDragData()
    {
        int guiderStep = PreFightView.GuiderIns.GetGuiderStep;
        PreFightView.GuiderIns.SetGuiderAnimationShowByStep(guiderStep, false);
        isStartMove = false;
        Destroy(role);
        role = null;
    }

    /// <summary>
    /// The slot collider's name is parsed as the slot index. MangPrefight's slot map is updated
    /// before PreFightView adds the role and rebuilds the scroll list.
    /// </summary>
    void DoRoleChaneByPosIndex(string name)
    {
        int posIndex = System.Convert.ToInt32(name);
        MangPrefight.Instacne.ChangeRoleJoinPos(posIndex, RoleId);
        PreFightView.Instance.AddRoleToPos(RoleId, posIndex);
        PreFightView.Instance.InitScrollViewData(true);
        PreFightView.Instance.MoudleGuier();
    }
    /// <summary>
    /// Reused for each release raycast.
    /// </summary>
    Ray ray;
}
