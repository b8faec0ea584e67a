/*
 * Lets a placed item be picked up with the mouse, moved over one or more Grid components, checked
 * against the grid cells every frame, and confirmed with on-screen buttons. Awake collects the
 * grids to use: every Wall-tagged grid for wall items, otherwise the single "Grid" object. A click
 * calls Grab, which clears the item's cells and records through SetUnused and hands its transform
 * to the Grid, which moves it and sets onGrid. While activated, Update works out freeSpace from
 * the cells under gridSlots. The OK button then runs SetUsed to claim cells and add Manager
 * records. Chairs placed on a table's chair cells are parented to that table, and selling or
 * storing a table also handles its chairs.
 */
using UnityEngine;
using EventSystem = UnityEngine.EventSystems.EventSystem;
using System.Collections.Generic;

public class DragObject : MonoBehaviour
{
    AstarPath aStar;

    /// <summary>
    /// Passed to the Manager when selling or storing, attached to save records in SetUsed, and its
    /// preview texture is drawn at the cursor while off the grid.
    /// </summary>
    public Manager.Item itemRef;
    /// <summary>
    /// Chooses which grids Awake collects, which Sell and Store branch runs, and the table and
    /// chair handling in SetUsed and SetUnused.
    /// </summary>
    public Grid.GridType type;

    Manager mng;

    /// <summary>
    /// Parallel to gridObj: grid[i] holds cell centres in local space, and
    /// gridObj[i].transform.position turns them into world positions.
    /// </summary>
    Grid[] grid;
    GameObject[] gridObj;

    /// <summary>
    /// True between the Grab that picks the item up and the Grab that drops it.
    /// </summary>
    bool drag;
    /// <summary>
    /// Kept current by OnMouseOver and OnMouseExit and passed to Grab, so a click only picks up the
    /// item under the cursor.
    /// </summary>
    bool over;

    /// <summary>
    /// True from pickup until the OK button is pressed. It gates the cell check in Update and all
    /// drawing in OnGUI, so dropping alone does not end placement.
    /// </summary>
    bool activated;

    /// <summary>
    /// Reset to true each frame by Update. It is cleared when a chair slot sits on a table's free
    /// chair cell, because the chair then takes that cell's fixed rotation.
    /// </summary>
    bool showRotate = true;

    public Transform parentSlot;
    /// <summary>
    /// Footprint points of the item. Each must fall inside some grid cell for the placement to
    /// count as free.
    /// </summary>
    public Transform[] gridSlots;
    /// <summary>
    /// Parallel to gridSlots: entry m gives the cell type and rotation offset for gridSlots[m].
    /// </summary>
    List<GridConfig> slotsConfig;

    Camera cam;

    /// <summary>
    /// Countdown that blocks clicks for half a second after the object starts updating.
    /// </summary>
    float startWait = 0.5f;

    float scale = 1;

    /// <summary>
    /// Result of the latest cell check in Update. It gates the OK button and the chair attach and
    /// detach branches of SetUsed and SetUnused.
    /// </summary>
    [HideInInspector]
    public bool freeSpace;

    Table tableReference;

    /// <summary>
    /// Same value as GetInstanceID(). It is written into cell owners and save records so SetUnused
    /// can find them again.
    /// </summary>
    public int itemId;

    /// <summary>
    /// Set by Grid while the cursor is over a cell. While dragging, a click only drops the item
    /// when this is true.
    /// </summary>
    public bool onGrid;

    void Awake()
    {
        // GUI sizes scale with screen height, for example a 1536-pixel-high screen gives 2.
        scale = Screen.height / 768f;

        slotsConfig = new List<GridConfig>();
        for (int i = 0; i < gridSlots.Length; i++)
            slotsConfig.Add(gridSlots[i].GetComponent<GridConfig>());

        cam = GameObject.Find("Game Camera").GetComponent<Camera>();

        // Wall items can snap to any of several wall grids, so all of them are searched. Other
        // items use one floor grid.
        if(type == Grid.GridType.Wall)
        {
            gridObj = GameObject.FindGameObjectsWithTag("Wall");

            List<Grid> tempList = new List<Grid>();

            for (int i = 0; i < gridObj.Length; i++)
                tempList.Add(gridObj[i].GetComponent<Grid>());
             
            grid = tempList.ToArray();
        }
        else
        {
            gridObj = new GameObject[] { GameObject.Find("Grid") };
            grid = new Grid[] { gridObj[0].GetComponent<Grid>() };
        }

        mng = GameObject.Find("Manager").GetComponent<Manager>();
        aStar = GameObject.Find("A*").GetComponent<AstarPath>();

        drag = false;
        over = false;

        activated = false;

        // Only table items are expected to have one; the table-only paths read it.
        tableReference = GetComponentInChildren<Table>();

        itemId = GetInstanceID();
    }

    void Update ()
    {
        // The clamp keeps the countdown between 0 and 0.5, so it stops at zero instead of going
        // negative.
        startWait -= Time.deltaTime;
        startWait = Mathf.Clamp(startWait, 0, 0.5f);
        
        if (Input.GetMouseButtonDown(0) && startWait <= 0 && mng.storeRef.hidden)
        {
            // When dragging, a click only drops the item if it is over a grid cell; when not
            // dragging, any click may pick it up. In both cases the click must not be on UI, and
            // only in the Edit screen. Grab toggles the drag state.
            if ((drag ? onGrid : true) && !EventSystem.current.IsPointerOverGameObject() && mng.activeScreen == Enumerators.overScreen.Edit)
            {
                Grab(over);
            }
        }

        if (activated)
        {
            // Assumed free until a slot lands on a blocked cell or fails to land on any cell.
            bool free = true;

            showRotate = true;

            // Counts cells matched by some slot. It is compared with the slot count afterwards.
            int freeSlot = 0;

            // For each cell, the first slot inside it marks the cell unavailable and stops the
            // slot loop. Slots checked before the match briefly set it back to true, so the cell
            // ends available only when no slot lies on it.
            for (int i = 0; i < grid.Length; i++)
            {
                for (int j = 0; j < grid[i].rows; j++)
                {
                    for (int k = 0; k < grid[i].columns; k++)
                    {
                        for (int m = 0; m < gridSlots.Length; m++)
                        {
                            Vector3 gridPos = grid[i].gridPoints[j][k].pos + gridObj[i].transform.position;

                            // The window is 0.4 of the cell width on both x and z. For example,
                            // width 1 with the cell centre at x 2.5 accepts slots from x 2.1 to
                            // 2.9.
                            if (gridSlots[m].position.x >= gridPos.x - grid[i].width * 0.4f && gridSlots[m].position.x <= gridPos.x + grid[i].width * 0.4f &&
                            gridSlots[m].position.z >= gridPos.z - grid[i].width * 0.4f && gridSlots[m].position.z <= gridPos.z + grid[i].width * 0.4f)
                            {
                                freeSlot++;
                                if (grid[i].gridPoints[j][k].used)
                                {
                                    // An occupied cell is still allowed only for a chair slot
                                    // landing on a table's chair cell that has no chair yet. The
                                    // item then snaps to that cell's stored rotation; any other
                                    // occupied cell makes the placement not free.
                                    if (slotsConfig[m].type == Grid.GridType.Chair && grid[i].gridPoints[j][k].type == Grid.GridType.Chair && grid[i].gridPoints[j][k].tableRef != null && !grid[i].gridPoints[j][k].chair)
                                    {
                                        showRotate = false;

                                        transform.eulerAngles = grid[i].gridPoints[j][k].fixedRotation;
                                    }

                                    else
                                        free = false;                                    
                                }

                                grid[i].gridPoints[j][k].available = false;
                                break;
                            }
                            else
                                grid[i].gridPoints[j][k].available = true;
                        }                      
                    }

                }
            }

            // A slot that matched no cell leaves the count short. For example, 4 slots with 3
            // matched cells means part of the item is off the grid.
            if (freeSlot < gridSlots.Length)
                free = false;

            freeSpace = free;
        }
    }

    void OnGUI()
    {
        if (activated)
        {
            // GUI rectangles measure y from the top while mouse positions measure from the bottom,
            // hence Screen.height minus the mouse y.
            if(!onGrid)
                GUI.DrawTexture(new Rect(Input.mousePosition.x - 5 * scale, Screen.height - Input.mousePosition.y - 25 * scale, 50 * scale, 50 * scale), itemRef.preview.texture);

            Vector3 pos = cam.WorldToScreenPoint(transform.position);
            // Rotation is offered for non-wall items that are not snapped to a table chair cell,
            // and turns the item 90 degrees about Y per press.
            if (showRotate && type != Grid.GridType.Wall && GUI.Button(new Rect(pos.x + 100 * scale, Screen.height - pos.y - 50 * scale, 102 * scale, 40 * scale), string.Empty, mng.rotateButtonStyle))
                    transform.Rotate(new Vector3(0, 90, 0));

            // SetUsed runs first, while the grids still hold this item. The grids are then
            // released and the pathfinding graph rescanned so it reflects the newly occupied
            // cells.
            if (freeSpace && GUI.Button(new Rect(pos.x + 100 * scale, Screen.height - pos.y, 102 * scale, 40 * scale), string.Empty, mng.okButtonStyle))
            {
                SetUsed();

                activated = false;

                mng.dragOptionsScreen.activeObject = null;

                for (int i = 0; i < grid.Length; i++)
                    grid[i].ReleaseObject();

                if (type == Grid.GridType.Table)
                    GetComponentInChildren<Table>().available = true;

                aStar.Scan();

                // Advances the tutorial when it sits at the step these two indexes check.
                if (mng.onTutorial && (mng.notificationMng.messageIdx == 1 && mng.notificationMng.conversationIdx == 4))
                    mng.notificationMng.ClickPrimary();
            }
        }
    }

    /// <summary>
    /// Stations go through the Manager's station path; every other type is sold as an item.
    /// </summary>
    public void Sell()
    {
        if (type == Grid.GridType.Station)
            SellStation();
        else
            SellItem();
    }

    /// <summary>
    /// Frees the grids and reports the sale. A table first sells each attached chair, then drops
    /// the chair records from activeChairs and removes itself from the Manager's tables before
    /// being destroyed.
    /// </summary>
    public void SellItem()
    {
        for (int i = 0; i < grid.Length; i++)
            grid[i].ReleaseObject();

        mng.SellItem(itemRef);

        if (type == Grid.GridType.Table)
        {
            foreach (Transform chair in tableReference.chairs)
                chair.GetComponent<DragObject>().SellItem();
            RemoveChairs();
            mng.RemoveTable(gameObject);
        }

        Destroy(gameObject);
    }
    
    /// <summary>
    /// Passes false to the Manager's shared station routine, where StoreStation passes true.
    /// </summary>
    void SellStation()
    {
        mng.StoreSellStation(false);

        Destroy(gameObject);
    }

    /// <summary>
    /// A table stores each attached chair before itself, so the chairs are returned along with it.
    /// </summary>
    public void Store()
    {
        if (type == Grid.GridType.Station)
            StoreStation();
        else if (type == Grid.GridType.Table)
        {
            foreach (Transform chair in tableReference.chairs)
                chair.GetComponent<DragObject>().Store();
            StoreItem();
        }
        else
            StoreItem();
    }

    /// <summary>
    /// Same steps as SellItem but returns the item through Manager.StoreItem; chairs are stored
    /// beforehand by Store.
    /// </summary>
    public void StoreItem()
    {
        for (int i = 0; i < grid.Length; i++)
            grid[i].ReleaseObject();

        mng.StoreItem(itemRef);

        if (type == Grid.GridType.Table)
        {
            RemoveChairs();
            mng.RemoveTable(gameObject);
        }

        Destroy(gameObject);
    }

    void StoreStation()
    {
        mng.StoreSellStation(true);

        Destroy(gameObject);
    }

    /// <summary>
    /// Records the confirmed placement. Non-chair items get an activeItems record, and a table
    /// refreshes the saved position and rotation of its chairs, which move with it as children.
    /// Each cell under a slot is then claimed. Chairs are recorded in activeChairs only when a
    /// chair slot claims a free cell or joins a table's chair cell.
    /// </summary>
    void SetUsed()
    {
        if (type != Grid.GridType.Chair)
        {
            SavingSystem.sItem item = new SavingSystem.sItem(transform.position, transform.rotation, itemId);
            mng.activeItems.Add(item);
            mng.activeItems[mng.activeItems.Count - 1].SetItem(itemRef);
        }

        if (type == Grid.GridType.Table)
        {
            for (int i = 0; i < tableReference.chairs.Count; i++)
            {
                DragObject chairRef = tableReference.chairs[i].GetComponent<DragObject>();
                for (int j = 0; j < mng.activeChairs.Count; j++)
                {
                    if (mng.activeChairs[j].id == chairRef.itemId)
                    {
                        mng.activeChairs[j].position = chairRef.transform.position;
                        mng.activeChairs[j].rotation = chairRef.transform.rotation;
                    }
                }
            }
        }

        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].rows; j++)
            {
                for (int k = 0; k < grid[i].columns; k++)
                {
                    Vector3 gridPos = grid[i].gridPoints[j][k].pos + gridObj[i].transform.position;
                    
                    for (int m = 0; m < gridSlots.Length; m++)
                    {
                        if (gridSlots[m].position.x >= gridPos.x - grid[i].width * 0.4f && gridSlots[m].position.x <= gridPos.x + grid[i].width * 0.4f &&
                        gridSlots[m].position.z >= gridPos.z - grid[i].width * 0.4f && gridSlots[m].position.z <= gridPos.z + grid[i].width * 0.4f)
                        {
                            // Undoes the unavailable mark Update set while the item was being
                            // dragged.
                            grid[i].gridPoints[j][k].available = true;
                            if (!grid[i].gridPoints[j][k].used)
                            {
                                grid[i].gridPoints[j][k].used = true;
                                grid[i].gridPoints[j][k].activeItem = itemId;
                                grid[i].gridPoints[j][k].type = slotsConfig[m].type;
                                if (type == Grid.GridType.Table && slotsConfig[m].type == Grid.GridType.Chair)
                                {
                                    grid[i].gridPoints[j][k].tableRef = GetComponentInChildren<Table>();
                                    grid[i].gridPoints[j][k].tableId = itemId;
                                    // Stores where a chair must face on this cell. For example, a
                                    // table at yaw 90 with a slot rotation of (0,180,0) gives
                                    // (0,270,0).
                                    grid[i].gridPoints[j][k].fixedRotation = transform.eulerAngles + slotsConfig[m].rotation;
                                }

                                if (slotsConfig[m].type == Grid.GridType.Chair && type == Grid.GridType.Chair)
                                {
                                    SavingSystem.sItem item = new SavingSystem.sItem(transform.position, transform.rotation, itemId);
                                    mng.activeChairs.Add(item);
                                    mng.activeChairs[mng.activeChairs.Count - 1].SetItem(itemRef);
                                }
                            }
                            else if (type == Grid.GridType.Chair && freeSpace && grid[i].gridPoints[j][k].type == Grid.GridType.Chair && grid[i].gridPoints[j][k].tableRef != null && slotsConfig[m].type == Grid.GridType.Chair)
                            {
                                grid[i].gridPoints[j][k].chair = true;

                                grid[i].gridPoints[j][k].tableRef.AddChair(transform);
                                transform.parent = grid[i].gridPoints[j][k].tableRef.transform;

                                SavingSystem.sItem item = new SavingSystem.sItem(transform.position, transform.rotation, itemId);
                                mng.activeChairs.Add(item);
                                mng.activeChairs[mng.activeChairs.Count - 1].SetItem(itemRef);
                                mng.activeChairs[mng.activeChairs.Count - 1].tableIdRef = grid[i].gridPoints[j][k].tableId;
                            }
                            
                            break;
                        }
                    }
                }

            }
        }

        // After a table is placed, the cells under its attached chairs' chair slots are flagged as
        // holding a chair, so no other chair can snap there.
        if (type == Grid.GridType.Table)
        {
            for (int i = 0; i < grid.Length; i++)
            {
                for (int j = 0; j < grid[i].rows; j++)
                {
                    for (int k = 0; k < grid[i].columns; k++)
                    {
                        Vector3 gridPos = grid[i].gridPoints[j][k].pos + gridObj[i].transform.position;

                        for (int l = 0; l < tableReference.chairs.Count; l++)
                        {
                            DragObject chairRef = tableReference.chairs[l].GetComponent<DragObject>();
                            for (int m = 0; m < chairRef.gridSlots.Length; m++)
                            {
                                if (chairRef.gridSlots[m].position.x >= gridPos.x - grid[i].width * 0.4f && chairRef.gridSlots[m].position.x <= gridPos.x + grid[i].width * 0.4f &&
                                chairRef.gridSlots[m].position.z >= gridPos.z - grid[i].width * 0.4f && chairRef.gridSlots[m].position.z <= gridPos.z + grid[i].width * 0.4f)
                                {
                                    grid[i].gridPoints[j][k].available = true;                               
                                    if (grid[i].gridPoints[j][k].type == Grid.GridType.Chair && grid[i].gridPoints[j][k].tableRef != null && chairRef.slotsConfig[m].type == Grid.GridType.Chair)
                                    {
                                        grid[i].gridPoints[j][k].chair = true;
                                    }                                 
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Reverses SetUsed when the item is picked up. It removes the first record with this id from
    /// each Manager list. Cells owned by this item are reset to Normal with no table link. A chair
    /// on a table's chair cell is detached from the table, using freeSpace as left from its last
    /// placement. A table also clears the cells owned by its chairs.
    /// </summary>
    public void SetUnused()
    {
        for (int i = 0; i < mng.activeItems.Count; i++)
        {
            if (mng.activeItems[i].id == itemId)
            {
                mng.activeItems.RemoveAt(i);
                break;

            }
        }
        for (int i = 0; i < mng.activeChairs.Count; i++)
        {
            if (mng.activeChairs[i].id == itemId)
            {
                mng.activeChairs.RemoveAt(i);
                break;
            }
        }

        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].rows; j++)
            {
                for (int k = 0; k < grid[i].columns; k++)
                {
                    Vector3 gridPos = grid[i].gridPoints[j][k].pos + gridObj[i].transform.position;

                    for (int m = 0; m < gridSlots.Length; m++)
                    {
                        if (gridSlots[m].position.x >= gridPos.x - grid[i].width * 0.4f && gridSlots[m].position.x <= gridPos.x + grid[i].width * 0.4f &&
                        gridSlots[m].position.z >= gridPos.z - grid[i].width * 0.4f && gridSlots[m].position.z <= gridPos.z + grid[i].width * 0.4f)
                        {
                            grid[i].gridPoints[j][k].available = true;
                            if (grid[i].gridPoints[j][k].activeItem == itemId)
                            {
                                grid[i].gridPoints[j][k].used = false;
                                grid[i].gridPoints[j][k].type = Grid.GridType.Normal;
                                grid[i].gridPoints[j][k].tableRef = null;
                                grid[i].gridPoints[j][k].tableId = -1;
                                grid[i].gridPoints[j][k].fixedRotation = Vector3.zero;
                                grid[i].gridPoints[j][k].chair = false;
                            }
                            else if (grid[i].gridPoints[j][k].type == Grid.GridType.Chair && grid[i].gridPoints[j][k].tableRef != null && slotsConfig[m].type == Grid.GridType.Chair && freeSpace)
                            {
                                grid[i].gridPoints[j][k].chair = false;

                                grid[i].gridPoints[j][k].tableRef.RemoveChair(transform);
                                transform.parent = null;
                            }
                            break;
                        }
                    }

                    // Runs per cell inside the cell loop, so each cell is checked against every
                    // slot of every attached chair.
                    if (type == Grid.GridType.Table)
                    {
                        for (int l = 0; l < tableReference.chairs.Count; l++)
                        {
                            DragObject chairRef = tableReference.chairs[l].GetComponent<DragObject>();
                            for (int m = 0; m < chairRef.gridSlots.Length; m++)
                            {
                                if (chairRef.gridSlots[m].position.x >= gridPos.x - grid[i].width * 0.4f && chairRef.gridSlots[m].position.x <= gridPos.x + grid[i].width * 0.4f &&
                                chairRef.gridSlots[m].position.z >= gridPos.z - grid[i].width * 0.4f && chairRef.gridSlots[m].position.z <= gridPos.z + grid[i].width * 0.4f)
                                {
                                    grid[i].gridPoints[j][k].available = true;
                                    if (grid[i].gridPoints[j][k].activeItem == chairRef.itemId)
                                    {
                                        grid[i].gridPoints[j][k].used = false;
                                        grid[i].gridPoints[j][k].type = Grid.GridType.Normal;
                                        grid[i].gridPoints[j][k].tableRef = null;
                                        grid[i].gridPoints[j][k].tableId = -1;
                                        grid[i].gridPoints[j][k].fixedRotation = Vector3.zero;
                                    }
                                    else if (grid[i].gridPoints[j][k].type == Grid.GridType.Chair && grid[i].gridPoints[j][k].tableRef != null && chairRef.slotsConfig[m].type == Grid.GridType.Chair && freeSpace)
                                    {
                                        grid[i].gridPoints[j][k].chair = false;
                                    }                                  
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes the first activeChairs record matching each of this table's chairs.
    /// </summary>
    void RemoveChairs()
    {
        for (int i = 0; i < tableReference.chairs.Count; i++)
        {         
            for (int j = 0; j < mng.activeChairs.Count; j++)
            {
                if(mng.activeChairs[j].id == tableReference.chairs[i].GetComponent<DragObject>().itemId)
                {
                    mng.activeChairs.RemoveAt(j);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Toggles between dropping and picking up. Dropping only clears each grid's held object;
    /// activated stays true, so the item still waits for the OK button. Picking up is done on each
    /// grid that is free (activeItem 0) or already held by this item, and only when the cursor is
    /// over the item and that grid holds nothing.
    /// </summary>
    public void Grab(bool isOver)
    {
        if (drag)
        {
            drag = false;
            for (int i = 0; i < grid.Length; i++)
                grid[i].testObj = null;
        }
        else
        {
            bool randomBool = false;

            for (int i = 0; i < grid.Length; i++)
            {
                // Ownership uses the instance ID, which equals itemId, so a grid held by another
                // item is skipped.
                if(grid[i].activeItem == 0 || grid[i].activeItem == GetInstanceID())
                {
                    if (isOver && grid[i].testObj == null && !randomBool)
                    {
                        SetUnused();

                        mng.dragOptionsScreen.SetObject(this);

                        activated = true;

                        drag = true;

                        grid[i].SetObject(transform);
                        grid[i].activeItem = GetInstanceID();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unity calls this each frame while the cursor is over this object's collider.
    /// </summary>
    void OnMouseOver()
    {
        over = true;
    }
    void OnMouseExit()
    {
        over = false;
    }
}
