using UnityEngine;

/// <summary>
/// With closeParent set it hides the parent object instead of itself; the CanvasGroup is looked up
/// on this object in both cases.
/// </summary>
public class CloseDialog : MonoBehaviour
{
    public bool closeParent = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Close()
    {
        if (closeParent)
        {
            gameObject.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }

        CanvasGroup cg = GetComponent<CanvasGroup>();

        if (cg != null)
            cg.alpha = 0f;
    }
}
