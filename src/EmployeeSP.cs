/*
 * A component that stores one employee type value on its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmployeeSP : MonoBehaviour {
    public EmployeeController.employeeType eType;
}
