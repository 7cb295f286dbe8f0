/*
 * Builds one dollhouse room's cell grid on Awake and snaps positions to it. Init replaces the
 * DollGrid dictionary chosen by houseId (1 to 4) with c by r cells keyed by local position, and
 * GetGridPos rounds a point to one of those keys. OnDrawGizmos draws the cells in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleHouseGrid : MonoBehaviour
{
    public int c = 1; // 横的大小
    public int r = 1; // 纵的大小
    public float w = 0.1f; // 横格子大小  约等于真实的1米
    public float h = 0.1f; // 纵格子大小  约等与真实的1米
    public DollGrid grid;
    public int houseId = 3;
    void Awake()
    {
        Init();
    }

    void Init()
    {
        Dictionary<Vector3, DollSubGrid> tmpList = new Dictionary<Vector3, DollSubGrid>();
        // A houseId outside 1 to 4 fills only a local dictionary, so DollGrid gets no cells.
        switch (houseId)
        {
            case 1:
                grid.Romm1GridList = new Dictionary<Vector3, DollSubGrid>();
                tmpList = grid.Romm1GridList;
                break;
            case 2:
                grid.Romm2GridList = new Dictionary<Vector3, DollSubGrid>();
                tmpList = grid.Romm2GridList;
                break;
            case 3:
                grid.Romm3GridList = new Dictionary<Vector3, DollSubGrid>();
                tmpList = grid.Romm3GridList;
                break;
            case 4:
                grid.Romm4GridList = new Dictionary<Vector3, DollSubGrid>();
                tmpList = grid.Romm4GridList;
                break;
            default:
                break;
        }
        for (int x = 0; x < c; x++)
        {
            for (int y = 0; y < r; y++)
            {
                // For example, c = 3, r = 2 and w = h = 0.1 give six keys, with x in 0, 0.1, 0.2
                // and z in 0, 0.1, all at this object's local y.
                Vector3 pos = new Vector3(x * w, gameObject.transform.localPosition.y, y * h);
                // Cell coordinates are 1-based, and each sub-grid also receives c.
                DollSubGrid subGrid = new DollSubGrid(x + 1, y + 1, c);
                tmpList.Add(pos, subGrid);
            }
        }
    }

    /// <summary>
    /// Snaps a world position to the nearest cell key of this room, in the room's local space as
    /// Init builds the keys; true when the cell is one of the room's c by r cells.
    /// </summary>
    public bool GetGridPos(Vector3 pos, out Vector3 gridPos)
    {
        pos = transform.InverseTransformPoint(pos);
        // For example, local x 0.26 with w 0.1 gives 3, which is out of range when c is 3.
        int x = Mathf.RoundToInt(pos.x / w);
        int y = Mathf.RoundToInt(pos.z / h);
        gridPos = new Vector3(x * w, gameObject.transform.localPosition.y, y * h);
        return x >= 0 && x < c && y >= 0 && y < r;
    }

    void OnDrawGizmos()
    {
        for (int x = 0; x < c; x++)
        {
            for (int y = 0; y < r; y++)
            {
                Gizmos.color = Color.red;
                // Gizmos use the world position without rotation or scale, unlike the local-space
                // keys.
                Vector3 pos = new Vector3(gameObject.transform.position.x + x * w, gameObject.transform.position.y, gameObject.transform.position.z + y * h);
                Vector3 size = new Vector3(w, 0.01f, h);
                Gizmos.DrawWireCube(pos, size);
            }
        }
    }
}
