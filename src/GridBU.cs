/*
 * Keeps a flat list of cells and re-checks them every frame. A cell is unavailable when an upward
 * ray from its centre hits any collider, or when the mouse ray hits a "Grid"-tagged collider
 * inside that cell. In the second case testObj is moved onto the cell, raised so its renderer
 * bounds rest on it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridBU : MonoBehaviour
{
    public float width;
    public float height;

    public int rows;
    public int columns;

    public class GridSlot
    {
        public Vector3 pos;
        public bool available;

        public GridSlot(Vector3 position, bool empty)
        {
            pos = position;
            available = empty;
        }
    }

    [HideInInspector]
    public List<GridSlot> gridPoints;
    [HideInInspector]
    public Transform transformRef;

    public Camera cam;
    public Transform testObj;

    Vector3 colPos = Vector3.zero;

    void Awake()
    {
        transformRef = transform;

        gridPoints = new List<GridSlot>();
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                // Row-major order, so row i, column j sits at index i * columns + j.
                gridPoints.Add(new GridSlot(new Vector3(j * width + width * 0.5f, 0, i * height + height*0.5f), true));
            }
        }
    }

    void Update()
    {
        for (int i = 0; i < gridPoints.Count; i++)
        {
            // Anything above the cell centre marks it as taken.
            Ray ray = new Ray(transform.position + gridPoints[i].pos, Vector3.up);

            Debug.DrawRay(ray.origin, ray.direction);

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            { 
                gridPoints[i].available = false;

            }
            else
            {
                gridPoints[i].available = true;
            }

            // The mouse ray is the same for every cell in the frame; only the cell test differs.
            ray = cam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

            RaycastHit[] hits = Physics.RaycastAll(ray);

            if (hits.Length > 0)
            {
                for (int j = 0; j < hits.Length; j++)
                {
                    if (hits[j].collider.tag == "Grid")
                    {
                        Vector3 gridPos = gridPoints[i].pos;
                        gridPos += transform.position;
                        
                        colPos = hits[j].point;

                        if(colPos.x >= gridPos.x - width*0.5f && colPos.x <= gridPos.x + width*0.5f &&
                        colPos.z >= gridPos.z - height * 0.5f && colPos.z <= gridPos.z + height * 0.5f)
                        {
                            if (testObj)
                            {
                                // Adding the renderer's half height puts the bottom of the bounds
                                // on the grid, so testObj needs a Renderer.
                                testObj.transform.position = new Vector3(gridPos.x, gridPos.y + testObj.GetComponent<Renderer>().bounds.extents.y, gridPos.z);
                            }
                            gridPoints[i].available = false;
                        }

                    }
                }       
            }
        }

        

    }

}
