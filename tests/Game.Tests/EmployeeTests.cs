using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
using static TestKit;

public class EmployeeTests
{
	readonly ITestOutputHelper o;
	public EmployeeTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Explore()
	{
		Manager mng = EnterGame();
		Cmd("call Manager NotificationScreen ClickSecondary");
		Cmd("call Store/Tabs/TabStations Tab SelectTab");
		Cmd("call Store/Content/Stations/StoreSlot(Clone)#0 StoreSlot Click");
		Cmd("call Store/Detail/Buy BuyItem Buy");
		Cmd("wait 0.5");
		Cmd("point Grid 4.5 0 2.5");
		Cmd("click");
		Cmd("gui OK");
		Cmd("call MainUI MainUIController SetNormal");
		o.WriteLine("tutorial " + mng.onTutorial + " money " + mng.money + " screen " + mng.activeScreen + " station " + (mng.activeStation != null) + " time " + mng.timeRunning + " storehidden " + mng.storeRef.hidden);
		Cmd("call Store/Tabs/TabEmployees Tab SelectTab");
		o.WriteLine(Screen("Store/Content/Employees"));
		o.WriteLine(string.Join(",", Commands.Find("Store/Content/Employees").transform.Cast<Transform>().Select(t => t.name)));
		Cmd("call Store Store showEmployeeSearch");
		o.WriteLine("screen " + mng.activeScreen);
		o.WriteLine(Screen("Hire"));
		Cmd("set Hire/Step1/Budget Slider value 1");
		Cmd("wait 0.1");
		o.WriteLine(Screen("Hire"));
		Cmd("call Hire HireController Interview");
		o.WriteLine("money " + mng.money);
		o.WriteLine(Screen("Hire"));
		Cmd("call Hire HireController Hire");
		Cmd("wait 0.5");
		o.WriteLine("screen " + mng.activeScreen + " hire active " + mng.hireScreen.activeSelf);
		o.WriteLine(Screen("Store/Content/Employees"));
		EmployeeManager em = mng.employeeMng;
		o.WriteLine(em.employeesStats.Count + " " + em.employees[0] + " " + em.employees[0].transform.parent.name + " " + em.employees[0].transform.position + " cashierEmp " + mng.stationCashierScript.cashierEmp);
		o.WriteLine("active " + em.GetActiveEmployees() + " missions " );
	}
}
