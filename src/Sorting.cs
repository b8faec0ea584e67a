using UnityEngine;

/// <summary>
/// Applies the layer once at Start; changing the field afterwards has no effect.
/// </summary>
public class Sorting : MonoBehaviour
{
    /// <summary>
    /// This is a sorting layer ID, not an index or a name.
    /// </summary>
    public int layer;
    // Start is called before the first frame update
    void Start()
    {
        gameObject.GetComponent<Renderer>().sortingLayerID = layer;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
