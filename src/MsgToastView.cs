/*
 * A one-shot toast: InitView stores the callback and text, a position tween slides it up from y
 * -250 to 0 in 0.3 s, then an alpha tween fades it to 0.1 after one second.
 */
using UnityEngine;

public class MsgToastView : MonoBehaviour {
    public UILabel lbContent;
    public UIPanel panel;

    System.Action back;
    Vector3 beginPos;
    Vector3 holdPos;
    Vector3 endPos;

    public void InitView(string content, System.Action back)
    {        
        this.back = back;
        Log.b(content);
        lbContent.text = content;
        ParseOne();
    }

    void ParseOne()
    {
        TweenPosition tp = gameObject.AddComponent<TweenPosition>();

        tp.from = new Vector3(0,-250,0);
        tp.to = new Vector3(0,0,0);
        tp.duration = 0.3f;

        tp.AddOnFinished(() => 
        { 
            ParseTwo();
        });

        tp.PlayForward();
    }
    void ParseTwo()
    {
        
        TweenAlpha ta =  gameObject.AddComponent<TweenAlpha>();


        ta.from = 1;
        ta.to = 0.1f;
        ta.delay = 1;
        ta.duration = 0.2f;

        // The callback runs before Destroy is called, so it can still read this toast.
        ta.AddOnFinished(()=>
        {
            if (back != null) back();
            Destroy(gameObject);

        }); //把资源清理工作委托出去。

    }

}
