/*
 * Keeps a doll-house floor as a grid of cells keyed by snapped local positions, plus four
 * dictionaries of wall cells, and answers placement queries for furniture, carpets and wall items.
 * Awake calls Init, which reads addressId from the player's first doll house, fills gridList and
 * the edge walls, marks placeholder wall cells from GetPlaceHoliderCoorDinate, then adds inner
 * walls for addresses 2 and 3. Cell lookups snap a world point through GetGridPos, which rebuilds
 * a key with the same arithmetic Init used, so changing w, h or localPosition.y after Init makes
 * lookups miss the stored keys. Room queries try the optional room objects in order 1 to 4 and
 * delegate to their SingleHouseGrid, and OnDrawGizmos draws the layout in the editor.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class DollGrid : MonoBehaviour, VectorPosAdvisor
{
    /// <summary>
    /// c and r are the loop bounds for the x and z cell counts in Init and OnDrawGizmos, so they
    /// must hold their final values when Awake calls Init.
    /// </summary>
    public int c;
    public int r;
    /// <summary>
    /// w and h are the cell spacing along local x and z; every key is an integer index times one of
    /// them, and GetGridPos divides by them.
    /// </summary>
    public float w;
    public float h;
    public bool selectUI;

    public DollHouseFloor dollHouseHandle;

    /// <summary>
    /// Floor cells keyed by local position (i * w, localPosition.y, j * h). Dictionary lookups
    /// compare Vector3 components exactly, so a query key must be rebuilt with the same
    /// integer-times-spacing arithmetic, which GetGridPos does.
    /// </summary>
    public Dictionary<Vector3, DollSubGrid> gridList;

    /// <summary>
    /// Wall cell sets, one per side, keyed like gridList. A key can sit in two of them: ((c - 1) *
    /// w, y, (r - 1) * h) is in both leftWallList and frontWallList, so the lookup order in
    /// AutoChangeDir and CheckWall decides which side wins.
    /// </summary>
    public Dictionary<Vector3, WallSubGrid> frontWallList;
    public Dictionary<Vector3, WallSubGrid> behindWallList;
    public Dictionary<Vector3, WallSubGrid> leftWallList;
    public Dictionary<Vector3, WallSubGrid> rightWallList;
    public List<Dictionary<Vector3, WallSubGrid>> allWallPosList;

    /// <summary>
    /// Six pairs indexed by WallAllDirec; each pair holds two wall indices whose cells Init marks
    /// with wallValue 10. GetPlaceHoliderCoorDinate fills it according to addressId.
    /// </summary>
    public List<Vector2> placeHolderList;

    public GameObject colorQuad;
    public GameObject arrowQuad;

    public List<Vector3> behindCorrdinate;
    public List<Vector3> leftCorrdinate;
    public List<Vector3> rightCorrdinate;

    /// <summary>
    /// Per-room cell dictionaries for rooms 1 to 4, indexed with the room-local key that the room's
    /// SingleHouseGrid reports.
    /// </summary>
    public Dictionary<Vector3, DollSubGrid> Romm1GridList;
    public Dictionary<Vector3, DollSubGrid> Romm2GridList;
    public Dictionary<Vector3, DollSubGrid> Romm3GridList;
    public Dictionary<Vector3, DollSubGrid> Romm4GridList;

    /// <summary>
    /// Optional room objects. Any assigned one must carry a SingleHouseGrid, because lookups call
    /// GetComponent&lt;SingleHouseGrid&gt;() on it and use the result without a null check.
    /// </summary>
    public GameObject Romm1Grid;
    public GameObject Romm2Grid;
    public GameObject Romm3Grid;
    public GameObject Romm4Grid;
    /// <summary>
    /// Layout selector copied in Init from the player's first doll house; it picks the placeholder
    /// table and the extra walls for houses 2 and 3.
    /// </summary>
    int addressId;


    /// <summary>
    /// Four fixed (x, y) pairs for GetSweepPosByRoomId, chosen by its index argument. Component y
    /// is matched against DollSubGrid.x and component x against DollSubGrid.y.
    /// </summary>
    private List<Vector2> tmpPosList = new List<Vector2>()
    {
        new Vector2(5 , 5),
        new Vector2(30 , 25),
        new Vector2(20 , 2),
        new Vector2(40 , 27),
    };

    /// <summary>
    /// Values index placeHolderList. No member has the value 4, and Right_1 and Left_1 both equal
    /// 5, so either selects the sixth entry.
    /// </summary>
    public enum WallAllDirec
    {
        Front_1 = 0,
        Front_2 = 1,
        Behind_1 = 2,
        Behind_2 = 3,
        Right_1 = 5,
        Left_1 = 5,
    }

    /// <summary>
    /// Init runs once here, so the player's doll house list must already hold at least one entry
    /// when the component awakes.
    /// </summary>
    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Rebuilds every dictionary from scratch, so calling it again discards all furniture, carpet
    /// and wall assignments made through the Set methods. Walls come after the floor and the
    /// house-specific walls come last, because the latter Add into dictionaries created here.
    /// </summary>
    public void Init()
    {

        // This indexing throws if the doll house list is empty. addressId must be set before the
        // GetPlaceHoliderCoorDinate calls below, which switch on it.
        addressId = UserInstance.instance.playerExtra.dollHouseList[0].addressId;
        gridList = new Dictionary<Vector3, DollSubGrid>();
        for(int i = 0;i < c;++i)
        {
            for(int j = 0;j < r;++j)
            {
                // The y component is the object's own localPosition.y, not a per-cell height;
                // GetGridPos reuses it, so the height of a queried point never affects which cell
                // matches.
                Vector3 pos = new Vector3(i * w, gameObject.transform.localPosition.y, j * h);
                // Indices are passed one-based, so the cell at i = 0, j = 0 gets 1, 1.
                DollSubGrid subGrid = new DollSubGrid(i + 1, j + 1, c);
                // Add throws ArgumentException on a repeated key, which happens when w or h is
                // zero and the matching count exceeds one.
                gridList.Add(pos,subGrid);
            }
        }

        frontWallList = new Dictionary<Vector3, WallSubGrid>();
        // Front_1 is index 0. For addressId 3 that entry is (43, 44), so when c is above 44 the
        // front cells at i = 43 and i = 44 get wallValue 10.
        Vector2 tmp = GetPlaceHoliderCoorDinate(WallAllDirec.Front_1);

        // The front wall is the row z = (r - 1) * h, starting at i = 1; the cell at x = 0 on that
        // row belongs to rightWallList instead.
        for (int i = 1; i < c ;++i)
        {
            Vector3 pos = new Vector3(i * w, gameObject.transform.localPosition.y, (r - 1) * h);
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();

            // The Vector2 components are floats compared with the int index. Entries of (-1, -1)
            // never match, because the loop index is never negative.
            if (i == tmp.x || i == tmp.y)
                subGrid.wallValue = 10;

            frontWallList.Add(pos, subGrid);
        }

        // Behind_1 is index 2. For addressId 2 that is (30, 1), which marks behind cells 1 and 30
        // when c exceeds 30.
        tmp = GetPlaceHoliderCoorDinate(WallAllDirec.Behind_1);

        behindWallList = new Dictionary<Vector3, WallSubGrid>();
        // The behind wall is the row z = 0, from i = 1 to c - 1.
        for (int i = 1; i < c; ++i)
        {
            Vector3 pos = new Vector3(i * w, gameObject.transform.localPosition.y , 0 );
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();
			if(i == tmp.x || i == tmp.y)
				subGrid.wallValue = 10;

            behindWallList.Add(pos, subGrid);
        }

        // Right_1 is index 5. For addressId 2 that is (1, 20), which marks cells 1 and 20 before
        // the block below resets cell 20.
        tmp = GetPlaceHoliderCoorDinate(WallAllDirec.Right_1);
        rightWallList = new Dictionary<Vector3, WallSubGrid>();
        // The right wall is the column x = 0. Unlike the other sides it starts at i = 0, so it
        // owns the corner cell at the origin.
        for (int i = 0;i < r;++i)
		{
			Vector3 pos = new Vector3(0, gameObject.transform.localPosition.y , i * h);
			Vector3 scale = new Vector3(w, 0.01f, h);
			WallSubGrid subGrid = new WallSubGrid();
			if (i == tmp.x || i == tmp.y)
				subGrid.wallValue = 10;

            // This runs after the placeholder marking, so for house 2 cells 19 and 20 always end
            // at 0 even when a placeholder named them. With the pair (1, 20), only cell 1 keeps
            // the value 10.
            if(addressId == 2)
            {
                if(i == 20 || i == 19)
                {
                    subGrid.wallValue = 0;
                }
            }

            rightWallList.Add(pos, subGrid);
        }

        tmp = GetPlaceHoliderCoorDinate(WallAllDirec.Right_1);
        leftWallList = new Dictionary<Vector3, WallSubGrid>();
        leftCorrdinate = new List<Vector3>();
        // The left wall is the column x = (c - 1) * w, from i = 1 to r - 1. Each key is also
        // appended to leftCorrdinate in the same order.
        for (int i = 1;i < r;++i)
		{
            
            Vector3 pos = new Vector3((c - 1) * w, gameObject.transform.localPosition.y , i * h);
			Vector3 scale = new Vector3(w, 0.01f, h);
			WallSubGrid subGrid = new WallSubGrid();
			if (i == tmp.x || i == tmp.y)
				subGrid.wallValue = 10;

            leftWallList.Add(pos, subGrid);
            leftCorrdinate.Add(pos);
        }

        // Walls for houses 2 and 3 are added into the dictionaries just built. Any added key equal
        // to an existing key on the same side makes Add throw, so c and r must keep the two sets
        // apart.
        switch (addressId)
        {
            case 1:
                break;
            case 2:
                InitDollHouse2Corrdinate();
                break;
            case 3:
                InitDollHouse3Corrdinate();
                break;

            default:
                break;
		}
    }

    /// <summary>
    /// Adds the inner walls of house 2 at fixed indices: a front row at z = 19 * h and a behind row
    /// at z = 20 * h for i = 29 to 59, plus left and right columns at x = 29 * w and x = 30 * w for
    /// z indices 1 to 39.
    /// </summary>
    void InitDollHouse2Corrdinate()
    {
        Vector2 tmp = GetPlaceHoliderCoorDinate(WallAllDirec.Front_2);
        for (int i = 29 ; i < 60; ++i)
        {
            Vector3 pos = new Vector3(i * w, gameObject.transform.localPosition.y, 19 * h);
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();

            // Front_2 is index 1, which is (30, 21) for this house. Cell 30 is marked, while 21
            // lies below the loop start and marks nothing.
            if (i == tmp.x || i == tmp.y)
                subGrid.wallValue = 10;

            frontWallList.Add(pos, subGrid);
        }

        tmp = GetPlaceHoliderCoorDinate(WallAllDirec.Behind_2);

        for (int i = 29 ; i < 60; ++i)
        {
            Vector3 pos = new Vector3(i * w, gameObject.transform.localPosition.y , 20 * h);
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();
            // Behind_2 is index 3, which is (30, 20). Only cell 30 falls inside 29 to 59, so only
            // it gets the value 10.
            if (i == tmp.x || i == tmp.y)
                subGrid.wallValue = 10;

            behindWallList.Add(pos, subGrid);
        }

        // These two columns get no placeholder marks. Left keys are mirrored into leftCorrdinate
        // as in Init.
        for (int i = 1; i < 40; ++i)
        {
            Vector3 pos = new Vector3(29 * w, gameObject.transform.localPosition.y, i * h);
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();

            leftWallList.Add(pos, subGrid);
            leftCorrdinate.Add(pos);
        }

        for (int i = 1; i < 40; ++i)
        {

            Vector3 pos = new Vector3(30 * w, gameObject.transform.localPosition.y, i * h);
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();

            rightWallList.Add(pos, subGrid);
        }
    }

    /// <summary>
    /// Adds the inner walls of house 3: a front row at z = 24 * h and a behind row at z = 25 * h
    /// for i = 1 to c - 1. Right columns sit at x = 29 and x = 43 and left columns at x = 28 and x
    /// = 42, each split into the runs z 1 to 23 and z 26 to 48.
    /// </summary>
    void InitDollHouse3Corrdinate()
    {
        Vector2 tmp = GetPlaceHoliderCoorDinate(WallAllDirec.Front_2);
        for (int i = 1; i < c; ++i)
        {
            Vector3 pos = new Vector3(i * w, gameObject.transform.localPosition.y, 24 * h);
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();

            // For house 3, Front_2 is (29, 30), which marks front cells 29 and 30 on the z = 24
            // row.
            if (i == tmp.x || i == tmp.y)
                subGrid.wallValue = 10;

            frontWallList.Add(pos, subGrid);
        }

        tmp = GetPlaceHoliderCoorDinate(WallAllDirec.Behind_2);
        for (int i = 1; i < c; ++i)
        {
            Vector3 pos = new Vector3(i * w, gameObject.transform.localPosition.y, 25 * h);
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();
            // For house 3, Behind_2 is (43, 42), which marks cells 42 and 43. The order inside the
            // pair doesn't matter, since either component may match.
            if (i == tmp.x || i == tmp.y)
                subGrid.wallValue = 10;

            behindWallList.Add(pos, subGrid);
        }

        for (int i = 1; i < 24; ++i)
        {
            Vector3 pos = new Vector3(29 * w, gameObject.transform.localPosition.y, i * h);
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();

            rightWallList.Add(pos, subGrid);
        }

        for (int i = 26; i < 49; ++i)
        {
            Vector3 pos = new Vector3(43 * w, gameObject.transform.localPosition.y, i * h);
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();

            rightWallList.Add(pos, subGrid);
        }

        for (int i = 1; i < 24; ++i)
        {
            Vector3 pos = new Vector3(28 * w, gameObject.transform.localPosition.y, i * h);
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();
            leftWallList.Add(pos, subGrid);
            leftCorrdinate.Add(pos);
        }

        for (int i = 26; i < 49; ++i)
        {
            Vector3 pos = new Vector3(42 * w, gameObject.transform.localPosition.y, i * h);
            Vector3 scale = new Vector3(w, 0.01f, h);
            WallSubGrid subGrid = new WallSubGrid();
            leftWallList.Add(pos, subGrid);
            leftCorrdinate.Add(pos);
        }
    }

    /// <summary>
    /// Writes an occupancy value and an owner into every cell under the item's grid markers;
    /// markers that snap off the floor are skipped without error. v = 0 clears both fields, and any
    /// other value stores v and the item.
    /// </summary>
    public void SetValue(FitmentItem item, int v)
    {
        foreach (var grid in item.grids)
        {
            Vector3 tmp;
            if(GetGridPos(grid.position , out tmp))
            {
                if (v == 0)
                {
                    gridList[tmp].fitemtValue = 0;
                    gridList[tmp].fi = null;
                }  
                else
                {
                    gridList[tmp].fitemtValue = v;
                    gridList[tmp].fi = item;
                }
            }
        }
    }

    /// <summary>
    /// Keeps a per-cell list of carpets, so several carpets can share one cell. Carpets are matched
    /// by GameObject name, so two carpets with the same name count as one: adding the second is
    /// ignored, and removing either one removes whichever was added first.
    /// </summary>
    public void SetCarptetValue(CarpetItem item , int v)
    {
        foreach (var grid in item.grids)
        {
            Vector3 tmp;
            if (GetGridPos(grid.position, out tmp))
            {
                if (v == 0)
                {
                    // A null list means no carpet has been added to this cell yet, so there is
                    // nothing to remove.
                    if(gridList[tmp].cFi != null)
                    {
                        CarpetItem go = gridList[tmp].cFi.Where(a => a.name == item.transform.name).FirstOrDefault();
                        if(go != null)
                        {
                            gridList[tmp].cFi.Remove(go);
                        }
                    }
                }
                else
                {
                    // The list is created on the first add to the cell.
                    if(gridList[tmp].cFi == null)
                    {
                        gridList[tmp].cFi = new List<CarpetItem>();
                    }

                    CarpetItem go = gridList[tmp].cFi.Where(a => a.name == item.transform.name).FirstOrDefault();
                    if (go == null)
                    {
                        gridList[tmp].cFi.Add(item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the side found by CheckWall is written. CheckWall picks the side from the item's own
    /// position and requires every marker to be on the floor; each marker is then applied only if
    /// its cell is in that side's list. If CheckWall fails, nothing changes.
    /// </summary>
    public void SetWallValue(WallItem wi, int v)
    {
        GridDir dir = GridDir.NONE;
        if (CheckWall(wi , out dir))
        {
            Dictionary<Vector3, WallSubGrid> wl = GetWallList(dir);
            foreach (var grid in wi.grids)
            {
                Vector3 tmp;
                if (GetGridPos(grid.position, out tmp))
                {
                    // Markers that land on the floor but not on this side are skipped, so a wall
                    // item spanning a corner updates the cells of one side only.
                    if (wl.ContainsKey(tmp))
                    {
                        if (v == 0)
                        {
                            wl[tmp].wallValue = 0;
                            wl[tmp].wi = null;
                        }
                        else
                        {
                            wl[tmp].wallValue = v;
                            wl[tmp].wi = wi;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when every grid marker of the item snaps to a floor cell. An item with no markers
    /// passes.
    /// </summary>
    public bool Check(DollObjectItem item)
    {
        foreach (var grid in item.grids)
        {
            Vector3 tmp;
            if(GetGridPos(grid.position, out tmp))
            {
            }
            else
            {
                return false;
            }
                   
        }

        return true;
    }

    /// <summary>
    /// Single-point form of Check: true when pos snaps to a floor cell.
    /// </summary>
    public bool CheckGridPos(Vector3 pos)
    {
        Vector3 tmp;
        if (GetGridPos(pos, out tmp))//是否超出范围
        {
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the wall side under the item's origin, testing behind, right, left and then front,
    /// and taking the first hit. It returns NONE when the origin is off the floor or on no wall
    /// cell. The grid markers are not tested.
    /// </summary>
    public GridDir AutoChangeDir(WallItem wi)
    {
        GridDir returnGrid = GridDir.NONE;

        Vector3 tmp;
        if (GetGridPos(wi.transform.position, out tmp))
        {
            WallSubGrid value = null;
            if (behindWallList.TryGetValue(tmp, out value))
            {
                returnGrid = GridDir.BEHIND;
            }
            else
            if(rightWallList.TryGetValue(tmp, out value))
            {
                returnGrid = GridDir.RIGHT;
            }
            else
            if (leftWallList.TryGetValue(tmp, out value))
            {
                returnGrid = GridDir.LEFT;
            }
            else
            if (frontWallList.TryGetValue(tmp, out value))
            {
                returnGrid = GridDir.FRONT;
            }
        }

        return returnGrid;
    }

    /// <summary>
    /// Uses the same side lookup as AutoChangeDir, then requires every marker to be on the floor.
    /// When a marker is off the floor, false is returned but dir keeps the side already found.
    /// </summary>
    public bool CheckWall(WallItem wi , out GridDir dir)
    {
        dir = GridDir.NONE;
        Vector3 tmp;
        if (GetGridPos(wi.transform.position, out tmp))
        {
            WallSubGrid value = null;
            if (behindWallList.TryGetValue(tmp, out value))
            {
                dir = GridDir.BEHIND;
            }
            else
            if(rightWallList.TryGetValue(tmp, out value))
            {
                dir = GridDir.RIGHT;
            }
            else
            if (leftWallList.TryGetValue(tmp, out value))
            {
                dir = GridDir.LEFT;
            }
            else
            if (frontWallList.TryGetValue(tmp, out value))
            {
                dir = GridDir.FRONT;
            }
        }

        // This loop checks only gridList, so markers may sit on plain floor cells rather than wall
        // cells.
        foreach (var grid in wi.grids)
        {
            if (!GetGridPos(grid.position, out tmp))
            {
                return false;
            }
        }

        // An item whose markers are all on the floor still fails here when its origin is on no
        // wall cell.
        if (dir != GridDir.NONE)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null for NONE, so callers must check dir first, as SetWallValue does through
    /// CheckWall.
    /// </summary>
    public Dictionary<Vector3, WallSubGrid> GetWallList(GridDir dir)
    {
        Dictionary<Vector3, WallSubGrid> result = null;
        switch(dir)
        {
            case GridDir.NONE:
                break;
            case GridDir.BEHIND:
                result = behindWallList;
                break;
            case GridDir.LEFT:
                result = leftWallList;
                break;
            case GridDir.RIGHT:
                result = rightWallList;
                break;
            case GridDir.FRONT:
                result = frontWallList;
                break;
        }
        return result;
    }

    public bool GetGridPosByPos(Vector3 pos , out Vector3 gridPos)
    {
        return GetGridPos(pos, out gridPos);
    }

    /// <summary>
    /// Inverse of Check: true as soon as any marker is off the floor. An item with no markers
    /// returns false.
    /// </summary>
    public bool CheckBounds(DollObjectItem item)
    {
        foreach (var grid in item.grids)
        {
            Vector3 gridPos;
            if(!GetGridPos(grid.position , out gridPos))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Snaps a world point to the key of its nearest cell. InverseTransformPoint brings the point
    /// into this object's space, undoing position, rotation and scale; x and z are divided by the
    /// spacing and rounded, and the key is rebuilt as Init built it. With w = h = 0.5, the local
    /// point (1.26, 0, 0.74) gives indices 3 and 1 and the key (1.5, y, 0.5). The result is not
    /// checked against gridList.
    /// </summary>
    public Vector3 GetGridPos(Vector3 pos)
    {
        pos = transform.InverseTransformPoint(pos);
        // Mathf.RoundToInt sends exact halves to the even integer, so a point at 2.5 cells snaps
        // to index 2 and a point at 3.5 cells snaps to index 4.
        int x = Mathf.RoundToInt(pos.x / w);
        int z = Mathf.RoundToInt(pos.z / h);
        return new Vector3(x * w, gameObject.transform.localPosition.y, z * h);
    }

    /// <summary>
    /// World-space form of GetGridPos: the snapped local key is turned back into a world point
    /// through TransformPoint. Points off the floor still get a snapped result.
    /// </summary>
    public Vector3 GetGridWordPos(Vector3 pos)
    {
        pos = transform.InverseTransformPoint(pos);
        int x = Mathf.RoundToInt(pos.x / w);
        int z = Mathf.RoundToInt(pos.z / h);
        return transform.TransformPoint(new Vector3(x * w, gameObject.transform.localPosition.y, z * h));
    }

    /// <summary>
    /// Snaps pos to its cell key as GetGridPos(Vector3) does; true when that cell is in this grid.
    /// </summary>
    public bool GetGridPos(Vector3 pos, out Vector3 gridPos)
    {
        gridPos = GetGridPos(pos);
        return gridList.ContainsKey(gridPos);
    }

    /// <summary>
    /// Snaps pos as GetGridWordPos(Vector3) does; true when the cell is in this grid.
    /// </summary>
    public bool GetGridWordPos(Vector3 pos, out Vector3 worldPos)
    {
        Vector3 gridPos = GetGridPos(pos);
        worldPos = transform.TransformPoint(gridPos);
        return gridList.ContainsKey(gridPos);
    }

    /// <summary>
    /// Packs the room-local cell indices into x and y and the room number into z. With no room
    /// under pos, the result is (0, 0, -1).
    /// </summary>
    public Vector3 GetGridXAndY(Vector3 pos)
    {
        Vector3 subHousePos;
        Vector3 result = Vector3.zero;

        int id = GetRoomNumByPos(pos , out subHousePos);

        // Each case indexes its room's dictionary directly. A key missing from that dictionary
        // throws KeyNotFoundException, and an unassigned dictionary throws NullReferenceException.
        if (id > 0)
        {
            switch (id)
            {
                case 1:
                    result.x = Romm1GridList[subHousePos].x;
                    result.y = Romm1GridList[subHousePos].y;
                    break;
                case 2:
                    result.x = Romm2GridList[subHousePos].x;
                    result.y = Romm2GridList[subHousePos].y;
                    break;
                case 3:
                    result.x = Romm3GridList[subHousePos].x;
                    result.y = Romm3GridList[subHousePos].y;
                    break;
                case 4:
                    result.x = Romm4GridList[subHousePos].x;
                    result.y = Romm4GridList[subHousePos].y;
                    break;
            }
        }
        result.z = id;
        return result;
    }

    /// <summary>
    /// Returns 1 to 4 for the first assigned room, in that order, whose SingleHouseGrid accepts
    /// pos, and puts that room's cell key in subHousePos. Where rooms overlap, the lower number
    /// wins. It returns -1 when pos is off this floor or in no room.
    /// </summary>
    public int GetRoomNumByPos(Vector3 pos , out Vector3 subHousePos)
    {
        Vector3 gridPos;
        if (GetGridPos(pos, out gridPos))
        {
            if (Romm1Grid != null && Romm1Grid.transform.GetComponent<SingleHouseGrid>().GetGridPos(pos, out subHousePos))
            {
                return 1;
            }

            if (Romm2Grid != null && Romm2Grid.transform.GetComponent<SingleHouseGrid>().GetGridPos(pos, out subHousePos))
            {
                return 2;
            }

            if (Romm3Grid != null && Romm3Grid.transform.GetComponent<SingleHouseGrid>().GetGridPos(pos, out subHousePos))
            {
                return 3;
            }

            if (Romm4Grid != null && Romm4Grid.transform.GetComponent<SingleHouseGrid>().GetGridPos(pos, out subHousePos))
            {
                return 4;
            }
        }
        // On the -1 path subHousePos is reset to zero, discarding whatever a rejecting room wrote.
        subHousePos = Vector3.zero;
        return -1;
    }

    /// <summary>
    /// Same room search as GetRoomNumByPos, but returns the room object itself, or null.
    /// </summary>
    public GameObject GetGridObjectByPos(Vector3 pos)
    {
        Vector3 gridPos;
        if (GetGridPos(pos, out gridPos))
        {
            Vector3 subHousePos;

            if (Romm1Grid != null && Romm1Grid.transform.GetComponent<SingleHouseGrid>().GetGridPos(pos, out subHousePos))
            {
                return Romm1Grid;
            }

            if (Romm2Grid != null && Romm2Grid.transform.GetComponent<SingleHouseGrid>().GetGridPos(pos, out subHousePos))
            {
                return Romm2Grid;
            }

            if (Romm3Grid != null && Romm3Grid.transform.GetComponent<SingleHouseGrid>().GetGridPos(pos, out subHousePos))
            {
                return Romm3Grid;
            }

            if (Romm4Grid != null && Romm4Grid.transform.GetComponent<SingleHouseGrid>().GetGridPos(pos, out subHousePos))
            {
                return Romm4Grid;
            }
        }

        return null;
    }

    /// <summary>
    /// Finds, in the room's dictionary, the cell whose x and y match the tmpPosList entry at index,
    /// then moves it to world space through the room transform and snaps it into this grid's local
    /// space. It returns Vector3.zero for an unknown id, an unassigned room or no matching cell.
    /// index must be between 0 and 3.
    /// </summary>
    public Vector3 GetSweepPosByRoomId(int id , int index = 0)
    {
        Dictionary<Vector3, DollSubGrid> gridList = null;
        // These locals hide the gridList field and the gameObject property, so base.gameObject is
        // needed further down to reach this grid's own object.
        SingleHouseGrid gameObject = null;

        int column = 0;
        int row = 0;

        switch (id)
        {
            case 1:
                if(Romm1Grid != null)
                {
                    gameObject = Romm1Grid.transform.GetComponent<SingleHouseGrid>();
                }
                gridList = Romm1GridList;
                break;
            case 2:
                if (Romm2Grid != null)
                {
                    gameObject = Romm2Grid.transform.GetComponent<SingleHouseGrid>();
                }
                gridList = Romm2GridList;
                break;
            case 3:
                if (Romm3Grid != null)
                {
                    gameObject = Romm3Grid.transform.GetComponent<SingleHouseGrid>();
                }
                gridList = Romm3GridList;
                break;
            case 4:
                if (Romm4Grid != null)
                {
                    gameObject = Romm4Grid.transform.GetComponent<SingleHouseGrid>();
                }
                gridList = Romm4GridList;
                break;
        }
        if(gameObject == null)
        {
            return Vector3.zero;
        }

        int gridColumn = gameObject.c / 2;
        int gridRow = gameObject.r / 2;

        if (id != 1)
        {
            column = UnityEngine.Random.Range(gridColumn - gridColumn / 2, gridColumn + gridColumn / 2);
            row = UnityEngine.Random.Range(gridRow - gridRow / 2, gridRow + gridRow / 2);
        }
        // The pair is read crosswise: index 1 holds (30, 25), so the search wants a cell with x ==
        // 25 and y == 30.
        column = (int)tmpPosList[index].y;
        row = (int)tmpPosList[index].x;

        // FirstOrDefault on pairs returns a default pair with a null Value when nothing matches,
        // which the next check catches.
        KeyValuePair<Vector3, DollSubGrid> pair = gridList.Where(a => a.Value.x == column && a.Value.y == row).FirstOrDefault();

        if (pair.Value == null)
            return Vector3.zero;

        // pair.Key is local to the room object, so it goes to world space through the room's
        // transform and then back into this grid's space before snapping.
        Vector3 pos = gameObject.transform.TransformPoint(pair.Key);

        pos = transform.InverseTransformPoint(pos);
        int x = Mathf.RoundToInt(pos.x / w);
        int z = Mathf.RoundToInt(pos.z / h);

        // Snapped with the same arithmetic as GetGridPos, so the result can serve directly as a
        // gridList key.
        Vector3 newPos = new Vector3(x * w, base.gameObject.transform.localPosition.y, z * h);

        return newPos;
    }

	/// <summary>
	/// Editor-only drawing. Offsets are added to the world position, so the cubes line up with the
	/// cells GetGridPos uses only while this transform has no rotation and unit scale.
	/// </summary>
	private void OnDrawGizmos()
	{
        {
            // Floor cells are drawn in green, then the edge walls: behind in red, right in yellow,
            // left in blue and front in white, each with the index range Init uses.
            for (int i = 0; i < c; ++i)
            {
                for (int j = 0; j < r; ++j)
                {
                    Gizmos.color = Color.green;
                    Vector3 pos = new Vector3(gameObject.transform.position.x + i * w, gameObject.transform.position.y, gameObject.transform.position.z + j * h);
                    Vector3 scale = new Vector3(w, 0.01f, h);
                    Gizmos.DrawWireCube(pos, scale);
                }
            }
        }
        {
            for (int i = 1; i < c; ++i)
            {
                Gizmos.color = Color.red;
                Vector3 pos = new Vector3(gameObject.transform.position.x + i * w, gameObject.transform.position.y, gameObject.transform.position.z);
                Vector3 scale = new Vector3(w, 0.01f, h);
                Gizmos.DrawWireCube(pos, scale);
            }
        }
        {
            for (int i = 0; i < r; ++i)
			{
                Gizmos.color = Color.yellow;
                Vector3 pos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + i * h);
                Vector3 scale = new Vector3(w, 0.01f, h);
				Gizmos.DrawWireCube(pos, scale);
			}
        }
        {
       
            for (int i = 1; i < r; ++i)
			{
                Gizmos.color = Color.blue;
                Vector3 pos = new Vector3(gameObject.transform.position.x + (c - 1) * w, gameObject.transform.position.y, gameObject.transform.position.z + i * h);
				Vector3 scale = new Vector3(w, 0.01f, h);
				Gizmos.DrawWireCube(pos, scale);
			}
        }
        {
            for (int i = 1; i < c; ++i)
			{
                Gizmos.color = Color.white;
                Vector3 pos = new Vector3(gameObject.transform.position.x + i * w, gameObject.transform.position.y, gameObject.transform.position.z + (r - 1) * h);
				Vector3 scale = new Vector3(w, 0.01f, h);
				Gizmos.DrawWireCube(pos, scale);
			}
        }
        #region 二号
        {
            for (int i = 1; i < r - 1; ++i)
		    {
                Gizmos.color = Color.blue;
                Vector3 pos = new Vector3(gameObject.transform.position.x + 29 * w, gameObject.transform.position.y, gameObject.transform.position.z + i * h);

                Vector3 scale = new Vector3(w, 0.01f, h);
            }
        }
        {
            for (int i = 1; i < r - 1; ++i)
            {
                Gizmos.color = Color.yellow;
                Vector3 pos = new Vector3(gameObject.transform.position.x + 30 * w, gameObject.transform.position.y, gameObject.transform.position.z + i * h);
                Vector3 scale = new Vector3(w, 0.01f, h);
            }
        }
        {
            for (int i = 31; i < c - 1; ++i)
		    {
                Gizmos.color = Color.white;
                Vector3 pos = new Vector3(gameObject.transform.position.x + i * w, gameObject.transform.position.y, gameObject.transform.position.z + 19 * h);
                Vector3 scale = new Vector3(w, 0.01f, h);
            }
        }
        {
            for (int i = 31; i < c - 1; ++i)
		    {
                Gizmos.color = Color.red;
                Vector3 pos = new Vector3(gameObject.transform.position.x + i * w, gameObject.transform.position.y, gameObject.transform.position.z + 20 * h);
                Vector3 scale = new Vector3(w, 0.01f, h);
            }
        }
        {
            // The rows at z = 24 and z = 25 and the columns at x = 28, 29, 42 and 43 follow the
            // house 3 wall positions, and they are drawn whatever addressId is.
            for (int i = 1; i < c - 1; ++i)
			{
                Gizmos.color = Color.red;
                Vector3 pos = new Vector3(gameObject.transform.position.x + i * w, gameObject.transform.position.y , gameObject.transform.position.z + 25 * h);
                Vector3 scale = new Vector3(w, 0.01f, h);
                Gizmos.DrawWireCube(pos, scale);
            }
        }
        {
            for (int i = 1; i < c - 1; ++i)
			{
                Gizmos.color = Color.white;
                Vector3 pos = new Vector3(gameObject.transform.position.x + i * w, gameObject.transform.position.y, gameObject.transform.position.z + 24 * h);
                Vector3 scale = new Vector3(w, 0.01f, h);
				Gizmos.DrawWireCube(pos, scale);
			}
        }
        {
            for (int i = 1; i < 24; ++i)
		    {
                Gizmos.color = Color.blue;
                Vector3 pos = new Vector3(gameObject.transform.position.x + 28 * w, gameObject.transform.position.y, gameObject.transform.position.z + i * h);
                Vector3 scale = new Vector3(w, 0.01f, h);
				Gizmos.DrawWireCube(pos, scale);
            }
        }
        {
            for (int i = 1; i < 24; ++i)
		    {
                Gizmos.color = Color.yellow;
                Vector3 pos = new Vector3(gameObject.transform.position.x + 29 * w, gameObject.transform.position.y, gameObject.transform.position.z + i * h);
                Vector3 scale = new Vector3(w, 0.01f, h);
				Gizmos.DrawWireCube(pos, scale);
            }
        }
        {
            for (int i = 26; i < 49; ++i)
		    {
                Gizmos.color = Color.yellow;
                Vector3 pos = new Vector3(gameObject.transform.position.x + 43 * w, gameObject.transform.position.y, gameObject.transform.position.z + i * h);
                Vector3 scale = new Vector3(w, 0.01f, h);
				Gizmos.DrawWireCube(pos, scale);
            }
        }
        {
            for (int i = 26; i < 49; ++i)
		    {
                Gizmos.color = Color.blue;
                Vector3 pos = new Vector3(gameObject.transform.position.x + 42 * w, gameObject.transform.position.y, gameObject.transform.position.z + i * h);
                Vector3 scale = new Vector3(w, 0.01f, h);
				Gizmos.DrawWireCube(pos, scale);
            }
        }
        #endregion
    }

    /// <summary>
    /// Returns the placeholder pair for one wall direction. Address 1 rebuilds six (-1, -1) entries
    /// on every call, and these mark nothing. Addresses 2 and 3 fill the list only when it is
    /// empty, so entries already present are used as they stand. Any other address uses the current
    /// list unchanged.
    /// </summary>
    public Vector2 GetPlaceHoliderCoorDinate(WallAllDirec index)
    {
        switch (addressId)
        {
            case 1:
                placeHolderList = new List<Vector2>();
                placeHolderList.Add(new Vector2(-1 , -1));
                placeHolderList.Add(new Vector2(-1, -1));
                placeHolderList.Add(new Vector2(-1, -1));
                placeHolderList.Add(new Vector2(-1, -1));
                placeHolderList.Add(new Vector2(-1, -1));
                placeHolderList.Add(new Vector2(-1, -1));
                break;
            // Count is read before any assignment here, so placeHolderList must already be
            // non-null when addressId is 2 or 3.
            case 2:
                if(placeHolderList.Count == 0)
                {
                    placeHolderList = new List<Vector2>();
                    placeHolderList.Add(new Vector2(30,1));
                    placeHolderList.Add(new Vector2(30, 21));
                    placeHolderList.Add(new Vector2(30, 1));
                    placeHolderList.Add(new Vector2(30, 20));
                    placeHolderList.Add(new Vector2(-1, -1));
                    placeHolderList.Add(new Vector2(1, 20));
                }
                break;
            case 3:
                 if(placeHolderList.Count == 0)
                 {
                    placeHolderList = new List<Vector2>();
                    placeHolderList.Add(new Vector2(43, 44));
                    placeHolderList.Add(new Vector2(29, 30));
                    placeHolderList.Add(new Vector2(28, 29));
                    placeHolderList.Add(new Vector2(43, 42));
                    placeHolderList.Add(new Vector2(24, 25));
                    placeHolderList.Add(new Vector2(24, 25));
                 }
                break;
            default:
                break;
        }
        // The enum value is the list index, so a list shorter than six entries throws
        // ArgumentOutOfRangeException for Right_1 or Left_1.
        return placeHolderList[(int)index];
    }
}
