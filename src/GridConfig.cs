/*
 * Gives a footprint slot its cell type and rotation offset.
 */
using UnityEngine;

public class GridConfig : MonoBehaviour
{
    public Grid.GridType type;

    public Vector3 rotation;
}
