/*
 * Keeps the game's HUD in step with the Manager singleton and turns HUD button clicks into Manager
 * calls. Every frame, Update reads Manager flags (active screen, food camera, open, time running,
 * tutorial) and shows one button of each paired set. It also formats money, reputation, level,
 * date and supply counts, and drives the display of the first active mission's current objective.
 * Click handlers check onTutorial and activeScreen before they change Manager state. Everything
 * depends on mng and locationLibrary, which Awake finds by object name, so those scene objects
 * must exist before the first Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIController : MonoBehaviour
{
    /// <summary>
    /// Hidden in the inspector because Awake assigns it by looking up the object named "Manager".
    /// </summary>
    [HideInInspector]
    public Manager mng;

    /// <summary>
    /// Hidden while in edit mode and shown in the normal view; while the food camera is on, they
    /// are left as they are.
    /// </summary>
    public GameObject[] panels;

    /// <summary>
    /// These work as pairs (open/close, play/pause, edit/normal), and Update keeps exactly one of
    /// each pair visible.
    /// </summary>
    public GameObject openButton;
    public GameObject closeButton;
    public GameObject pauseButton;
    public GameObject playButton;
    public GameObject editButton;
    public GameObject normalButton;
    public GameObject foodBackButton;

    public Image season;
    public Text date;
    public Text timeText;
    public Text cash;
    public Text clients;

    public Text reputation;
    public Text reputationChange;
    public RectTransform repProgress;

    public GameObject boost;
    public Text boostText;

    public Toggle cameraMode;

    public GameObject mission;
    public Text missionName;
    public Text missionProgress;
    public Image missionProgressBorder;
    public Text objectiveText;
    public GameObject objective;

    public Image completedCheck;
    public Sprite missionCheck;
    public Sprite missionBorderCheck;

    public Text airpotsCount;
    public Text coffeeCount;
    public Text foodCount;

    public Text levelProgress;
    public RectTransform levelProgressBar;

    [HideInInspector]
    public LocationLibrary locationLibrary;

    /// <summary>
    /// Holds the notification that ShowSettings replaced, so HideSettings can put it back; if
    /// HideSettings runs without a prior ShowSettings, it restores the field's default value.
    /// </summary>
    private Enumerators.Notification tempNotification;

    private void Awake()
    {
        // GameObject.Find returns null when no object has that name, and the chained GetComponent
        // then throws.
        mng = GameObject.Find("Manager").GetComponent<Manager>();
        locationLibrary = GameObject.Find("LocationLibrary").GetComponent<LocationLibrary>();
    }

    void Update()
    {
        // The cast truncates the time scale, so a scale of 0 or 1.5 matches no case and the
        // previous arrow text stays.
        switch ((int)Time.timeScale)
        {
            case 1:
                timeText.text = ">";
                break;

            case 2:
                timeText.text = ">>";
                break;

            case 3:
                timeText.text = ">>>";
                break;
        }

        // Edit mode hides every panel and swaps the edit button for the normal button, which
        // returns to play.
        if (mng.activeScreen == Enumerators.overScreen.Edit)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                if (panels[i].activeInHierarchy)
                {
                    panels[i].SetActive(false);
                }
            }

            // The activeInHierarchy checks skip SetActive calls when nothing would change, since
            // this runs every frame.
            if (!normalButton.activeInHierarchy)
            {
                normalButton.SetActive(true);
                editButton.SetActive(false);
            }

            foodBackButton.SetActive(false);
        }
        else
        {
            // With the food camera on, only the back button is shown, and the panels keep whatever
            // state they had.
            if (!mng.foodCameraEnabled)
            {
                for (int i = 0; i < panels.Length; i++)
                {
                    if (!panels[i].activeInHierarchy)
                    {
                        panels[i].SetActive(true);
                    }
                }

                if (!editButton.activeInHierarchy)
                {
                    normalButton.SetActive(false);
                    editButton.SetActive(true);
                }

                foodBackButton.SetActive(false);
            }
            else
            {
                foodBackButton.SetActive(true);
                normalButton.SetActive(false);
                editButton.SetActive(false);
            }
        }

        if (mng.open)
        {
            if (!openButton.activeInHierarchy)
            {
                openButton.SetActive(true);
                closeButton.SetActive(false);
            }
        }
        else
        {
            if (!closeButton.activeInHierarchy)
            {
                openButton.SetActive(false);
                closeButton.SetActive(true);
            }
        }

        if (!mng.timeRunning)
        {
            if (!playButton.activeInHierarchy)
            {
                playButton.SetActive(true);
                pauseButton.SetActive(false);
            }
        }
        else
        {
            if (!pauseButton.activeInHierarchy)
            {
                playButton.SetActive(false);
                pauseButton.SetActive(true);
            }
        }

        // A balance of exactly zero counts as negative and is shown in red.
        if (mng.money <= 0)
        {
            cash.color = new Color(0.39f, 0.0f, 0.0f);
        }
        else
        {
            cash.color = new Color(0f, 0.39f, 0f);
        }

        // The inner test is strict, so a balance of exactly 1,000,000 takes the K branch and shows
        // as 1000K.
        if (Mathf.Abs(mng.money) >= 1000)
        {
            if(Mathf.Abs(mng.money) > 1000000)
            {
                cash.text = "$Bucks " + (mng.money / 1000000).ToString() + "M";
            }
            else
            {
                cash.text = "$Bucks " + (mng.money / 1000).ToString() + "K";
            }
        }
        else
        {
            cash.text = "$Bucks " + mng.money.ToString();
        }

        clients.text = "Clients: " + mng.clients.ToString();

        reputation.text = "Rep: " + ((int)mng.repProgress).ToString();
        if (mng.repLastModification < 0)
        {
            reputationChange.color = new Color(0.39f, 0.0f, 0.0f);
        }
        else
        {
            reputationChange.color = new Color(0f, 0.39f, 0f);
        }
        // The "n2" format gives two decimals. Zero and positive values get an explicit plus sign,
        // and negatives already carry their minus sign, so zero shows as "+0.00" in green.
        reputationChange.text = mng.repLastModification >= 0 ? "+" + mng.repLastModification.ToString("n2") : mng.repLastModification.ToString("n2");
        // The bar fills across the current band, from the previous level's threshold (0 at level
        // 0) to the current one. For example, with thresholds [100, 250], level 1 and progress
        // 175, the fraction is (175-100)/(250-100) = 0.5, giving a 150-wide bar. repLevels needs
        // an entry at currentRepLevel, and the fraction is not clamped.
        float lower = (mng.currentRepLevel > 0) ? mng.repLevels[mng.currentRepLevel - 1] : 0;
        float treshPerc = ((mng.repProgress - lower) / (mng.repLevels[mng.currentRepLevel] - lower));
        // Sets width and height through sizeDelta; the level bar below changes only the horizontal
        // size.
        repProgress.sizeDelta = new Vector2(300 * treshPerc, 10);

        if (mng.boost > 0)
        {
            if (!boost.activeInHierarchy)
            {
                boost.SetActive(true);
            }

            boostText.text = mng.boost.ToString();
        }
        else
        {
            if (boost.activeInHierarchy)
            {
                boost.SetActive(false);
            }
        }

        date.text = "Y" + mng.year + " M" + mng.month + " W" + mng.week;
        // GetSeasonIndex maps the current season to a position in mng.seasons, and that entry's
        // logo is shown.
        season.sprite = mng.seasons[CommonHelpers.GetSeasonIndex(mng.currentSeason)].logo;

        airpotsCount.text = mng.remainingRegular.ToString();
        coffeeCount.text = mng.remainingEspresso.ToString();
        foodCount.text = mng.remainingFood.ToString();

        // currentLevel counts from zero, so level 0 is shown as "Level 1".
        levelProgress.text = "Level " + (mng.currentLevel + 1).ToString();
        // Reuses lower and follows the same band formula as the reputation bar, with levels and
        // levelProgress.
        lower = (mng.currentLevel > 0) ? mng.levels[mng.currentLevel - 1] : 0;
        float treshProgress = ((mng.levelProgress - lower) / (mng.levels[mng.currentLevel] - lower));
        levelProgressBar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300 * treshProgress);

        // The camera toggle cannot be used during the tutorial; SetFixedCamera also ignores it
        // then.
        if (mng.onTutorial)
        {
            if(cameraMode.interactable)
            {
                cameraMode.interactable = false;
            }
        }
        else
        {
            if(!cameraMode.interactable)
            {
                cameraMode.interactable = true;
            }
        }

        // Only the first mission is shown. The list works as a queue, and
        // CompletedObjectiveAnimation removes the head once that mission is done.
        if (mng.activeMissions != null && mng.activeMissions.Count > 0)
        {
            if (!mng.activeMissions[0].completed)
            {
                if (!mission.activeInHierarchy)
                {
                    mission.SetActive(true);
                }

                missionName.text = mng.activeMissions[0].name;

                var currentObjective = mng.activeMissions[0].GetActiveObjective();

                // The trigger and sound fire only while the animator is in its ObjectiveIdle
                // state, so they are not fired again on every frame while the completion animation
                // plays.
                if (currentObjective.completed)
                {
                    if (objective.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ObjectiveIdle"))
                    {
                        objective.GetComponent<Animator>().SetTrigger("CompleteObjective");
                        mng.soundMng.PlaySound(Enumerators.Sound.Achievement);
                    }
                }
                else
                {
                    // A completeValue of 0 or 1 is treated as a yes/no objective: it shows the
                    // plain check and the border and no percentage.
                    if(currentObjective.completeValue == 1 || currentObjective.completeValue == 0)
                    {
                        if(completedCheck.sprite != missionCheck)
                        {
                            completedCheck.sprite = missionCheck;
                        }

                        missionProgressBorder.gameObject.SetActive(true);
                        missionProgress.text = string.Empty;
                    }
                    else
                    {
                        if(completedCheck.sprite != missionBorderCheck)
                        {
                            completedCheck.sprite = missionBorderCheck;
                        }

                        missionProgressBorder.gameObject.SetActive(false);

                        // The float cast gives a real ratio before truncation, e.g. currentValue 3
                        // of completeValue 8 gives 37.5, shown as "37%".
                        missionProgress.text = ((int)(((float)currentObjective.currentValue / currentObjective.completeValue) * 100)).ToString() + "%";
                    }
                }

                // The description is used as a format string, and any {0} in it is replaced by
                // completeValue.
                objectiveText.text = string.Format(currentObjective.description, currentObjective.completeValue);
            }
            else
            {
                // A completed mission still at the head plays the completion animation for its
                // final objective, without the sound, and only this branch checks the objective
                // for null.
                var currentObjective = mng.activeMissions[0].GetActiveObjective();

                if(currentObjective != null)
                {
                    if (currentObjective.completed)
                    {
                        if (objective.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ObjectiveIdle"))
                        {
                            objective.GetComponent<Animator>().SetTrigger("CompleteObjective");
                        }
                    }
                }
            }
        }
        else
        {
            if (mission.activeInHierarchy)
            {
                mission.SetActive(false);
            }
        }
    }

    /// <summary>
    /// For a finished mission, removes it so the next one moves to index 0; otherwise moves to the
    /// next objective and shows the objective widget again while the mission is unfinished.
    /// </summary>
    public void CompletedObjectiveAnimation()
    {
        if (mng.activeMissions != null)
        {
            if (mng.activeMissions.Count > 0)
            {
                if (mng.activeMissions[0].completed)
                {
                    mng.activeMissions.RemoveAt(0);
                }
                else
                {
                    mng.activeMissions[0].MoveToNextObjective();
                    if (!mng.activeMissions[0].completed)
                    {
                        objective.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Edit mode can be entered only from the shop view, with the food camera off and outside the
    /// tutorial; it hides the store, switches mode and pauses time.
    /// </summary>
    public void SetEdit()
    {
        if(mng.activeScreen == Enumerators.overScreen.Shop && !mng.foodCameraEnabled && !mng.onTutorial) //Edit button should not be available on tutorial
        {
            mng.storeRef.Hide();
            mng.SetEditMode();
            mng.Pause();
        }
    }

    /// <summary>
    /// Leaving edit mode is refused, with an early return and no message, while any grid cell has a
    /// nonzero activeItem.
    /// </summary>
    public void SetNormal()
    {
        if(mng.activeScreen == Enumerators.overScreen.Edit)
        {
            for(int i = 0; i < mng.grid.Length; i++)
            {
                if(mng.grid[i].activeItem != 0)
                {
                    return;
                }
            }

            mng.SetNormalMode();
            mng.Play(true);
        }
    }

    public void CloseFoodManager()
    {
        // Uses Unity's object truth test, which is false for a null or destroyed reference.
        if (mng.stationConfig)
        {
            mng.stationConfig.foodManager.GoBack();
        }
    }

    public void Exit()
    {
        mng.notificationMng.ShowMessage((int)Enumerators.NotificationMessage.SaveAndExit, true);
    }

    public void Save()
    {
        if(!mng.onTutorial)
        {
            mng.Save();
        }
    }

    public void SetFixedCamera()
    {
        if (!mng.onTutorial)
        {
            mng.fixedCamera = cameraMode.isOn;
        }
    }

    public void ShowManagerSupply()
    {
        ShowManager(Enumerators.managerScreen.MenuSupply, Enumerators.managerMenuSupplyScreen.Supply);
    }

    /// <summary>
    /// The screens are stored on the Manager first, because OpenManager reads activeManagerScreen
    /// to choose which screen to open.
    /// </summary>
    public void ShowManager(Enumerators.managerScreen managerScreen, Enumerators.managerMenuSupplyScreen managerMenuScreen)
    {
        mng.activeManagerScreen = managerScreen;
        mng.activeManagerMenuScreen = managerMenuScreen;
        ShowManager();
    }

    /// <summary>
    /// In the tutorial, the menu opens only at the step where messageIdx is 1 and conversationIdx
    /// is 14, and it then moves the conversation on with ClickPrimary. Outside the tutorial, it
    /// opens only from the shop or brewing views.
    /// </summary>
    public void ShowManager()
    {
        if(mng.onTutorial)
        {
            if(mng.notificationMng.messageIdx == 1 && mng.notificationMng.conversationIdx == 14)
            {
                OpenManager();
                mng.activeScreen = Enumerators.overScreen.Manager;
                mng.notificationMng.ClickPrimary();
            }
        }
        else
        {
            if (mng.activeScreen == Enumerators.overScreen.Shop || mng.activeScreen == Enumerators.overScreen.Brewing)
            {
                OpenManager();
                mng.activeScreen = Enumerators.overScreen.Manager;
            }
        }
    }

    /// <summary>
    /// Saves the current notification before marking Settings as active, so HideSettings can
    /// restore it; HideSettings resumes time with Play(true) whatever the state was before.
    /// </summary>
    public void ShowSettings()
    {
        tempNotification = mng.activeNotification;
        mng.activeNotification = Enumerators.Notification.Settings;
        mng.Pause();
        mng.soundMng.audioSettings.ShowSettings();
    }

    public void HideSettings()
    {
        mng.soundMng.audioSettings.HideSettings();
        mng.activeNotification = tempNotification;
        mng.Play(true);
    }

    /// <summary>
    /// Activates the manager menu on the stored screen and hides the store's button and all its
    /// tabs.
    /// </summary>
    void OpenManager()
    {
        mng.managerMenu.SetActive(true);
        mng.managerMenu.GetComponent<ManagerMenuController>().GoToScreen(mng.activeManagerScreen);
        mng.storeRef.HideButton();
        mng.storeRef.DeactivateTabsMode("All");
    }

    /// <summary>
    /// At the tutorial step where messageIdx is 1 and conversationIdx is 25, opening the shop ends
    /// the tutorial: it reports the OpenShop objective, opens the shop, starts time, removes the
    /// message and turns the store tabs back on. Otherwise the shop opens only from the shop view.
    /// </summary>
    public void Open()
    {
        if(mng.onTutorial && mng.notificationMng.messageIdx == 1 && mng.notificationMng.conversationIdx == 25)
        {
            mng.CheckIsMissionCompleted(Enumerators.ObjectiveType.OpenShop, 1, string.Empty);
            mng.onTutorial = false;
            mng.open = true;
            mng.timeRunning = true;
            mng.notificationMng.RemoveMessage();
            mng.storeRef.ActivateTabs();
        }
        else
        {
            if (mng.activeScreen == Enumerators.overScreen.Shop && !mng.onTutorial)
            {
                mng.CheckIsMissionCompleted(Enumerators.ObjectiveType.OpenShop, 1, string.Empty);
                mng.open = true;
                mng.timeRunning = true;
            }
        }
    }

    public void Close()
    {
        // Closing only clears the open flag and leaves time running.
        if (mng.activeScreen == Enumerators.overScreen.Shop)
        {
            mng.open = false;
        }
    }

    public void Play()
    {
        if(!mng.onTutorial)
        {
            mng.Play(false);
        }
    }

    public void Pause()
    {
        if(!mng.onTutorial)
        {
            mng.Pause();
        }
    }

    /// <summary>
    /// Cycles the speed 0, 1, 2, 0 on each click.
    /// </summary>
    public void ChangeTime()
    {
        if (!mng.onTutorial)
        {
            mng.speedStatus++;
            mng.speedStatus = mng.speedStatus % 3;

            ChangeTimeCore();
        }
    }

    public void ChangeTime(int index)
    {
        if (!mng.onTutorial)
        {
            mng.speedStatus = index;
            // The C# remainder keeps the sign, so an index of -1 is stored as -1, which matches no
            // case in ChangeTimeCore and leaves the time scale unchanged.
            mng.speedStatus = mng.speedStatus % 3;

            ChangeTimeCore();
        }
    }

    /// <summary>
    /// Maps status 0–2 to time scales 1–3, matching Update's one to three arrows, and stores the
    /// same value in speedBeforePause.
    /// </summary>
    public void ChangeTimeCore()
    {
        switch (mng.speedStatus)
        {
            case 0: mng.speedBeforePause = 1.0f; Time.timeScale = 1.0f; break;
            case 1: mng.speedBeforePause = 2.0f; Time.timeScale = 2.0f; break;
            case 2: mng.speedBeforePause = 3.0f; Time.timeScale = 3.0f; break;
        }
    }

    /// <summary>
    /// While the HUD object is inactive, Update does not run, so every widget keeps its last
    /// values.
    /// </summary>
    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
