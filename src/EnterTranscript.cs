/*
 * A map gate button: pressing it shrinks it slightly, and clicking it opens the gate description
 * window. Before opening, the click copies the gate's section id and the current normal/elite mode
 * flag onto the MapSelect controller. In elite mode the window opens only if the matching
 * normal-mode section has been cleared; otherwise a message is shown.
 */
using UnityEngine;

public class EnterTranscript : MonoBehaviour
{
    public GateDefine gateDefine;

    public MapSelect mapSelect;

    public GameObject hangOnIco;
    public UISprite doorType;
    public UILabel labIdclev;

    bool isEnd = false;

    bool isHanging = false;

    public GameObject obj_model;
    public UISprite sprite_start1;
    public UISprite sprite_start2;
    public UISprite sprite_start3;
    public UISprite sprite_jade;
    public UISprite sprite_bottom;
    public GameObject obj_arrow;
    public GameObject obj_small_boss;

    public long endTm;

    float temp = 1f;

    // Use this for initialization
    void Start()
    {
        // Only the press handler is attached here; the click method is public and not wired up in
        // this class.
        UIEventListener.Get(gameObject).onPress = OnTranscriptButtonPress;
    }

    public void OnTranscriptButtonClick()
    {

        // Both values are written before the mode check, so the controller holds this gate's
        // section even when an elite click is refused.
        mapSelect.GetController().sectionId = gateDefine.sectionId;
        mapSelect.GetController().common = mapSelect.common;

        if (mapSelect.common)
        {
            EnterNextMoudle();
        }
        else
        {
            //功能：开启点击切换进度（精英副本）判断
            //说明：当玩家通关correct_value节点之前的所有章节，开启点击切换功能。当此功能开启后，点击切换按钮，只跳转
            //之后章节，且以正确进度最大的一个章节为默认的最大章节。
            int maxGateId = mapSelect.FindMaxGateIdInSection(XmlSysConfig.GateDefine, mapSelect.currentEliteSectionId);//找到这个节
            // The gate checked is the highest gate id in the current elite section, looked up
            // among the player career's sections; a star count above zero means that section was
            // cleared in normal mode.
            SectionInfo section = mapSelect.FindSectionDefine(UserInstance.instance.PlayerCareer, maxGateId);
            if (section.star > 0)//只要通关普通模式的此小节，即可开启
                EnterNextMoudle();
            else
                GlobalManager.instance.messageController.Show("本小节普通模式通关后方可开启");
        }
    }
    /// <summary>
    /// Scales the button to 90% while it is held and back to full size on release.
    /// </summary>
    public void OnTranscriptButtonPress(GameObject go, bool isPress)
    {
        if (isPress)
        {
            this.gameObject.transform.localScale = Vector3.one * 0.9f;
        }
        else
        {
            this.gameObject.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// A new description controller is built on every click, carrying this gate's definition and
    /// the MapSelect it came from.
    /// </summary>
    private void EnterNextMoudle()
    {
        var controller = new TranscriptButtonDescriptionController();
        controller.CurrDefine = gateDefine;
        controller.mapSelect = mapSelect;

        UIManager.instance.NextMoudleForNewWin(controller);
    }
}
