/*
 * Row on the replace screen for one machine already in the station. Update shows its live state,
 * the star helpers show its ratings, and Replace swaps it for newMachine. Replace goes ahead only
 * when there is no controller or the controller's state is 0; it stores or sells the old machine
 * through the station config, then adds the new one and refreshes the menu. A Brewer that is
 * brewing or an Airpot in use gets a notice instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class MachineReplaceControllerUI : MonoBehaviour {
    private Manager mng;
    /// <summary>
    /// Slot being replaced; its machine type chooses both the state display and the warning text.
    /// </summary>
    public StationConfig.MachineSlot machine;
    /// <summary>
    /// Runtime controller of that slot; when it is missing, Update shows nothing and Replace
    /// proceeds.
    /// </summary>
    public MachineController machineController;
    public Manager.Machine newMachine;
    /// <summary>
    /// Position of the machine within its type, passed to StoreSellMachine.
    /// </summary>
    public int index;
    public GameObject[] qualityStars, speedStars;

    // Machine States
    public Text state; // Text configuration
    public GameObject idle, brewing; // Brewer related
   
    void Start() {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
    }

    void Update() {
        if (machineController) {
            // A Brewer switches between its idle and brewing visuals; an active Airpot shows
            // whether it holds coffee or is used by a brewer, an inactive one shows idle; any
            // other type hides the state text and both visuals.
            switch (machine.machineStats.machineType) {
                case "Brewer":
                    switch (machineController.state) {
                        case (int)Enumerators.BrewerStates.Idle:
                        state.text = "Idle";
                        idle.SetActive(true);
                        brewing.SetActive(false);
                        break;
                    case (int)Enumerators.BrewerStates.Brewing:
                        state.text = "Brewing";
                        idle.SetActive(false);
                        brewing.SetActive(true);
                        break;
                    }    
                break;
                case "Airpot":
                    if (machineController.active) {
                        switch (machineController.state) {
                            case (int)Enumerators.AirpotStates.Full:
                            state.text = "Filled with coffee";
                            break;
                        case (int)Enumerators.AirpotStates.BeingUsed:
                            state.text = "Used by brewer";
                            break;
                        }
                        idle.gameObject.SetActive(false);
                        brewing.SetActive(true);
                    } else {
                        state.text = "Idle";
                        idle.SetActive(true);
                        brewing.SetActive(false);
                    }
                break;
                default: state.gameObject.SetActive(false); idle.SetActive(false); brewing.SetActive(false); break;
            }   
        }
    }

    public void SetQualityStars(int stars) {
        for (int i = 0; i < qualityStars.Length; i++) {
            // The star count is the rating divided by 10 and truncated: 35 lights 3 stars, 9
            // lights none, and values beyond the array's length light them all.
            if (i < (int)(stars * 0.1f)) {
                qualityStars[i].SetActive(true);
            }else {
                qualityStars[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same rule as the quality stars: 50 lights 5.
    /// </summary>
    public void SetSpeedStars(int stars) {
        for (int i = 0; i < speedStars.Length; i++) {
            if (i < (int)(stars * 0.1f)) {
                speedStars[i].SetActive(true);
            } else {
                speedStars[i].SetActive(false);
            }
        }
    }

    public void Replace() {
        if ((machineController == null) || machineController.state == 0) {
            // The new machine is added only after StoreSellMachine succeeds, and the screen closes
            // only when that add succeeds too.
            if (mng.stationConfig.StoreSellMachine(machine.machineStats.machineType, index, true)) {
                bool added = mng.stationConfig.AddMachine(newMachine, null);
                if (added) {
                    mng.availableMachines.Add(newMachine);
                    mng.activeScreen = Enumerators.overScreen.None;
                    mng.UpdateMenu();
                }
            }
        } else if (machineController) {
            switch (machine.machineStats.machineType) {
                case "Brewer":
                    if (machineController.state == (int)Enumerators.BrewerStates.Brewing) {
                        mng.iconNotificationsMng.StartNotification("You can't replace this machine while it's brewing.", null, true);
                    }
                break;
                case "Airpot":
                    if (machineController.state == (int)Enumerators.AirpotStates.BeingUsed) {
                        mng.iconNotificationsMng.StartNotification("This airpot is currently being used by a brewer.", null, true);
                    }
                break;
            }
        }
    }
}
