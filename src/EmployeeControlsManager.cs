using UnityEngine;

public class EmployeeControlsManager : MonoBehaviour
{
    GameObject currentControl;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only one control is open at a time: the previous one is hidden before the new one is
    /// recorded. The new control is not activated here.
    /// </summary>
    public void Activate(GameObject control)
    {
        if (currentControl)
        {
            currentControl.SetActive(false);
        }

        currentControl = control;
    }

    /// <summary>
    /// Forgets the control without hiding it.
    /// </summary>
    public void Deactivate()
    {
        currentControl = null;
    }
}
