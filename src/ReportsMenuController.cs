/*
 * Shows the Manager's running totals and its monthly income and expense figures in one of two
 * panels: a summary, and a detail breakdown for one month. Update calls CreateItems every frame,
 * so the labels follow the Manager's numbers live. CreateItems reads the private state and
 * activeMonth to decide which panel's labels to fill. Back and ShowDetail switch the state, refill
 * the labels and then swap which panel GameObject is active.
 */
using UnityEngine.UI;
using UnityEngine;

public class ReportsMenuController : MonoBehaviour
{
	//STATES
	private enum ReportState
	{
		Summary,
		Detail,
	}

	//MANAGER
	Manager mng;

	//SUMMARY REPORT
	public Text clients;
	public Text drinks;
	public Text food;
	public Text money;
	public Text profit;
  public Transform currentMonthPanel;
  public Transform lastMonthPanel;

  //SCREEN GAME OBJECTS
  public GameObject summary;
  public GameObject detail;

	/// <summary>
	/// Starts at Summary, the enum's first value, so the summary labels are filled until ShowDetail
	/// is called.
	/// </summary>
	private ReportState state;
  /// <summary>
  /// Zero selects the current month in the detail view; any other value selects the last month.
  /// </summary>
  private int activeMonth;

	//DETAIL REPORT
	public Text detailMonth;
	public Text detailIncome;
	public Text detailMaintenance;
	public Text detailSalary;
	public Text detailPurchases;
  public Text detailSupplies;
  public Text detailMisc;
  public Text detailInterview;
  public Text detailTraining;
  public Text detailMarketing;
  public Text detailExpenses;
	public Text detailProfit;

  void Start()
  {
		GetManager ();
	}

  //GET MANAGER REFERENCE
  void GetManager()
  {
		mng = GameObject.Find("Manager").GetComponent<Manager>();
  }

	//FILL REPORT TEXTS
	public void CreateItems()
	{
		// Looks the Manager up again if CreateItems runs before Start, for example when Back or
		// ShowDetail is called first.
		if (!mng)
			GetManager ();

		switch (state) {
		case ReportState.Summary:
			clients.text = mng.totalClients.ToString();
			drinks.text = mng.totalDrinks.ToString();
			food.text = mng.totalFood.ToString();

			// Zero or more is drawn green and below zero light red; the sign itself is written as
			// text, not through the number.
			if (mng.money >= 0)
				money.color = new Color (91f / 255f, 1f, 0f);
			else
				money.color = new Color (1f, 145f / 255f, 138f / 255f);
			
			// A negative balance gets its minus before the dollar sign, so -120 shows as -$120.
			money.text = mng.money >= 0 ? "$" + mng.money.ToString () : "-$" + Mathf.Abs (mng.money).ToString ();

			if (mng.totalProfit >= 0)
				profit.color = new Color (91f / 255f, 1f, 0f);
			else
				profit.color = new Color (1f, 145f / 255f, 138f / 255f);
			
			profit.text = mng.totalProfit >= 0 ? "$" + mng.totalProfit.ToString () : "-$" + Mathf.Abs (mng.totalProfit).ToString ();

			currentMonthPanel.FindChild ("Income").GetComponent<Text> ().text = "+$" + mng.monthStatus.income.ToString ();
			currentMonthPanel.FindChild ("Expenses").GetComponent<Text> ().text = "-$" + mng.monthStatus.expenses.ToString ();

			// The current month's profit is computed here as income minus expenses, while the
			// last-month panel reads the stored profit field.
			if ((mng.monthStatus.income - mng.monthStatus.expenses) >= 0)
				currentMonthPanel.FindChild ("Profit").GetComponent<Text> ().color = new Color (91f / 255f, 1f, 0f);
			else
				currentMonthPanel.FindChild ("Profit").GetComponent<Text> ().color = new Color (1f, 145f / 255f, 138f / 255f);
			
			currentMonthPanel.FindChild ("Profit").GetComponent<Text> ().text = (mng.monthStatus.income - mng.monthStatus.expenses) >= 0 ? "+$" + (mng.monthStatus.income - mng.monthStatus.expenses) : "-$" + Mathf.Abs((mng.monthStatus.income - mng.monthStatus.expenses));

			// With no last-month record the whole panel is hidden, and its labels keep whatever
			// they showed before.
			if (mng.lastMonthStatus != null) {
				lastMonthPanel.gameObject.SetActive (true);
				lastMonthPanel.FindChild ("Income").GetComponent<Text> ().text = "+$" + mng.lastMonthStatus.income.ToString ();
				lastMonthPanel.FindChild ("Expenses").GetComponent<Text> ().text = "-$" + mng.lastMonthStatus.expenses.ToString ();

				if (mng.lastMonthStatus.profit >= 0)
					lastMonthPanel.FindChild ("Profit").GetComponent<Text> ().color = new Color (91f / 255f, 1f, 0f);
				else
					lastMonthPanel.FindChild ("Profit").GetComponent<Text> ().color = new Color (1f, 145f / 255f, 138f / 255f);
			
				lastMonthPanel.FindChild ("Profit").GetComponent<Text> ().text = mng.lastMonthStatus.profit >= 0 ? "+$" + mng.lastMonthStatus.profit : "-$" + Mathf.Abs (mng.lastMonthStatus.profit);
			} else {
				lastMonthPanel.gameObject.SetActive (false);
			}
			break;
		case ReportState.Detail:
			Manager.MonthStatus status;

			if (activeMonth == 0) {
				detailMonth.text = "Current Month";
				status = mng.monthStatus;
			} else {
				detailMonth.text = "Last Month";
				status = mng.lastMonthStatus;
			}

			detailIncome.text = "+$" + status.income.ToString ();
			detailMaintenance.text = "-$" + status.maintenanceCost.ToString ();
			detailSalary.text = "-$" + status.salaryCost.ToString ();
			detailPurchases.text = "-$" + status.purchasesCost.ToString ();
			detailSupplies.text = "-$" + status.suppliesCost.ToString ();
			detailMisc.text = "-$" + status.miscCost.ToString ();
			detailInterview.text = "-$" + status.interviewCost.ToString ();
			detailTraining.text = "-$" + status.trainingCost.ToString ();
			detailMarketing.text = "-$" + status.marketingCost.ToString ();
			detailExpenses.text = "-$" + status.expenses.ToString ();

			if ((status.income - status.expenses) >= 0)
				detailProfit.color = new Color (91f / 255f, 1f, 0f);
			else
				detailProfit.GetComponent<Text> ().color = new Color (1f, 54f / 255f, 41f / 255f);

			// Example: income 500 and expenses 650 give -150, shown as -$150.
			detailProfit.text = (status.income - status.expenses) >= 0 ? "+$" + (status.income - status.expenses) : "-$" + Mathf.Abs((status.income - status.expenses));
			break;
		}
	}

	//UPDATE REPORT TEXTS
	void Update()
  {
    CreateItems();
  }
		
	//BACK
	public void Back()
  {
    // Back always returns to the current month, and the labels are refilled before the summary
    // panel is made visible, so it appears with fresh values.
    activeMonth = 0;
    detail.SetActive(false);
    state = ReportState.Summary;
    CreateItems();
    summary.SetActive(true);
  }

	//SHOW MONTH INFO
	public void ShowDetail(int item)
	{
		// item is stored as activeMonth, so callers pass 0 for the current month and any other
		// value for the last month.
		activeMonth = item;
		summary.SetActive(false);
		state = ReportState.Detail;
		CreateItems();
		detail.SetActive(true);
	}
}
