using UnityEngine;

/// <summary>
/// Finds where an item being moved goes (AddControlToItem): the floor grid (DollGrid) for
/// furniture, the wall item itself (WallItem) for a wall item.
/// </summary>
public interface VectorPosAdvisor
{
    /// <summary>
    /// The place for pos, as the implementer's grid position; false when pos has none.
    /// </summary>
    bool GetGridPosByPos(Vector3 pos, out Vector3 gridPos);
}
