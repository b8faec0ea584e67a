/*
 * Context menu for an employee. Its Train, Unassign and Fire buttons pass the action name as a
 * string to the ContextHandler on the Manager object. It hides itself while the left mouse button
 * is held outside its rectangle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EmployeeContextMenuUI : MonoBehaviour
{
    private ContextHandler contextHandler;

    // Start is called before the first frame update
    void Start()
    {
        contextHandler = GameObject.Find("Manager").GetComponent<ContextHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        HideIfClickedOutside();
    }

    void HideIfClickedOutside()
    {
        // Passing null as the camera fits a screen-space overlay canvas; the check repeats every
        // frame the button stays down.
        if (Input.GetMouseButton(0) && gameObject.activeSelf == true && !RectTransformUtility.RectangleContainsScreenPoint(gameObject.GetComponent<RectTransform>(), Input.mousePosition, null))
        {
            Hide();
        }
    }

    public void Hide()
    {
        gameObject.GetComponent<CanvasGroup>().alpha = 0;
        gameObject.SetActive(false);
    }

    public void Train()
    {
        contextHandler.GetComponent<ContextHandler>().EmployeeContextAction("Train");
    }

    public void Unassign()
    {
        contextHandler.GetComponent<ContextHandler>().EmployeeContextAction("Unassign");
    }

    public void Fire()
    {
        contextHandler.GetComponent<ContextHandler>().EmployeeContextAction("Fire");
    }
}
