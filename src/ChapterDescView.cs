/*
 * Shows a chapter's name and description from SectionDefine and reveals the description through a
 * typewriter effect half a second later. A mask click closes the window once typing finishes, and
 * clicking while typing jumps to the end.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
///   Serve to show the descriptionof chapter or season.
///   Used EasySmallView.
///   <para>
///     <see cref="ChapterDescController"/>
///   </para>
/// Preb：UIPrefab/Transcript/Prefab_ChapterDesc
/// </summary>
public class ChapterDescView : EasySmallView
{

    public GameObject mask;

    public TypewriterEffect typeWriter;

    public UILabel label_name;
    public UILabel label_desc;

    public int seasionId;
    public int chapterId;

    public System.Action action;

    private void Start()
    {
        
    }

    public void Init()
    {
        // Cleared so that a repeated Init does not leave FinishDesc registered from a previous
        // run.
        typeWriter.onFinished.Clear();
        // Rows are matched by chapterId against seasionId and sectionId against chapterId; with no
        // match nothing is shown and no finish handler is added.
        SectionDefine sectionDefine = XmlSysConfig.SectionDefine.Where(a => a.chapterId == seasionId && a.sectionId == chapterId).FirstOrDefault();
        if (sectionDefine != null)
        {
            label_name.text = sectionDefine.name;
            label_desc.text = sectionDefine.description;
            StartCoroutine(WaitSecondTimes(sectionDefine));            
        }
    }

    IEnumerator WaitSecondTimes(SectionDefine sectionDefine)
    {
        yield return new WaitForSeconds(.5f);
        label_desc.gameObject.SetActive(true);
        typeWriter.onFinished.Add(new EventDelegate(FinishDesc));
    }

    public void OnClickCloseWindonw(GameObject go)
    {
        if (typeWriter.isActive)
        {
            typeWriter.Finish();
            return;
        }
    }

    public void FinishDesc()
    {
        if (action != null)
        {
            // Both run by name one second later; action is only tested for null, and the next step
            // comes from NewbieGuideView.
            Invoke("DelayExecute", 1f);
            Invoke("CloseWindow", 1f);
        }
        UIEventListener.Get(mask).onClick = delegate (GameObject gamobject)
        {
            CloseWindow();
        };
    }

    void DelayExecute()
    {
        if (NewbieGuideView.Instance != null)
        {
            NewbieGuideView.Instance.ExecuteNext();
        }
    }
}
