/*
 * Workstation machine row. Update mirrors the machine's live state, the star helpers show quality
 * and speed, and Store removes the machine through the station config. Store is blocked whenever a
 * controller is present with a non-zero state, with a warning for a brewing Brewer or an Airpot in
 * use, and on success it returns to the workstation's Machines tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class WsMachineControllerUI : MonoBehaviour {
    private Manager mng;
    /// <summary>
    /// Position of the machine within its type, passed to StoreSellMachine.
    /// </summary>
    public int index;
    /// <summary>
    /// Chooses both the state display in Update and the warning text in Store.
    /// </summary>
    public string machineType;
    /// <summary>
    /// Runtime controller; when it is missing, Update does nothing and Store proceeds.
    /// </summary>
    public MachineController controller;

    // Stars
    public GameObject[] qualityStars, speedStars;

    // Machine States
    public Text state; // Text configuration
    public GameObject idle, brewing; // Brewer related

    public void Start() {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
    }

    public void Store() {
        bool isSafe = true;

        // Any non-zero state blocks storing; only the two cases below show a notice, and other
        // states block with no message.
        if (controller && controller.state != 0) {
            isSafe = false;
            switch (machineType) {
                case "Brewer":
                    if (controller.state == (int)Enumerators.BrewerStates.Brewing) {
                        mng.iconNotificationsMng.StartNotification("You can't store this machine while it's brewing.", null, true);
                    }
                    break;
                case "Airpot":
                    if (controller.state == (int)Enumerators.AirpotStates.BeingUsed) {
                        mng.iconNotificationsMng.StartNotification("This airpot is currently being used by a brewer.", null, true);
                    }
                    break;
            }
        }

        if (isSafe) {
            if (mng.stationConfig.StoreSellMachine(machineType, index, true)) {
                // If the machine is safe to store, return to the WorkstationController Machines tab
                mng.workstationScreen.GetComponent<WorkstationController>().GoToScreen(Enumerators.workstationScreen.Machines);
            }
        }
    }

    // Update is called once per frame
    void Update() {
        if (controller) {
            // Machine types other than Brewer and Airpot leave the state text and visuals as they
            // were.
            switch (machineType) {
                case "Brewer":
                    switch (controller.state) {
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
                    if (controller.active) {
                        switch (controller.state) {
                            case (int)Enumerators.AirpotStates.Full:
                                // A full airpot shows its remaining coffee against capacity, for
                                // example "Contains coffee (3/8)".
                                state.text = $"Contains coffee ({controller.remainingCoffee}/{controller.activeMachine.capacity})";
                                break;
                            case (int)Enumerators.AirpotStates.BeingUsed:
                                state.text = "Used by brewer";
                                break;
                        }
                        idle.SetActive(false);
                        brewing.SetActive(true);
                    } else {
                        state.text = "Idle";
                        idle.SetActive(true);
                        brewing.SetActive(false);
                    }
                    break;
            }
        }
    }

    public void SetQualityStars(int stars) {
        for (int i = 0; i < qualityStars.Length; i++) {
            // The star count is the rating divided by 10 and truncated: 72 lights 7 stars, and the
            // rest stay off.
            if (i < (int)(stars * 0.1f)) {
                qualityStars[i].SetActive(true);
            } else {
                qualityStars[i].SetActive(false);
            }
        }
    }

    public void SetSpeedStars(int stars) {
        for (int i = 0; i < speedStars.Length; i++) {
            // Same rule for speed: 40 lights 4 stars.
            if (i < (int)(stars * 0.1f)) {
                speedStars[i].SetActive(true);
            } else {
                speedStars[i].SetActive(false);
            }
        }
    }
}
