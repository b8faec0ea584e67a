/*
 * Runs a two-step recruiting panel: step 1 picks a budget and role, and Interview charges for it
 * and fills step 2 with a sliding row of candidate cards browsed with Next and Prev and taken with
 * Hire. Closing goes through a flag that the next Update consumes to reset the step, hide the
 * canvas and disable the object. Update also closes the panel whenever the Manager's active screen
 * is no longer Recruiting, and SetScreen shows the part matching step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HireController : MonoBehaviour {
  Manager mng;
  Store storeRef;
  EmployeeManager employeeMng;
  public GameObject step1;
  public GameObject step2;
  public GameObject closeButton;

  int step = 0;
  public Slider budgetSlider;
  public Text budgetText;

  int employeeIndex = 0;

  bool close = false;
  public Toggle baristaToggle;
  Vector2 nextPosition = new Vector2 (0, 0);
  public Text name;
  public Text level;
  public GameObject hirePrefab;

  public GameObject nextArrow;
  public GameObject prevArrow;
  public RectTransform candidatesPanel;

  List<EmployeeManager.Employee> employeeSearched;

  public CanvasGroup canvas;

  void Start () {
    employeeSearched = new List<EmployeeManager.Employee>();
    GetManager ();
  }

  /// <summary>
  /// Maps the slider value to a budget in thousands: 1 gives 20, 2 to 7 give value*10+10 (4 gives
  /// 50), 8 to 10 give 100, 120 and 140, anything else value*20 (0 gives 0).
  /// </summary>
  int GetBudgetMult(int value) {
    switch (value) {
      case 1:
        return 20;
      case 2:
      case 3:
      case 4:
      case 5:
      case 6:
      case 7:
        return value * 10 + 10;
      case 8:
        return 100;
      case 9:
        return 120;
      case 10:
        return 140;
      default:
        return value * 20;
    }
  }

  void Update () {
    // Eases the row 10% per frame toward the current card, each card being 676 wide, e.g. index 2
    // targets x -1352.
    candidatesPanel.anchoredPosition = new Vector2 (Mathf.Lerp(candidatesPanel.anchoredPosition.x, employeeIndex * -676, 0.1f), 0);

    budgetText.text = GetBudgetMult((int)budgetSlider.value) + "K";

    // Hire sets the active screen to None, so on the next Update this check closes the panel.
    if (mng.activeScreen != Enumerators.overScreen.Recruiting) {
      Close ();
    }

    if (close) {
      step = 0;
      close = false;
      canvas.alpha = 0;
      gameObject.SetActive (false);
      if (mng.activeScreen == Enumerators.overScreen.Recruiting) {
        mng.activeScreen = Enumerators.overScreen.None;
      }
    }

    if (mng.onTutorial) {
      if (closeButton.activeInHierarchy) {
        closeButton.SetActive (false);
      }
    } else {
      if (!closeButton.activeInHierarchy) {
        closeButton.SetActive (true);
      }
    }
  }

  void GetManager() {
    mng = GameObject.Find ("Manager").GetComponent<Manager> ();
    employeeMng = GameObject.Find ("Manager").GetComponent<EmployeeManager> ();
    storeRef = GameObject.Find ("Store").GetComponent<Store> ();
  }

  public void SetScreen () {
    if (!mng) {
      GetManager ();
    }

    if (step == 0) {
      // Step 1 always starts from slider value 0.
      budgetSlider.value = 0f;
      step1.SetActive (true);
      step2.SetActive (false);
    } else {
      prevArrow.SetActive (false);
      if (employeeSearched.Count > 1) {
        nextArrow.SetActive (true);
      } else {
        nextArrow.SetActive (false);
      }
      step1.SetActive (false);
      step2.SetActive (true);
    }
  }

  public void Interview () {
    if (mng.RemoveMoney (GetBudgetMult ((int)budgetSlider.value) * 1000, true, Enumerators.PurchaseType.Interviews)) {
      candidatesPanel.anchoredPosition = Vector2.zero;
      // Toggle on passes role 0 and off passes 1; the raw slider value, not the budget multiplier,
      // is passed along.
      employeeSearched = EmployeeManager.GenerateEmployees ((baristaToggle.isOn) ? 0 : 1, (int)budgetSlider.value);
      employeeIndex = 0;
      step = 1;
      CreateEmployeesItems ();
      SetName ();
      SetScreen ();
    }
  }

  public void CreateEmployeesItems () {
    foreach (Transform child in candidatesPanel) {
      GameObject.Destroy(child.gameObject);
    }

    int panelX = 0;
    foreach (EmployeeManager.Employee employee in employeeSearched) {
      GameObject item = Instantiate(hirePrefab);
      item.GetComponent<EmployeeHireUI> ().SetEmployee(employee);
      item.transform.SetParent(candidatesPanel, false);
      item.GetComponent<RectTransform> ().anchoredPosition = new Vector2(panelX, 0);
      // Cards sit 676 apart, matching the scroll step used in Update.
      panelX += 676;
    }
  }

  void SetName () {
    name.text = employeeSearched [employeeIndex].name;
    level.text = "Lv. " + employeeSearched [employeeIndex].level.ToString();
  }

  public void Hire () {
    employeeMng.Hire (employeeSearched[employeeIndex]);
    mng.activeScreen = Enumerators.overScreen.None;
    storeRef.RefreshTabs ();

    if(mng.onTutorial && mng.notificationMng.messageIdx == 1 && mng.notificationMng.conversationIdx == 8){
      mng.notificationMng.ClickPrimary();
    }

  }

  public void Next () {
    employeeIndex++;
    SetName ();
    prevArrow.SetActive (true);
    // Next hides its arrow on the last candidate, and Prev hides its own on the first.
    if (employeeIndex >= employeeSearched.Count - 1) {
      nextArrow.SetActive (false);
    }
  }

  public void Prev () {
    employeeIndex--;
    SetName ();
    nextArrow.SetActive (true);
    if (employeeIndex <= 0) {
      prevArrow.SetActive (false);
    }
  }

  public void Close () {
    close = true;
  }
}
