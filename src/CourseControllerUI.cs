/*
 * Starts a course for employeeRef when it has no course or one with an empty name, and only once
 * RemoveMoney accepts the cost.
 */
using UnityEngine;

public class CourseControllerUI : MonoBehaviour {
  [HideInInspector]
  public EmployeeController employeeRef;
  public EmployeeManager.Course course;
  Manager mng;

  void Start () {
    mng = GameObject.Find ("Manager").GetComponent<Manager> ();
  }

  public void Train () {
    if (employeeRef.currentCourse == null || employeeRef.currentCourse.name == string.Empty) {
      if (mng.RemoveMoney (course.cost, true, Enumerators.PurchaseType.Training)) {
        employeeRef.SetCourse (course);
      }
    }
  }
}
