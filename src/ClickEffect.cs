/*
 * Draws touch feedback on the UI. Each left press adds an instance of a loaded effect prefab at
 * the pointer and shows one shared shine object there. While the button is held, the shine moves
 * with the pointer, and release hides it. The prefabs and the shine live in static fields, so they
 * are loaded or created once and shared by every instance of this component. effectEnable gates
 * only new presses.
 */
using UnityEngine;
using DG.Tweening;

public class ClickEffect : MonoBehaviour
{
    public static GameObject obj;
    public Camera camera;

    private Vector3 lastMousePos = Vector3.zero;
    public static GameObject shineEffect;
    public static GameObject shine;

    public static bool effectEnable = true;

    void LateUpdate()
    {

        bool clickState = false;
        if (Input.GetMouseButtonDown(0))
        {
            if (!effectEnable)
            {
                return;
            }
            Vector3 pos = Input.mousePosition;
            // Screen coordinates are turned into UI local coordinates so they can be assigned
            // straight to localPosition.
            Vector3 touchPos = GameTool.ClickPos2UIPos(pos);
            if (obj == null)
            {
                obj = UIManager.instance.Load("GamePrefab/Other/UI_anniu");
            }

            if (shineEffect == null)
            {
                shineEffect = UIManager.instance.Load("UIPrefab/LandLoading/UI_Jindutiao");
            }
            GameObject te = NGUITools.AddChild(UIManager.instance.gameObject, obj);
            te.transform.localPosition = touchPos;
            lock (obj)
            {
                if (shine == null)
                {
                    shine = NGUITools.AddChild(UIManager.instance.gameObject, shineEffect);
                }
                else
                {
                    shine.SetActive(true);
                }
            }
            MoveShine(touchPos);

            clickState = true;
        }
        else if (Input.GetMouseButton(0) && !clickState)
        {
            //快速滑动按下
            clickState = true;
            Vector3 pos = Input.mousePosition;
            Vector3 touchPos = GameTool.ClickPos2UIPos(pos);
            MoveShineMinus(touchPos);
        }


        if (Input.GetMouseButtonUp(0))
        {
            if (shine != null)
            {
                lastMousePos = Vector3.zero;
                shine.SetActive(false);
            }
        }

    }

    private void MoveShine(Vector3 clickPos)
    {
        lastMousePos = clickPos;
        shine.transform.localPosition = clickPos;
    }

    private void MoveShineMinus(Vector3 clickPos)
    {
        if (shine != null)
        {
            // The shine moves by the change since the last recorded point rather than jumping to
            // the pointer. With last (100, 50) and now (110, 45), it shifts by (10, -5).
            Vector3 offset = clickPos - lastMousePos;
            Vector3 nowPos = shine.transform.localPosition;
            Vector3 desPos = nowPos + offset;
            shine.transform.localPosition = desPos;

            lastMousePos = clickPos;
        }
    }
}
