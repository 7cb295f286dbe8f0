/*
 * Builds a doll house for testing and sets up the orbit camera around it. BulidHouse instantiates
 * the house prefab, keeps its DollHouseInfo in a static field and opens the doll house module.
 * TestStart installs a shared TestSender and, if a house already exists from an earlier run,
 * reapplies the camera.
 */
using System.Collections.Generic;
using UnityEngine;


public class TestDollHouse:TestServerObject
{
    public ScenceInit scencInit;
    public ReqDollHouse reqDollHouse=new ReqDollHouse();
    public static DollHouseInfo dollHouseInfo;
    
    public void BulidHouse(DollHouse bh) 
    {
        GameObject prefab = GameTool.LoadPrefabByPath("DollHouse/DollHouse_2");
        GameObject go = GameObject.Instantiate(prefab) as GameObject;
        dollHouseInfo = go.GetComponent<DollHouseInfo>();
        SetCamera(true);
        DollHouseController controller = new DollHouseController();
        controller.dollHouseInfo = dollHouseInfo;
        UIManager.instance.NextMoudle(controller);
    }

    /// <summary>
    /// Needs dollHouseInfo set whenever the main camera has a CameraTouchMove. When the camera
    /// finishes adjusting, its control is switched off, and 0.2 seconds later its height is forced
    /// to 2.
    /// </summary>
    public void SetCamera(bool state = false) 
    {
        CameraTouchMove ctm = Camera.main.transform.GetComponent<CameraTouchMove>();
        if (ctm != null)
        {
            ctm.target.position = dollHouseInfo.transform.position;
            ctm.ReSet();
            if (state)
            {
                ctm.distance = 5f;
                ctm.x = -180.5f;
                ctm.y = 15.599f;
                ctm.xSpeed = 200f;
                ctm.ySpeed = 200f;
                ctm.mSpeed = 10f;
                ctm.yMaxLimit = 70f;
            }

            ctm.adjustOver = () =>
            {
                ctm.enabled = false;
                Invoke("DelaySetCamraPos", 0.2f);
            };
        }
    }
    void DelaySetCamraPos()
    {
        Vector3 tempPos=Camera.main.transform.position;
        tempPos.y = 2f;
        Camera.main.transform.position = tempPos;
        Debug.LogError("UICamera.mainCamera.transform.localPosition " + UICamera.mainCamera.transform.position);
    }
    public void InitGetAllHouse(List<DollHouse>list)
    {


    }
    public override void TestStart()
    {
        AbsRequest.fullyTestSender = new TestSender(reqDollHouse.GetContext());
        if (dollHouseInfo != null)
        {
            SetCamera(true);
        }
    }
}
