/*
 * Drives one employee in the scene: it keeps the employee's stats, switches the cashier animation,
 * and runs a timed training course. SetCourse starts training. Each Update then counts down while
 * game time runs and applies the course's stat gains once the timer reaches zero. After a further
 * two seconds it clears the training state. While training is on, a progress bar is placed over
 * the employee on every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmployeeController : MonoBehaviour {
    public EmployeeManager.Employee stats;
    private Manager mng;
    [HideInInspector]
    public float trainingTime;
    [HideInInspector]
    public float startCourseTime;
    [HideInInspector]
    public EmployeeManager.Course currentCourse;
    private Camera mainCamera;
    private Camera gameCamera;
    public Texture loadBack;
    public Texture loadFront;
    /// <summary>
    /// Seconds to wait after the course stats are applied before training is cleared; it is set
    /// back to 2 when the stats are applied.
    /// </summary>
    private float dismissTime = 2f;
    /// <summary>
    /// True from the moment stats are applied until training is cleared. It freezes the countdown
    /// and makes UpdateStats run once per course.
    /// </summary>
    private bool fadeScreen;
    private Animator anim;
    [HideInInspector]
    public state currentState;
    public enum employeeType
    {
        Cashier,
        Brewer
    }
    public employeeType currentType;
    public enum state
    {
        idle,
        cashier
    }
    public Texture headerTexture;

    public GameObject progressUI;
    private RectTransform progressUICanvasRect;
    private Canvas progressUICanvas;
    public RectTransform progressUIRect;
    public RectTransform progressBarRect;

    // Use this for initialization
    void Start () {
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        gameCamera = GameObject.Find("Game Camera").GetComponent<Camera>();
        mng = GameObject.Find("Manager").GetComponent<Manager>();
        anim = transform.GetComponentInChildren<Animator>();
        currentState = state.idle;
        progressUICanvasRect = progressUI.GetComponent<RectTransform>();
        progressUI.GetComponent<Canvas>().worldCamera = gameCamera;
    }
	
	// Update is called once per frame
	void Update () {
        // Nothing runs until SetStats has supplied the employee's data.
        if (stats != null)
        {
            if(currentCourse != null)
            {
                // A course whose name is null is treated as no course.
                if(currentCourse.name == null)
                {
                    currentCourse = null;
                }
            }

            if (stats.onTraining)
            {
                UpdateProgressUI();
            }
            else
            {
                if(progressUI.activeInHierarchy)
                {
                    progressUI.SetActive(false);
                }
            }

            if (stats.onTraining && mng.timeRunning)
            {
                if (!fadeScreen)
                {
                    trainingTime -= Time.deltaTime;
                }
                if (trainingTime <= 0)
                {
                    // This also decreases on the frame the timer expires, but it is reset to 2
                    // just below, so the wait really starts on the next frame.
                    dismissTime -= Time.deltaTime;
                    if (!fadeScreen)
                    {
                        fadeScreen = true;
                        EmployeeManager.UpdateStats(stats, currentCourse.barista, currentCourse.service, currentCourse.speed, mng.notificationMng.popupsMng);
                        dismissTime = 2f;
                    }
                    else
                    {
                        if(dismissTime <= 0)
                        {
                            fadeScreen = false;
                            stats.onTraining = false;
                            currentCourse = null;
                            startCourseTime = 0f;
                            mng.storeRef.RefreshTabs();
                        }
                    }
                }
            }
        }
    }

    private void UpdateProgressUI()
    {
        // The bar stays hidden while another screen is open or the food camera is on, even during
        // training.
        if (stats.onTraining && mng.activeScreen == Enumerators.overScreen.None && !mng.foodCameraEnabled)
        {
            var viewPos = gameCamera.WorldToViewportPoint(new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z));
            // The viewport point (0..1) is scaled to canvas size, and y is offset from the top
            // edge. Example: viewPos (0.5, 0.75) on an 800x600 canvas gives (400, 450 - 600 =
            // -150).
            var point = new Vector2(viewPos.x * progressUICanvasRect.sizeDelta.x, viewPos.y * progressUICanvasRect.sizeDelta.y - progressUICanvasRect.sizeDelta.y);
            progressUIRect.anchoredPosition = point;
            // The bar width grows from 0 to 60 as time elapses. Example: a 10 s course with 4 s
            // left gives 60 * (10 - 4) / 10 = 36.
            progressBarRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 60 * ((startCourseTime - trainingTime) / startCourseTime));
            if (!progressUI.activeInHierarchy)
            {
                progressUI.SetActive(true);
            }
        }
        else
        {
            if (progressUI.activeInHierarchy)
            {
                progressUI.SetActive(false);
            }
        }

    }

    public void SwitchState(state s)
    {
        // The Animator is looked up here as well, so this method works even if it is called before
        // Start has cached it.
        if (anim == null) anim = transform.GetComponentInChildren<Animator>();
        currentState = s;
        switch (s)
        {
            case state.idle:
                anim.SetBool("Cashier", false);
                break;
            case state.cashier:
                anim.SetBool("Cashier", true);
                break;
            default:
                break;
        }
    }

    public void SetStats(EmployeeManager.Employee s)
    {
        stats = s;
    }

    public void SetCourse(EmployeeManager.Course c)
    {
        currentCourse = c;
        // Both timers start at the course length. startCourseTime keeps the total for the progress
        // ratio, while trainingTime counts down.
        startCourseTime = c.time;
        trainingTime = c.time;
        // Setting this flag is what starts the countdown and the progress bar in Update.
        stats.onTraining = true;
    }
}
