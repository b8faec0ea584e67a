/*
 * Drives the brewing panel for the machine the manager marks as active. CreatItems fills in the
 * machine header, the star ratings, one tile per airpot and the bean readout. Each Update then
 * checks airpot selections against the beans still available and refreshes the cup counts and the
 * button label. Brew runs a chain of checks and, if all pass, hands the chosen airpots and
 * per-airpot cup amounts to the machine's StartBrew. Close only raises a flag; the next Update
 * hides the canvas, deactivates the object and clears the active screen if it still points here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BrewingController : MonoBehaviour
{
    public GameObject airpotPanel;
    public GameObject airpotPrefab;
    public Transform scrollbar;

    /// <summary>
    /// Shared Manager found through the scene object named Manager. Update and Brew use it without
    /// a null check, so Start or CreatItems must have run first.
    /// </summary>
    Manager mng;
    /// <summary>
    /// Set by Close and consumed by the next Update, which does the actual hiding.
    /// </summary>
    bool close = false;

    public Image machinePreview;
    public Text machineName;

    public Text beanName;
    public Image beanPreview;
    public Text fresh;
    public RectTransform arrow;

    public Text remaining;
    public Text brew;
    public Text afterBrew;

    public GameObject blonde;
    public GameObject medium;
    public GameObject dark;
    public GameObject bean;
    public GameObject noBean;
    public GameObject noAirpots;

    public Button brewButton;
    public Text brewButtonText;

    public GameObject closeButton;

    /// <summary>
    /// Cups the current selection would brew. Update recomputes it from the selected airpots,
    /// capped by the available beans.
    /// </summary>
    int toBrew;
    /// <summary>
    /// Cups left on the active bean after brewing toBrew. It is only written while a bean is
    /// assigned.
    /// </summary>
    public int remainingBeansAfterBrew = 0;
    /// <summary>
    /// Running total used while allocating beans to airpots in Update, before it is copied into
    /// toBrew.
    /// </summary>
    int toBrewPending;

    /// <summary>
    /// Star objects lit from index 0 upward; the number lit is the machine's rating divided by ten,
    /// truncated.
    /// </summary>
    public GameObject[] qualityStars;
    public GameObject[] speedStars;

    float originalItemsPanelHeight = -1f;

    public CanvasGroup canvas;

    // Start is called before the first frame update
    void Start()
    {
        GetManager();
    }

    // Update is called once per frame
    void Update()
    {
        // Hides the close button during the tutorial and shows it again afterwards; the
        // activeInHierarchy checks avoid calling SetActive every frame.
        if (mng.onTutorial)
        {
            if (closeButton.activeInHierarchy)
                closeButton.SetActive(false);            
        }
        else
        {
            if (!closeButton.activeInHierarchy)
                closeButton.SetActive(true);
        }

            

        // If another screen becomes active, this panel closes, and the close block below runs in
        // the same frame.
        if (mng.activeScreen != Enumerators.overScreen.Brewing)
        {           
            Close();           
        }

        if (close)
        {
            close = false;
            canvas.alpha = 0;
            gameObject.SetActive(false);

            // Resets the active screen only if it is still Brewing, so a screen that took over is
            // not overwritten.
            if(mng.activeScreen == Enumerators.overScreen.Brewing)
                mng.activeScreen = Enumerators.overScreen.None; 
        }

        // Walks the airpots in list order, giving each selected one the smaller of the beans left
        // and its capacity; once beans run out, later selections are cleared. Example: with 8 cups
        // and three selected airpots of capacity 4, the first two get 4 each and the third is
        // deselected, so toBrew is 8.
        toBrewPending = 0;
        for (int i = 0; i < mng.stationConfig.airpotControllers.Count; i++)
        {
            if (mng.stationConfig.airpotControllers[i].selection)
            {
                if (AvailableBeans() - toBrewPending <= 0)
                {
                    mng.stationConfig.airpotControllers[i].selection = false;
                }
                else
                {
                    toBrewPending += Mathf.Min(AvailableBeans() - toBrewPending, mng.stationConfig.airpotControllers[i].activeMachine.capacity);
                }
            }
        }

        toBrew = toBrewPending;

        // Unity's bool conversion on the controller also treats a destroyed object as absent.
        if (mng.activeMachineController && mng.activeMachineController.activeBean != null)
        {
            bean.SetActive(true);
            noBean.SetActive(false);

            remaining.text = mng.activeMachineController.activeBean.cups.ToString();
            brew.text = toBrew.ToString();
            remainingBeansAfterBrew = AvailableBeans() - toBrew;
            afterBrew.text = remainingBeansAfterBrew.ToString();
        }
        else
        {
            bean.SetActive(false);
            noBean.SetActive(true);
        }

        // Remaining brew seconds are truncated for the label, so 12.7 shows "Brewing 12s".
        if (mng.activeMachineController && mng.activeMachineController.state == Enumerators.MachineState.Brewing)
        {
            brewButtonText.text = "Brewing " + (int)mng.activeMachineController.remainingBrew + "s";
        }
        else
        {
            brewButtonText.text = "Brew";
        }
    }

    void GetManager()
    {
        // Fails with a null reference if no object named Manager exists or it lacks the Manager
        // component.
        mng = GameObject.Find("Manager").GetComponent<Manager>();
    }

    /// <summary>
    /// Rebuilds the whole panel for the active machine, or closes the panel when no machine is
    /// active.
    /// </summary>
    public void CreatItems()
    {
        if (!mng)
            GetManager();

        if(mng.activeMachineController == null)
        {
            Close();
            return;
        }

        machineName.text = mng.activeMachineController.activeMachine.name;

        machinePreview.sprite = AssetManager.CreatePreview(mng.activeMachineController.activeMachine.assetId);

        // A quality of 35 gives (int)3.5 = 3 stars lit; a value of ten times the array length or
        // more lights them all.
        for(int i=0; i < qualityStars.Length;i++)
        {
            if(i < (int)(mng.activeMachineController.activeMachine.quality * 0.1f))
                qualityStars[i].SetActive(true);
            else
                qualityStars[i].SetActive(false);
        }

        for (int i = 0; i < speedStars.Length; i++)
        {
            if (i < (int)(mng.activeMachineController.activeMachine.speed * 0.1f))
                speedStars[i].SetActive(true);
            else
                speedStars[i].SetActive(false);
        }

        toBrew = 0;

        // Clears the tiles from any previous build before creating fresh ones for the current
        // airpot list.
        foreach (Transform child in airpotPanel.transform)
        {
            Destroy(child.gameObject);
        }

        int x = 0;
        int y = 0;

        if (mng.stationConfig.airpotControllers.Count > 0)
        {
            noAirpots.SetActive(false);

            for (int i = 0; i < mng.stationConfig.airpotControllers.Count; i++)
            {
                // Tiles form a grid four wide. Index 5 lands in column 1, row 1, so x = 70, y =
                // -80, and its anchored position is (90, -90).
                x = (i % 4) * 70;
                y = (i / 4) * -80;

                GameObject aux = Instantiate(airpotPrefab);
                AirpotControllerUI cUi = aux.GetComponent<AirpotControllerUI>();

                // Each tile gets its airpot, its index and references back to the machine and to
                // this controller.
                cUi.controller = mng.stationConfig.airpotControllers[i];

                cUi.index = i;
                cUi.machine = mng.activeMachineController;
                cUi.brewingController = this;
                aux.transform.SetParent(airpotPanel.transform, false);
                aux.GetComponent<RectTransform>().anchoredPosition = new Vector2(20 + x, y - 10);

                // This first sum uses full capacities without the bean cap; the next Update
                // replaces it with the capped value.
                if (mng.stationConfig.airpotControllers[i].selection)
                {
                    toBrew += mng.stationConfig.airpotControllers[i].activeMachine.capacity;
                }
            }
        }
        else
        {
            noAirpots.SetActive(true);
        }

        if (mng.activeMachineController.activeBean != null)
        {
            // Roast strings other than these three leave the roast icons as they were.
            switch (mng.activeMachineController.activeBean.bean.roast)
            {
                case "Blonde":
                    blonde.SetActive(true);
                    medium.SetActive(false);
                    dark.SetActive(false);
                    break;
                case "Medium":
                    blonde.SetActive(false);
                    medium.SetActive(true);
                    dark.SetActive(false);
                    break;
                case "Dark":
                    blonde.SetActive(false);
                    medium.SetActive(false);
                    dark.SetActive(true);
                    break;
            }

            beanName.text = mng.activeMachineController.activeBean.bean.name;
            fresh.text = CommonHelpers.FreshQualifier(mng.activeMachineController.activeBean.freshness);
            // Freshness maps linearly to the marker's x offset, so 50 gives 70 units; y stays
            // fixed at -44.
            arrow.anchoredPosition = new Vector2(mng.activeMachineController.activeBean.freshness * 1.4f,-44f); 
            beanPreview.sprite = mng.activeMachineController.activeBean.bean.preview;
            remaining.text = mng.activeMachineController.activeBean.cups.ToString();
            brew.text = toBrew.ToString();
            // Computed from the uncapped toBrew above, until Update recomputes it.
            afterBrew.text = (mng.activeMachineController.activeBean.cups - toBrew).ToString();
        }   
        
        if (mng.activeMachineController && mng.activeMachineController.state == Enumerators.MachineState.Brewing)
        {
            brewButtonText.text = "Brewing " + (int)mng.activeMachineController.remainingBrew + "s";
        }
        else
        {
            brewButtonText.text = "Brew";
        }
    }

    /// <summary>
    /// Cups left on the active machine's bean, or 0 when the manager, the machine or the bean is
    /// missing.
    /// </summary>
    public int AvailableBeans()
    {
        if (!mng || !mng.activeMachineController || mng.activeMachineController.activeBean == null)
            return 0;

        return mng.activeMachineController.activeBean.cups;
    }

    /// <summary>
    /// Checks in order that Regular Coffee is researched and on the menu, a bean is assigned, the
    /// station has a grinder, the machine is not brewing, something is selected, the beans cover
    /// toBrew and an employee is active. The first failure shows its message, and nothing is
    /// brewed.
    /// </summary>
    public void Brew()
    {
        if (mng.ownedDrinks.Contains("RegularCoffee"))
        {
            Manager.Drink adm = mng.menuDrinks.Find(x => x.assetId == "RegularCoffee");

            if (adm != null)
            {
                if (mng.activeMachineController.activeBean != null)
                {
                    if (mng.stationConfig.grinderSlots.Count > 0)
                    {
                        if (mng.activeMachineController.state != Enumerators.MachineState.Brewing)
                        {
                            if (toBrew > 0)
                            {
                                if (mng.activeMachineController.activeBean.cups - toBrew >= 0)
                                {
                                    //check if employees
                                    int availableEmployees = mng.employeeMng.GetActiveEmployees();
                                    if (availableEmployees > 0)
                                    {
                                        // Parallel lists: entry k of each describes the same
                                        // airpot, giving its controller, its index in
                                        // airpotControllers and the cups poured into it.
                                        List<MachineController> selectedController = new List<MachineController>();
                                        List<int> selectedIdx = new List<int>();
                                        List<int> quantity = new List<int>();
                                        int aux = 0;

                                        mng.stationConfig.PlayMachineSounds("Brew");

                                        // Repeats Update's allocation so the quantities add up to
                                        // at most the available beans; selections past the bean
                                        // limit are skipped here, not cleared.
                                        for (int i = 0; i < mng.stationConfig.airpotControllers.Count; i++)
                                        {
                                            if (mng.stationConfig.airpotControllers[i].selection)
                                            {
                                                if (AvailableBeans() - aux > 0)
                                                {
                                                    int a = Mathf.Min(AvailableBeans() - aux, mng.stationConfig.airpotControllers[i].activeMachine.capacity);
                                                    quantity.Add(a);
                                                    aux += a;
                                                    selectedController.Add(mng.stationConfig.airpotControllers[i]);
                                                    selectedIdx.Add(i);
                                                }
                                            }
                                        }

                                        // Reports one Brew action to the mission checks before the
                                        // brew starts.
                                        mng.CheckIsMissionCompleted(Enumerators.ObjectiveType.Brew, 1, string.Empty); 

                                        // At this tutorial step the tutorial advances, StartBrew
                                        // gets 0f instead of 30f as its second argument, and the
                                        // active screen is cleared, which makes the next Update
                                        // close the panel.
                                        if(mng.onTutorial && mng.notificationMng.messageIdx == 1 &&  mng.notificationMng.conversationIdx == 24)
                                        {
                                            mng.notificationMng.ClickPrimary();
                                            mng.activeMachineController.StartBrew(toBrew, 0f, selectedController, selectedIdx, quantity);
                                            mng.activeScreen = Enumerators.overScreen.None;
                                        }
                                        else
                                        {
                                            mng.activeMachineController.StartBrew(toBrew, 30f, selectedController, selectedIdx, quantity);
                                        }   
                                    }
                                    else
                                    {
                                        mng.iconNotificationsMng.StartNotification("You need to hire employees to brew coffee");
                                    }
                                }
                                else
                                {
                                    mng.iconNotificationsMng.StartNotification("Not enough coffee beans to brew.");
                                }
                            }
                            else
                            {
                                mng.iconNotificationsMng.StartNotification("You must select the containers to store your brewed coffee.");
                            }
                        }
                        else
                        {
                            mng.iconNotificationsMng.StartNotification("This machine is currently brewing coffee.");
                            //ya se esta preparando cafe
                        }
                    }
                    else
                    {
                        mng.iconNotificationsMng.StartNotification("You need a GRINDER in your working station to grind the coffee beans.");
                        //no hay grinders
                    }
                }
                else
                {
                    mng.iconNotificationsMng.StartNotification("No coffee beans assigned to this brewer.");
                }
            }
            else
            {
                mng.iconNotificationsMng.StartNotification("Regular Coffee is not in the menu.");
            }
        }
        else
        {
            mng.iconNotificationsMng.StartNotification("Regular Coffee has not been researched.");
        }
    }

    /// <summary>
    /// Hiding is deferred to the next Update, which reads the flag.
    /// </summary>
    public void Close()
    {
        close = true;
    }
}
