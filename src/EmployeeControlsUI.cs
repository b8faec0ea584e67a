/*
 * Per-employee action buttons. Each handler finds the index whose employeesStats entry is this
 * row's employee and uses that same index in the employees list, so the two lists must stay
 * parallel. Train opens courses and Assign assigns at once, while Unassign and Fire ask for
 * confirmation through the notification manager before acting; the store tabs are refreshed after
 * each change. Activate and Deactivate forward to the shared controls manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EmployeeControlsUI : MonoBehaviour {
    private Manager mng;
    private EmployeeManager employeeMng;
    /// <summary>
    /// Stats entry of the employee this row controls, matched by reference against employeesStats.
    /// </summary>
    public EmployeeManager.Employee controller;
    public EmployeeControlsManager controlsMng;

    void Awake() {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
        employeeMng = mng.gameObject.GetComponent<EmployeeManager>();
    }

    public void Activate() {
        controlsMng.Activate(gameObject);
    }

    public void Deactivate() {
        controlsMng.Deactivate();
    }

    public void Train() {
        // The loop does not stop at the first match, so every matching entry is handled.
        for (int i = 0; i < employeeMng.employeesStats.Count; i++) {
            if (controller == employeeMng.employeesStats[i]) {
                employeeMng.showCourses(employeeMng.employees[i]);
            }
        }
    }

    public void Assign() {
        for (int i = 0; i < employeeMng.employeesStats.Count; i++) {
            if (controller == employeeMng.employeesStats[i]) {
                employeeMng.Assign(i);
                mng.storeRef.RefreshTabs();
            }
        }
    }

    public void Unassign() {
        for (int i = 0; i < employeeMng.employeesStats.Count; i++) {
            if (controller == employeeMng.employeesStats[i]) {
                // Held in locals because the confirm callback runs later, and capturing i would
                // read the shared loop variable after the loop has ended. The employees slot can
                // be empty, in which case there is no scene object to destroy.
                GameObject employeeRef = null;
                if (employeeMng.employees[i]) {
                    employeeRef = employeeMng.employees[i].gameObject;
                }
                EmployeeManager.Employee employee = employeeMng.employeesStats[i];
                mng.notificationMng.ShowMessage(10, $"Do you want to <b>Unassign</b> {employee.name}?", () => {
                    employeeMng.Unassign(employee);
                    if (employeeRef) {
                        Destroy(employeeRef);
                    }
                    mng.storeRef.RefreshTabs();
                }, () => { }, true);
            }
        }
    }

    public void Fire() {
        // The try covers only the lookup and dialog setup; the confirm callback runs later,
        // outside it. An exception caught here is reported and the application quits.
        try {
            for (int i = 0; i < employeeMng.employeesStats.Count; i++) {
                if (controller == employeeMng.employeesStats[i]) {
                    GameObject employeeRef = null;
                    if (employeeMng.employees[i]) {
                        employeeRef = employeeMng.employees[i].gameObject;
                    }
                    EmployeeManager.Employee employee = employeeMng.employeesStats[i];
                    mng.notificationMng.ShowMessage(10, $"Do you want to <b>Fire</b> {employee.name}?", () => {
                        employeeMng.Fire(employee);
                        if (employeeRef) {
                            Destroy(employeeRef);
                        }
                        mng.storeRef.RefreshTabs();
                    }, () => { }, true);
                }
            }
        } catch (Exception ex) {
            ExceptionHandling.ReportCrash($"Exception: {ex.Message}", ex.StackTrace);
            Application.Quit();
        }
    }
}
