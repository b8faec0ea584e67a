/*
 * Builds a rows by columns lattice of cells at cell centres in local space, laid flat on X and Z
 * or upright on X and Y, or Z and Y when rotate is set. A second lattice of walking points is
 * built the same way. Each GridSlot holds the occupancy state that DragObject reads and writes.
 * SetObject and ReleaseObject hold the item being dragged. ScanCollision snaps that item to the
 * cell under the mouse and sets its onGrid flag. ScanWalkable turns the walking points into tagged
 * objects and rescans pathfinding.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grid : MonoBehaviour
{
    /// <summary>
    /// Cell size: width is the step between columns and height the step between rows. For example,
    /// width 2 puts column centres at 1, 3 and 5.
    /// </summary>
    public float width;
    public float height;

    public int rows;
    public int columns;

    public int walkingRows;
    public int walkingColumns;

    [System.Serializable]
    public class GridSlot
    {
        /// <summary>
        /// Cell centre relative to the grid's transform; add transform.position for the world
        /// position.
        /// </summary>
        public Vector3 pos;
        /// <summary>
        /// Set false by DragObject while a dragged item's slot lies on the cell.
        /// </summary>
        public bool available;
        public bool used;
        /// <summary>
        /// Instance ID of the item that claimed the cell; the full constructor sets it to 0.
        /// </summary>
        public int activeItem;
        public GridType type;
        /// <summary>
        /// Together with tableId and fixedRotation, filled in only for the chair cells of a placed
        /// table. The full constructor sets tableId to -1 for none.
        /// </summary>
        public Table tableRef;

        /// <summary>
        /// True once a chair sits on this table chair cell, which blocks further chairs from
        /// snapping there.
        /// </summary>
        public bool chair;

        public Vector3 fixedRotation;

        public int tableId;
       
        /// <summary>
        /// Leaves every field but tableRef at its default, so tableId is 0 here rather than -1.
        /// </summary>
        public GridSlot()
        {
            tableRef = null;
        }

        public GridSlot(Vector3 position, bool available, bool used, GridType type)
        {
            pos = position;
            this.available = available;

            this.used = used;

            this.type = type;

            this.activeItem = 0;

            this.tableRef = null;
            
            this.chair = false;

            this.fixedRotation = Vector3.zero;

            tableId = -1;
        }       
    }

    [HideInInspector]
    public List<List<GridSlot>> gridPoints;
    [HideInInspector]
    public Transform transformRef;

    public Camera cam;
    /// <summary>
    /// Item being dragged, with its DragObject and Pivot child cached by SetObject; null when
    /// nothing is held.
    /// </summary>
    public Transform testObj;
    public Transform testObjPivot;
    public DragObject testObjScript;

    /// <summary>
    /// Instance ID of the DragObject that holds this grid, or 0 when free; cleared by
    /// ReleaseObject.
    /// </summary>
    public int activeItem;

    AstarPath astar;
    Transform pointsRef;
    Manager mng;

    public bool render;
    public bool vertical;
    public bool rotate;

    Vector3 colPos = Vector3.zero;

    public enum GridType
    {Normal, Table, Chair, Station, Wall}

    List<List<Vector3>> walkingGrid;

    void Awake()
    {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
        astar = GameObject.Find("A*").GetComponent<AstarPath>();
        pointsRef = GameObject.Find("Points").transform;

        transformRef = transform;

        gridPoints = new List<List<GridSlot>>();
        // For example, a flat grid with width 1 and height 2 puts row 1, column 0 at (0.5, 0, 3).
        for (int i = 0; i < rows; i++)
        {
            List<GridSlot> tempList = new List<GridSlot>();
            for (int j = 0; j < columns; j++)
            {
                if (vertical)
                {
                    if (rotate)
                        tempList.Add(new GridSlot(new Vector3(0, i * height + height * 0.5f, j * width + width * 0.5f), true, false, GridType.Normal));
                    else
                        tempList.Add(new GridSlot(new Vector3(j * width + width * 0.5f, i * height + height * 0.5f, 0), true, false, GridType.Normal));
                }
                else
                    tempList.Add(new GridSlot(new Vector3(j * width + width * 0.5f, 0, i * height + height * 0.5f), true, false, GridType.Normal));
            }
            gridPoints.Add(tempList);
        }

        walkingGrid = new List<List<Vector3>>();
        for (int i = 0; i < walkingRows; i++)
        {
            List<Vector3> tempList = new List<Vector3>();
            for (int j = 0; j < walkingColumns; j++)
            {
                if (vertical)
                {
                    if (rotate)
                        tempList.Add(new Vector3(0, i * height + height * 0.5f, j * width + width * 0.5f));
                    else
                        tempList.Add(new Vector3(j * width + width * 0.5f, i * height + height * 0.5f, 0));
                }
                else
                    tempList.Add(new Vector3(j * width + width * 0.5f, 0, i * height + height * 0.5f));
            }
            walkingGrid.Add(tempList);
        }        
    }

    /// <summary>
    /// Only flat grids have walking points. Each point becomes an empty "Walkable" object under
    /// Points, and A* is rescanned afterwards so the graph picks them up.
    /// </summary>
    public void ScanWalkable()
    {
        if (!vertical)
        {
            for (int i = 0; i < walkingGrid.Count; i++)
            {
                for (int j = 0; j < walkingGrid[i].Count; j++)
                {
                    GameObject walkableObj = new GameObject();
                    walkableObj.tag = "Walkable";
                    walkableObj.transform.parent = pointsRef;
                    walkableObj.transform.localPosition = walkingGrid[i][j];
                }
            }
            AstarPath.active.Scan();

        }
    }
   
    /// <summary>
    /// Returns true when, in the Edit screen with an item held, the mouse ray hits a collider of
    /// the matching tag inside some cell. That is "Grid" for non-wall items and "Wall" for wall
    /// items. Each matching cell moves the item, so the last one in row order wins. Otherwise it
    /// returns false.
    /// </summary>
    public bool ScanCollision()
    {      
        if(mng.activeScreen == Enumerators.overScreen.Edit  && testObj != null)
        {
            bool onGrid = false;

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {

                   Ray ray = new Ray(transform.position + gridPoints[i][j].pos, Vector3.up);

                    ray = cam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

                    Debug.DrawRay(ray.origin, ray.direction);

                    RaycastHit[] hits = Physics.RaycastAll(ray);

                    if (hits.Length > 0)
                    {
                       
                        for (int k = 0; k < hits.Length; k++)
                        {
                            if(hits[k].collider.tag == "Grid" && testObjScript.type != GridType.Wall || hits[k].collider.tag == "Wall" && testObjScript.type == GridType.Wall)
                            {
                                Vector3 gridPos = gridPoints[i][j].pos;
                                gridPos += transform.position;

                                colPos = hits[k].point;

                                // The cell test uses half the width on x and half the height on z
                                // around the cell centre.
                                if (colPos.x >= gridPos.x - width * 0.5f && colPos.x <= gridPos.x + width * 0.5f &&
                                colPos.z >= gridPos.z - height * 0.5f && colPos.z <= gridPos.z + height * 0.5f)
                                {
                                    onGrid = true;
                                    if (testObj)
                                    {
                                        
                                        testObjScript.onGrid = true;

                                        if (rotate)
                                        {
                                            if(testObjScript.type == GridType.Wall)
                                            {
                                                testObj.transform.eulerAngles = new Vector3(0, 90, 0);
                                            }
                                            // The item is offset from the cell centre by its Pivot
                                            // child's local position, with x and z swapped on
                                            // rotated grids, where wall items are turned 90
                                            // degrees. The height is kept.
                                            testObj.transform.position = new Vector3(gridPos.x + testObjPivot.localPosition.z, testObj.position.y, gridPos.z + testObjPivot.localPosition.x);
                                        }
                                        else
                                        {
                                            if(testObjScript.type == GridType.Wall)
                                            {
                                                testObj.transform.eulerAngles = new Vector3(0, 0, 0);
                                            }
                                            testObj.transform.position = new Vector3(gridPos.x + testObjPivot.localPosition.x, testObj.position.y, gridPos.z + testObjPivot.localPosition.z);
                                        }
                                    }
                                    
                                }
                            }
                            
                        }
                    }
                }
            }

            return onGrid;
        }
        return false;
    }

    public void NotOnGrid()
    {
        if (testObj)
        {          
            // Moves the held item to a fixed position, keeping its height, and clears onGrid so
            // DragObject draws the cursor preview instead.
            testObj.position = new Vector3(2.84f, testObj.position.y, 100);

            testObjScript.onGrid = false;
        }
    }

    /// <summary>
    /// ScanCollision reads the cached script and pivot, so the object needs a DragObject and a
    /// child named Pivot.
    /// </summary>
    public void SetObject (Transform obj)
    {
        testObj = obj;
        testObjScript = obj.GetComponent<DragObject>();
        testObjPivot = testObj.Find("Pivot");
    }
    /// <summary>
    /// Frees the grid for another item's Grab.
    /// </summary>
    public void ReleaseObject()
    {
        activeItem = 0;
        testObj = null;
        testObjScript = null;
        
    }
}
