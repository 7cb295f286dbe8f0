using UnityEngine;

/// <summary>
/// Lays its active children out in one column, from the top down, each below the one before by
/// the height of the child's own widget (chat lines differ in height), with padding between them.
/// Reposition lays them out now; repositionNow asks for it on the next frame.
/// </summary>
public class MyVerticalGrid : MonoBehaviour
{
    public float padding;

    public bool repositionNow;

    void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    public void Reposition()
    {
        repositionNow = false;
        float y = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(0f, y, child.localPosition.z);
            UIWidget widget = child.GetComponent<UIWidget>();
            float height = widget != null ? widget.height : 0f;
            y -= height + padding;
        }
    }
}
