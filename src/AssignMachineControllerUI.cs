/*
 * Shows one machine row on the assign screen and lets the player link or unlink the batch open on
 * that screen (activeScreenBean) to the machine at slot index. Update reads machine.state and
 * machine.activeBean each frame to pick a state icon and one of four buttons. Assign and Remove
 * write to the Manager's brewerControllers list and to batchesReferences, whose entries hold the
 * slot indices using each batch and line up with availableBatches by position.
 */
using UnityEngine;

public class AssignMachineControllerUI : MonoBehaviour {
  Manager mng;
  public MachineController machine;
  public int index;
  public GameObject idle;
  public GameObject brewing;
  public GameObject broken;
  public GameObject assign;
  public GameObject assigned;
  public GameObject remove;
  public GameObject removeDeact;
  public GameObject assignedToOther;
  public GameObject[] qualityStars;
  public GameObject[] speedStars;
  public Manager.CoffeeBatch activeScreenBean;

  void Start () {
    mng = GameObject.Find ("Manager").GetComponent<Manager>();
  }

  void Update () {
    if (machine) {
      switch (machine.state) {
      case Enumerators.machineStates.Idle:
        idle.gameObject.SetActive (true);
        brewing.gameObject.SetActive (false);
        broken.gameObject.SetActive (false);
        break;
      case Enumerators.machineStates.Busy:
        idle.gameObject.SetActive (false);
        brewing.gameObject.SetActive (true);
        broken.gameObject.SetActive (false);
        break;
      case Enumerators.machineStates.Broken:
        idle.gameObject.SetActive (false);
        brewing.gameObject.SetActive (false);
        broken.gameObject.SetActive (true);
        break;
      }

      // With no bean on the machine only the assign button is offered, and the assigned marker is
      // hidden.
      if (machine.activeBean == null) {
        if (!assign.activeInHierarchy) {
          assign.gameObject.SetActive (true);
          remove.gameObject.SetActive (false);
          removeDeact.gameObject.SetActive (false);
          assignedToOther.gameObject.SetActive (false);
        }
        if (assign.activeInHierarchy) {
          assigned.SetActive (false);
        }
      } else {
        // This batch is on the machine: remove is greyed out (removeDeact) while the machine is
        // Busy and active otherwise; a different batch shows assignedToOther instead.
        if (machine.activeBean == activeScreenBean) {
          assigned.SetActive (true);
          if (machine.state == Enumerators.machineStates.Busy) {
            if (!removeDeact.activeInHierarchy) {
              remove.gameObject.SetActive (false);
              assign.gameObject.SetActive (false);
              removeDeact.gameObject.SetActive (true);
              assignedToOther.gameObject.SetActive (false);
            }
          }  else {
            if (!remove.activeInHierarchy) {
              remove.gameObject.SetActive (true);
              assign.gameObject.SetActive (false);
              removeDeact.gameObject.SetActive (false);
              assignedToOther.gameObject.SetActive (false);
            }
          }
        } else {
          if (!assignedToOther.activeInHierarchy) {
            assignedToOther.gameObject.SetActive (true);
            assign.gameObject.SetActive (false);
            removeDeact.gameObject.SetActive (false);
            remove.gameObject.SetActive (false);
          }
        }
      }
    }
  }

  public void Assign () {
    // Nothing happens without an open batch that still has cups.
    if (activeScreenBean != null && activeScreenBean.cups > 0) {
      mng.stationConfig.brewerControllers[index].activeBean = activeScreenBean;
      // The batch's position in availableBatches picks its entry in batchesReferences, so both
      // lists must keep the same order.
      int idx = mng.availableBatches.FindIndex (x => x == activeScreenBean);
      mng.batchesReferences[idx].Add (index);
      // Brewer machines raise the batch's brewer count and any other type raises its espresso
      // count; BatchControllerUI shows its in-use marker while either is above zero.
      if(mng.stationConfig.brewerControllers[index].activeMachine.machineType == "Brewer"){
        mng.stationConfig.brewerControllers[index].activeBean.brewer++;
      } else {
        mng.stationConfig.brewerControllers[index].activeBean.espresso++;
      }

      if(mng.onTutorial && mng.notificationMng.messageIdx == 1 && mng.notificationMng.conversationIdx == 21) {
        mng.notificationMng.ClickPrimary();
        mng.activeScreen = Enumerators.overScreen.None;
      }
    }
  }

  public void Remove () {
    if (activeScreenBean != null && activeScreenBean.cups > 0) {
      mng.stationConfig.brewerControllers[index].activeBean = null;
      int idx = mng.availableBatches.FindIndex (x => x == activeScreenBean);
      // Drops this slot from the batch's reference list before the Manager rechecks assignments.
      mng.batchesReferences[idx].Remove (index);
      mng.CheckBeansAssigned ();
    }
  }

  public void SetQualityStars (int stars) {
    for (int i = 0; i < qualityStars.Length; i++) {
      // The value is scaled by a tenth and truncated, e.g. 35 lights the first three stars and 9
      // lights none.
      if (i < (int)(stars * 0.1f)) {
        qualityStars [i].SetActive (true);
      } else {
        qualityStars [i].SetActive (false);
      }
    }
  }

  public void SetSpeedStars (int stars) {
    for (int i = 0; i < speedStars.Length; i++) {
      if (i < (int)(stars * 0.1f)) {
        speedStars [i].SetActive (true);
      } else {
        speedStars [i].SetActive (false);
      }
    }
  }
}
