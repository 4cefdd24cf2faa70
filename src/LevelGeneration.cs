/*
 * Base class for grid-based level builders. It holds a RoomType grid and the parent transform of
 * the built level. Dimension 0 is x (W/E) and dimension 1 is y (S/N). The neighbour helpers clamp
 * to the grid's size, so a subclass must assign levelGrid before calling them.
 * HallTypeForNeighborDirs turns the directions gathered by GetNeighborDirs into a hall piece.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGeneration : MonoBehaviour
{
    [SerializeField] protected Transform levelTransform;

    protected RoomType[,] levelGrid;
    
    public Transform LevelTransform()
    {
        return levelTransform;
    }

    protected void DestroyLevel()
    {
        if(levelTransform.childCount > 0)
        {
            // The children are copied first so the hierarchy is not changed while it is being
            // enumerated. Unparenting empties levelTransform at once, although Destroy only takes
            // effect at the end of the frame.
            List<Transform> theChildList = new List<Transform>(levelTransform.childCount);
            foreach(Transform t in levelTransform)
            {
                theChildList.Add(t);
            }
            for(int i = 0; i < theChildList.Count; i++)
            {
                Transform t = theChildList[i];
                t.parent = null;
                Destroy(t.gameObject);
            }
        }
    }

    /// <summary>
    /// Returns true when aCoord is within one cell on both axes of any listed coord, counting
    /// diagonals and the coord itself. For example (2,3) against (3,4) is true and (2,3) against
    /// (4,3) is false; an empty list gives false.
    /// </summary>
    protected bool IsAdjacent(List<GridCoord> aCoords, GridCoord aCoord)
    {
        bool ret = false;
        for(int i = 0; i < aCoords.Count; i++)
        {
            GridCoord theC = aCoords[i];
            if(Mathf.Abs(aCoord.x - theC.x) < 2 && Mathf.Abs(aCoord.y - theC.y) < 2)
            {
                ret = true;
                break;
            }
        }
        return ret;
    }

    //Can only walk toward end relative to start
    protected List<GridDir> AllowedWalkDirs(GridCoord aStartCoord, GridCoord aCurrentCoord)
    {
        // A direction is allowed only if it stays inside the grid and does not move back past the
        // start on that axis; on an axis where current equals start, both directions are allowed.
        // With start (2,2) and current (3,2) on a 5x5 grid, the result is E, S and N.
        List<GridDir> dirs = new List<GridDir>();
        if(aCurrentCoord.x > 0 && aStartCoord.x >= aCurrentCoord.x)
        { dirs.Add(GridDir.W); }
        if(aCurrentCoord.x < levelGrid.GetLength(0) - 1 && aStartCoord.x <= aCurrentCoord.x)
        { dirs.Add(GridDir.E); }
        if(aCurrentCoord.y > 0 && aStartCoord.y >= aCurrentCoord.y)
        { dirs.Add(GridDir.S); }
        if(aCurrentCoord.y < levelGrid.GetLength(1) - 1 && aStartCoord.y <= aCurrentCoord.y)
        { dirs.Add(GridDir.N); }
        return dirs;
    }

    /// <summary>
    /// Returns the in-grid orthogonal neighbours of every input coord without duplicates, in order
    /// of first appearance. An input coord appears only if it neighbours another input.
    /// </summary>
    protected List<GridCoord> ExpandCoords(List<GridCoord> aCoords)
    {
        List<GridCoord> coords = new List<GridCoord>();

        for(int i = 0; i < aCoords.Count; i++)
        {
            GridCoord theC = aCoords[i];
            List<GridCoord> adjs = AdjacentCoords(theC);
            for(int j = 0; j < adjs.Count; j++)
            {
                GridCoord theAC = adjs[j];
                if(!coords.Contains(theAC))
                { coords.Add(theAC); }
            }
        }

        return coords;
    }

    //Just adjacent
    protected List<GridCoord> AdjacentCoords(GridCoord aCoord)
    {
        List<GridCoord> coords = new List<GridCoord>();
        if(aCoord.x > 0) { coords.Add(new GridCoord(aCoord.x - 1, aCoord.y)); }
        if(aCoord.x < levelGrid.GetLength(0) - 1) { coords.Add(new GridCoord(aCoord.x + 1, aCoord.y)); }
        if(aCoord.y > 0) { coords.Add(new GridCoord(aCoord.x, aCoord.y - 1)); }
        if(aCoord.y < levelGrid.GetLength(1) - 1) { coords.Add(new GridCoord(aCoord.x, aCoord.y + 1)); }
        return coords;
    }

    /// <summary>
    /// Appends to the caller's list and skips directions already present, so calls can accumulate.
    /// S is not added when the cell below is RoomESW.
    /// </summary>
    protected void GetNeighborDirs(List<GridCoord> aPotentialNeighbors, GridCoord aCoord, ref List<GridDir> aNeighborDirs)
    {
        if(!aNeighborDirs.Contains(GridDir.W) && aCoord.x > 0 && aPotentialNeighbors.Contains(new GridCoord(aCoord.x-1, aCoord.y)))
        { aNeighborDirs.Add(GridDir.W); }
        if(!aNeighborDirs.Contains(GridDir.E) && aCoord.x < levelGrid.GetLength(0) - 1 && aPotentialNeighbors.Contains(new GridCoord(aCoord.x+1, aCoord.y)))
        { aNeighborDirs.Add(GridDir.E); }
        if(!aNeighborDirs.Contains(GridDir.S) && aCoord.y > 0 && aPotentialNeighbors.Contains(new GridCoord(aCoord.x, aCoord.y-1)) && levelGrid[aCoord.x, aCoord.y-1] != RoomType.RoomESW)
        { aNeighborDirs.Add(GridDir.S); }
        if(!aNeighborDirs.Contains(GridDir.N) && aCoord.y < levelGrid.GetLength(1) - 1 && aPotentialNeighbors.Contains(new GridCoord(aCoord.x, aCoord.y+1)))
        { aNeighborDirs.Add(GridDir.N); }
    }

    protected RoomType HallTypeForNeighborDirs(List<GridDir> aNeighborDirs)
    {
        // The bits are N=1, E=2, S=4, W=8, as in the diagram below. For example N plus E gives 3,
        // which maps to HallNE; a single direction or none yields None.
        int bits = 0;
        if(aNeighborDirs.Contains(GridDir.N))
        { bits = bits | 1; }
        if(aNeighborDirs.Contains(GridDir.E))
        { bits = bits | 2; }
        if(aNeighborDirs.Contains(GridDir.S))
        { bits = bits | 4; }
        if(aNeighborDirs.Contains(GridDir.W))
        { bits = bits | 8; }
        
        RoomType theType = RoomType.None;
        switch(bits)
        {
            case 5: //NS
                theType = RoomType.HallNS;
                break;

            case 10:
                theType = RoomType.HallEW;
                break;

            case 3:
                theType = RoomType.HallNE;
                break;

            case 9:
                theType = RoomType.HallNW;
                break;

            case 6:
                theType = RoomType.HallSE;
                break;

            case 12:
                theType = RoomType.HallSW;
                break;

            case 7:
                theType = RoomType.HallNES;
                break;

            case 13:
                theType = RoomType.HallNSW;
                break;

            case 11:
                theType = RoomType.HallNEW;
                break;

            case 14:
                theType = RoomType.HallESW;
                break;

            case 15:
                theType = RoomType.HallNESW;
                break;
                
            default:
                break;
        }
        return theType;
    }

    //     1
    //   8 x 2
    //     4
    
    protected enum RoomType { None, RoomNESW, RoomESW, HallNS, HallEW, HallNE, HallNW, HallSE, HallSW, HallNES, HallNSW, HallNEW, HallESW, HallNESW };
}
