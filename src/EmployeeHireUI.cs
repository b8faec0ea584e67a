/*
 * Shows a hiring candidate's three skills as numbers and as bar heights scaled against the largest
 * skill, plus a formatted salary.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmployeeHireUI : MonoBehaviour {
    public EmployeeManager.Employee employee;

    public RectTransform chart1, chart2, chart3;

    public Text barista, service, speed, salary;


    public void SetEmployee(EmployeeManager.Employee emp) {
        employee = emp;

        // Heights are relative: the top skill is 180 tall and the rest in proportion, so barista
        // 6, service 3, speed 2 give 180, 90 and 60.
        int max = Mathf.Max(new int[] { employee.barista, employee.service, employee.speed });

        float charSize1 = ((float)employee.barista / max) * 180f;
        float charSize2 = ((float)employee.service / max) * 180f;
        float charSize3 = ((float)employee.speed / max) * 180f;

        chart1.sizeDelta = new Vector2(30, charSize1);
        chart2.sizeDelta = new Vector2(30, charSize2);
        chart3.sizeDelta = new Vector2(30, charSize3);

        barista.text = employee.barista.ToString();
        service.text = employee.service.ToString();
        speed.text = employee.speed.ToString();
        // Salaries under 1 are shown times 1000 with no suffix, others with a K: 0.5 shows "$500",
        // 2 shows "$2K".
        salary.text = employee.salary < 1 ? "$" + (employee.salary * 1000).ToString() : "$" + employee.salary.ToString() + "K";
    }
}
