/*
 * Lets the player pick which installed station slot of a machine's type the given machine should
 * replace. Open activates the overlay, claims activeScreen, stores the machine and fills the
 * header with its name, preview and stars. It then builds one row per station slot of that type
 * from the Manager's station config. Each row gets the incoming machine, the existing slot, its
 * MachineController and index. Update closes the overlay when activeScreen changes, and Store
 * hands the machine to the Manager before closing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MachineReplaceController : MonoBehaviour
{
    private float originalItemsPanelHeight = -1;
    public GameObject itemsPanel;
    public GameObject machineSlotPrefab;
    public Transform scrollbar;
    private Manager mng;
    private bool close;
    public CanvasGroup canvas;

    /// <summary>
    /// The incoming machine: Open sets it, the header shows it, and every row receives it as
    /// newMachine; it is cleared when the overlay closes.
    /// </summary>
    public Manager.Machine machine;

    //Machine
    public Image machinePreview;
    public Text machineName;
    public GameObject[] machineQualityStars;
    public GameObject[] machineSpeedStars;

    private void Start()
    {
        GetManager();
    }

    private void Update()
    {
        if(mng.activeScreen != Enumerators.overScreen.MachineReplace)
        {
            Close();
        }

        if (close)
        {
            close = false;
            canvas.alpha = 0;
            gameObject.SetActive(false);
            // Only clear the active screen if it still belongs to this overlay.
            if (mng.activeScreen == Enumerators.overScreen.MachineReplace)
                mng.activeScreen = Enumerators.overScreen.None;
            // Cleared only after hiding, so Store still passes the machine, because its Close call
            // only sets the flag.
            machine = null;
        }
    }

    private void GetManager()
    {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
    }

    public void Open(Manager.Machine machine)
    {
        if (!mng)
        {
            GetManager();
        }

        gameObject.SetActive(true);

        // activeScreen is claimed here so that the next Update does not find another screen and
        // close the overlay straight away.
        mng.activeScreen = Enumerators.overScreen.MachineReplace;
        this.machine = machine;
        SetNewMachine();
        CreateItems();
    }

    private void SetNewMachine()
    {
        machineName.text = machine.name;
        machinePreview.sprite = machine.preview;
        SetQualityStars(machine.quality);
        SetSpeedStars(machine.speed);
    }

    public void CreateItems()
    {
        // The panel's authored height is captured on first use and then acts as the floor for
        // every later sizing.
        if (originalItemsPanelHeight == -1)
        {
            originalItemsPanelHeight = itemsPanel.GetComponent<RectTransform>().sizeDelta.y;
        }

        foreach (Transform slot in itemsPanel.transform)
        {
            Destroy(slot.gameObject);
        }

        List<StationConfig.MachineSlot> items = new List<StationConfig.MachineSlot>();

        //Get the array of items depending on type
        switch(machine.machineType)
        {
            case "Grinder":
                items = mng.stationConfig.grinderSlots;
                break;
            case "Espresso":
                items = mng.stationConfig.espressoSlots;
                break;
            case "Brewer":
                items = mng.stationConfig.brewerSlots;
                break;
            case "Blender":
                items = mng.stationConfig.blenderSlots;
                break;
            case "Airpot":
                items = mng.stationConfig.airpotSlots;
                break;
        }

        // Rows are 150 units apart. For example, 4 slots give 600 units, which enlarges the panel
        // and shows the scrollbar only when it exceeds the original height.
        float newSizeDeltaY = items.Count * 150;
        itemsPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(itemsPanel.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(newSizeDeltaY, originalItemsPanelHeight));
        if (newSizeDeltaY > originalItemsPanelHeight)
        {
            scrollbar.gameObject.SetActive(true);
            scrollbar.GetComponent<Scrollbar>().value = 1;
        }
        else
        {
            scrollbar.gameObject.SetActive(false);
        }

        //Create a slot for each station slot of this machine type
        int offset = 0;
        for (int i = 0; i < items.Count; i++)
        {
            CreateSlot(items[i], items[i].slotRef.GetComponent<MachineController>(), i, offset);
            // Offsets grow negative because rows are placed downward by anchoredPosition: 0, -150
            // and -300 for the first three.
            offset -= 150;
        }
    }

    /// <summary>
    /// The parameter machine is the existing station slot, while this.machine is the incoming one;
    /// the row receives both.
    /// </summary>
    private void CreateSlot(StationConfig.MachineSlot machine, MachineController machineController, int index, int offset)
    {
        GameObject slotObj = Instantiate(machineSlotPrefab);
        MachineReplaceControllerUI slotUI = slotObj.GetComponent<MachineReplaceControllerUI>();
        slotUI.newMachine = this.machine;
        slotUI.machine = machine;
        slotUI.machineController = machineController;
        slotUI.index = index;

        slotUI.SetQualityStars(machine.machineStats.quality);
        slotUI.SetSpeedStars(machine.machineStats.speed);

        slotObj.transform.FindChild("Name").GetComponent<Text>().text = machine.machineStats.name;
        slotObj.transform.FindChild("Preview").GetComponent<Image>().sprite = machine.machineStats.preview;

        // Without a MachineController, the State, Idle and Brewing children keep the prefab's
        // settings.
        if (machineController)
        {
            slotObj.transform.FindChild("State").gameObject.SetActive(true);

            switch(machine.machineStats.machineType)
            {
                case "Brewer":
                    // Brewer states other than Idle and Brewing leave the text and indicators as
                    // the prefab set them.
                    switch (machineController.state)
                    {
                        case (int)Enumerators.BrewerStates.Idle:
                            slotObj.transform.FindChild("State").GetComponent<Text>().text = "Idle";
                            slotObj.transform.FindChild("Idle").gameObject.SetActive(true);
                            slotObj.transform.FindChild("Brewing").gameObject.SetActive(false);
                            break;
                        case (int)Enumerators.BrewerStates.Brewing:
                            slotObj.transform.FindChild("State").GetComponent<Text>().text = "Brewing";
                            slotObj.transform.FindChild("Idle").gameObject.SetActive(false);
                            slotObj.transform.FindChild("Brewing").gameObject.SetActive(true);
                            break;
                    }
                    break;
                case "Airpot":
                    // An active airpot shows the Brewing indicator, with text saying whether it is
                    // full or in use by a brewer; an inactive one reads Idle.
                    if(machineController.active)
                    {
                        switch(machineController.state)
                        {
                            case (int)Enumerators.AirpotStates.Full:
                                slotObj.transform.FindChild("State").GetComponent<Text>().text = "Filled with coffee";
                                break;
                            case (int)Enumerators.AirpotStates.BeingUsed:
                                slotObj.transform.FindChild("State").GetComponent<Text>().text = "Used by brewer";
                                break;
                        }
                        slotObj.transform.FindChild("Idle").gameObject.SetActive(false);
                        slotObj.transform.FindChild("Brewing").gameObject.SetActive(true);
                    }
                    else
                    {
                        slotObj.transform.FindChild("State").GetComponent<Text>().text = "Idle";
                        slotObj.transform.FindChild("Idle").gameObject.SetActive(true);
                        slotObj.transform.FindChild("Brewing").gameObject.SetActive(false);
                    }
                    break;
                // Other machine types hide all three state children.
                default:
                    slotObj.transform.FindChild("State").gameObject.SetActive(false);
                    slotObj.transform.FindChild("Idle").gameObject.SetActive(false);
                    slotObj.transform.FindChild("Brewing").gameObject.SetActive(false);
                    break;
            }
        }

        slotObj.transform.SetParent(itemsPanel.transform, false);
        slotObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, offset);
    }

    public void SetQualityStars(int stars)
    {
        for(int i = 0; i < machineQualityStars.Length; i++)
        {
            // The star count is the stat times 0.1, truncated: 47 lights 4 stars and 9 lights
            // none. A count above the array length lights every star.
            if(i < (int)(stars * 0.1f))
            {
                machineQualityStars[i].SetActive(true);
            }
            else
            {
                machineQualityStars[i].SetActive(false);
            }
        }
    }

    public void SetSpeedStars(int stars)
    {
        for (int i = 0; i < machineSpeedStars.Length; i++)
        {
            // Uses the same 0.1 scaling as the quality stars.
            if (i < (int)(stars * 0.1f))
            {
                machineSpeedStars[i].SetActive(true);
            }
            else
            {
                machineSpeedStars[i].SetActive(false);
            }
        }
    }

    public void Close()
    {
        close = true;
    }

    public void Store()
    {
        // The Manager receives the machine before Close, whose flag is acted on in the next
        // Update.
        mng.StoreMachine(machine);
        Close();
    }
}
