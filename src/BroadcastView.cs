/*
 * Scrolls one notice's text from right to left with a TweenPosition and destroys itself shortly
 * after the tween finishes.
 */
using UnityEngine;

public class BroadcastView : EasySmallView
{
    public UILabel content;
    public TweenPosition tween;
    private readonly Vector3 _from = new Vector3(230, 0, 0);
    private readonly Vector3 _to = new Vector3(-240, 0, 0);
    private const int MaxWidth = 1000;//给他设置最大长度
    private const int Duration = 10;//默认滚动时长
    public void Init(LocalNotice n)
    {
        content.text = n.Type == LocalNotice.NoticeType.SystemNotice ? n.notice.body : n.Content;
        tween.from = _from;
        // The end point moves left by the label width so the whole text leaves view; a width of
        // 300 ends at x -540.
        tween.to = _to - new Vector3(content.width, 0, 0);
        // Text wider than 1000 runs for width/100 seconds in integer division, so 1250 gives 12;
        // shorter text runs for 10.
        tween.duration = content.width > MaxWidth ? content.width / 100 : Duration;
        EventDelegate.Add(tween.onFinished, delegate()
        {
            PlayFinish();
            // PlayOver updates the notice's schedule or show count before the controller's next
            // pick.
            n.PlayOver();
        });
        tween.PlayForward();
    }

    private void PlayFinish()
    {
        GameObject.Destroy(this.gameObject, 0.5f);
    }
}
