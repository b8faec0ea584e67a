/*
 * Holds the menu actions for one employee object. Start caches the scene's Manager and
 * EmployeeManager components and the sibling EmployeeController, and Train, Unassign and Fire all
 * rely on them. Unassign and Fire first ask for confirmation through the notification manager, and
 * they act only in the confirm callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmployeeContextMenu : MonoBehaviour {
    private float hideTime = 0.2f;
    private EmployeeController controller;
    private bool showContext;
    private Vector2 clickPos;
    private float currentHideTime;
    private bool hide;
    private GameObject mngObject;
    private Manager mng;
    [HideInInspector]
    public EmployeeManager employeeMng;

    // Use this for initialization
    void Start () {
        // Start needs a GameObject named exactly Manager in the scene; if Find returns null, the
        // following GetComponent call throws.
        mngObject = GameObject.Find("Manager");
        mng = mngObject.GetComponent<Manager>();
        employeeMng = mngObject.GetComponent<EmployeeManager>();
        controller = gameObject.GetComponent<EmployeeController>();
        currentHideTime = hideTime;
    }

    public void Train()
    {
        // Passes the whole controller, not only its stats, to the course screen.
        employeeMng.showCourses(controller);
    }

    public void Unassign()
    {

        // The first delegate runs on confirm: it removes the employee's stats from the roster and
        // then destroys this object. The second delegate is empty, so cancelling leaves everything
        // unchanged.
        mng.notificationMng.ShowMessage(10, "Do you want to <b>Unassign</b> " + controller.stats.name + "?",
             new NotificationScreen.messageDelegate(() =>
            {
                mngObject.GetComponent<EmployeeManager>().Unassign(controller.stats);
                Destroy(gameObject);
            }),
            new NotificationScreen.messageDelegate(() =>
            {
            })
            , true);
    }

    public void Fire()
    {
        mng.notificationMng.ShowMessage(10, "Do you want to <b>Fire</b> " + controller.stats.name + "?",
             new NotificationScreen.messageDelegate(() =>
             {
                 mngObject.GetComponent<EmployeeManager>().Fire(controller.stats);
                 Destroy(gameObject);
             }),
             new NotificationScreen.messageDelegate(() =>
        {
        })
            , true);
    }
}
