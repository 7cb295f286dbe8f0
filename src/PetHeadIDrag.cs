/*
 * Turns a head icon in a scroll list into a drag source for placing a pet in a 3D slot.
 * SetPetRoleInfo must run first, since it stores the pet, hooks the drag handler and caches the
 * shared parent and camera. A drag that carries the pointer more than 40 local units left of the
 * icon arms creation, and the next drag event spawns a hidden model. LateUpdate moves the model
 * with the held pointer and pins the list in place. After 60 held frames it shows the model. On
 * release it casts a ray, starts the slot change for the slot it hits, and destroys the model.
 */
using UnityEngine;
using System.Collections;

public class PetHeadIDrag : MonoBehaviour {

    private int index = -1;
    private Camera camera;
    private GameObject parent;
    /// <summary>
    /// isStartMove is true while a spawned model is being dragged. startMove is true from the first
    /// drag event until the pointer crosses the left threshold or is released.
    /// </summary>
    private bool isStartMove = false;
    private bool startMove = false;
    /// <summary>
    /// Set by LateUpdate when the left threshold is crossed, and used up by the next drag event.
    /// </summary>
    private bool canCreate = false;
    private GameObject goPetRole;
    public UIScrollView scrollView;
    /// <summary>
    /// The list position and clip offset saved when the model spawns. They are written back every
    /// held frame, so the list does not scroll while the model is dragged.
    /// </summary>
    private Vector3 scrollPos;
    private Vector2 scrollOffset;
    public GameObject onStageEffect;
    public Transform loadPetEffect;



    private PetRoleData petRole;

    //设置宠物信息
    public void SetPetRoleInfo(PetRoleData petRole)
    {
        this.petRole = petRole;

        // Assigning onDrag replaces any earlier handler, so calling this again does not stack
        // handlers.
        UIEventListener.Get(gameObject).onDrag = StartMoveItem;

        var petHeadIcon = gameObject.GetComponent<PetHeadIcon>();
        if (petHeadIcon != null)
        {
            petHeadIcon.SetHeadItem(petRole);
        }
        parent = PetPreFight3D.Instance.parent;
        camera = PetPreFight3D.Instance.camera;
    }

    //开始移动模型
    void StartMoveItem(GameObject go, Vector2 delta)
    {
        startMove = true;


        // A model is created only when none exists and creation is armed. Clearing canCreate stops
        // the following drag events from spawning a second one.
        if (goPetRole == null && canCreate)
        {
            canCreate = false;
            CreatPetRoleModel(petRole.modelId);
            loadPetEffect.gameObject.SetActive(true);
        }
    }

    //生成宠物模型
    private void CreatPetRoleModel(int id)
    {
        // Restarts the 60-frame buffer that LateUpdate counts before it shows the model.
        frameCount = 0;
        isStartMove = true;
        scrollPos = scrollView.transform.position;
        scrollOffset = scrollView.GetComponent<UIPanel>().clipOffset;
        // For example, modelId 12 loads "GamePrefab/CharactorModel/M12". The loaded asset is then
        // replaced by its instance under the shared parent.
        goPetRole = GameTool.LoadPrefabByPath("GamePrefab/CharactorModel/M" + id);
        goPetRole = (GameObject)Instantiate(goPetRole);
        goPetRole.transform.parent = parent.transform;
        goPetRole.name = transform.name;

        GameObject[] objs = GameObject.FindGameObjectsWithTag("TeXiao");
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].SetActive(false);
        }
        // Takes x and y from the icon's world position and depth from the parent as the main
        // camera sees it, then converts that point back to world space.
        Vector3 tmpPos = Camera.main.WorldToScreenPoint(parent.transform.position);
        Vector3 screenPos = transform.position;
        screenPos.z = tmpPos.z;
        screenPos = Camera.main.ScreenToWorldPoint(screenPos);
        goPetRole.transform.position = screenPos;
        goPetRole.transform.localScale = petRole.petScale * 5;

        // GetComponentsInChildren also returns the root, so the whole hierarchy ends up on layer
        // 8.
        goPetRole.layer = 8;
        Transform[] childTrans = goPetRole.transform.GetComponentsInChildren<Transform>();
        foreach (Transform trans in childTrans)
        {
            trans.gameObject.layer = 8;
        }
        // Flattening y gives a yaw-only facing. For example, camera (0,10,-100) and model at the
        // origin give (0,0,-100), then (0,0,-150), so the model faces -z.
        Vector3 dir = Camera.main.transform.position - goPetRole.transform.position;
        dir.y = 0;
        dir.z -= 50;
        Quaternion quaternion = Quaternion.identity;
        quaternion.SetLookRotation(dir);
        goPetRole.transform.rotation = quaternion;
        goPetRole.SetActive(false);
    }

    //备份移动值
    private Vector3 offsetPos;
    private Ray ray;

    void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0) && goPetRole != null)
        {
            // Stores the gap between the model and the pointer at the model's depth, so the model
            // keeps that gap while it is dragged instead of snapping to the pointer.
            offsetPos = Vector3.zero;
            Vector3 pos = camera.WorldToScreenPoint(goPetRole.transform.position);
            Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, pos.z);
            v3 = camera.ScreenToWorldPoint(v3);
            offsetPos = goPetRole.transform.position - v3;
        }
        // A ray is cast from the main camera through the release point; the object it hits must be
        // named with an integer slot index; a hit on any other object counts as no slot.
        if (Input.GetMouseButtonUp(0) && isStartMove)
        {
            // Builds a point at depth 1 under the pointer with the main camera, and aims the ray
            // from the camera through it.
            Vector3 worldPos = Input.mousePosition;
            worldPos.z = 1;
            worldPos = PetPreFight3D.Instance.mainCamera.ScreenToWorldPoint(worldPos);
            Vector3 dir = worldPos - PetPreFight3D.Instance.mainCamera.transform.position;
            ray = new Ray(PetPreFight3D.Instance.mainCamera.transform.position, dir * 9999);
            RaycastHit hit;
            int index = -1;
            if (Physics.Raycast(ray, out hit, 99999) && int.TryParse(hit.transform.name, out index))
            {
                // In guide mode only slot 1 is accepted. Any other hit is ignored, but the model
                // is still destroyed below.
                if (PetPreFightView.Instance.isNewbieGuidMode)
                {
                    if (index == 1)
                    {
                        PetPreFightView.Instance.SetGuiderBoxCollider(false);
                        PetPreFightView.Instance.ContinieNewBieGuide();
                        StartCoroutine(DoRoleChaneByPosIndex(index));
                    }
                }
                else
                {
                    StartCoroutine(DoRoleChaneByPosIndex(index));
                }
            }
            isStartMove = false;
            Destroy(goPetRole);
            goPetRole = null;
        }
        // Each held frame the model follows the pointer at its current depth, plus the stored
        // offset.
        if (Input.GetMouseButton(0) && isStartMove)
        {
            Vector3 pos = camera.WorldToScreenPoint(goPetRole.transform.position);
            Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, pos.z);
            v3 = camera.ScreenToWorldPoint(v3);
            v3 += offsetPos;
            goPetRole.transform.position = v3;
            scrollView.transform.position = scrollPos;
            scrollView.GetComponent<UIPanel>().clipOffset = scrollOffset;


            Vector3 inputPos = Input.mousePosition;
            Vector3 uiPos = GameTool.ClickPos2UIPos(inputPos);
            loadPetEffect.localPosition = uiPos;
            frameCount++;
        }
        if (Input.GetMouseButton(0) && startMove)
        {
            Vector3 v3 = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            v3 = transform.InverseTransformPoint(v3);
            // Example: a pointer at local x -45 clears startMove and arms creation for the next
            // drag event.
            if (v3.x < -40)
            {
                startMove = false;
                canCreate = true;
            }
        }
        // This check runs after the release block, so it only shows a model still being held.
        if (frameCount >= 60 && goPetRole != null)
        {
            isShowPetRole = true;
            goPetRole.SetActive(true);
            loadPetEffect.gameObject.SetActive(false);
        }
        // Any release cancels a pending or armed creation, even when no model was spawned.
        if (Input.GetMouseButtonUp(0))
        {
            loadPetEffect.gameObject.SetActive(false);
            startMove = false;
            canCreate = false;
        }
    }

    //缓冲区 用于当生成宠物 模型未生成完毕 出结果进行缓冲
    private int frameCount = 0;
    private bool isShowPetRole = false;

    //上阵宠物
    private IEnumerator DoRoleChaneByPosIndex(int index)
    {
        // Swaps the pet into the slot and plays the join effect. After half a second it runs the
        // view's placement coroutine, then refreshes the current tab once that frame ends.
        PetPreFight3D.Instance.ChangePetRoleJoinPos(index, petRole.id);
        PetPreFight3D.Instance.AddRoleEffect(index);
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(PetPreFightView.Instance.PetRolePos(petRole, index));
        yield return new WaitForEndOfFrame();
        PetPreFightView.Instance.UpdateTabPanel(PetPreFightView.Instance.curTabIndex, PetPreFightView.Instance.curPetData, false);
    }

    

}
