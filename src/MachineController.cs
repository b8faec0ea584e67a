using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A machine slot of a station: the installed machine, its beans, brewing and the coffee an airpot holds.
/// </summary>
public class MachineController : MonoBehaviour {
	public string type;
	public Manager.Machine activeMachine;
	public Manager.CoffeeBatch activeBean;
	public Manager.Bean airpotBean;
	public bool active;
	public int state;
	public float remainingBrew;
	public int remainingCoffee;
	public float freshness;
	public int coffeeQuality;
	public List<int> airpotReferences = new List<int>();
	public List<int> toBrewCount = new List<int>();
	public List<MachineController> tempAirpots = new List<MachineController>();
	public bool selection;
	public bool action;

	private Manager mng;

	void Start()
	{
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}

	/// <summary>
	/// The brew countdown and the freshness of stored coffee only move while time runs; a brew that
	/// is already due (the tutorial brews in 0 s) completes even while time is stopped.
	/// </summary>
	void Update()
	{
		if (state == 1 && activeMachine != null && activeMachine.machineType == "Brewer")
		{
			if (mng.timeRunning)
			{
				remainingBrew -= Time.deltaTime;
			}
			if (remainingBrew <= 0)
			{
				FinishBrew();
			}
		}

		if (remainingCoffee > 0 && mng.timeRunning)
		{
			freshness = Mathf.Clamp(freshness - mng.freshnessRate * Time.deltaTime, 0, 100);
		}
	}

	/// <summary>
	/// The beans are used up at once. Each airpot takes the bean, the batch freshness and the bean
	/// quality now, and receives its cups when the brew time has run.
	/// </summary>
	public void StartBrew(int cups, float brewTime, List<MachineController> airpots, List<int> airpotIndexes, List<int> quantities)
	{
		state = 1;
		remainingBrew = brewTime;
		airpotReferences = airpotIndexes;
		toBrewCount = quantities;
		tempAirpots = airpots;

		for (int i = 0; i < airpots.Count; i++)
		{
			airpots[i].active = true;
			airpots[i].state = 1;
			airpots[i].selection = false;
			airpots[i].airpotBean = activeBean.bean;
			airpots[i].freshness = activeBean.freshness;
			airpots[i].coffeeQuality = activeBean.bean.quality;
		}

		activeBean.RemoveCups(cups);
	}

	void FinishBrew()
	{
		for (int i = 0; i < tempAirpots.Count; i++)
		{
			if (tempAirpots[i])
			{
				tempAirpots[i].remainingCoffee += toBrewCount[i];
				tempAirpots[i].state = 0;
			}
		}

		state = 0;
		remainingBrew = 0;
		airpotReferences = new List<int>();
		toBrewCount = new List<int>();
		tempAirpots = new List<MachineController>();
	}

	public void ConsumeCoffee(int cups, out float freshness, out int quality)
	{
		remainingCoffee -= cups;
		freshness = this.freshness;
		quality = coffeeQuality;

		if (remainingCoffee <= 0)
		{
			remainingCoffee = 0;
			active = false;
			airpotBean = null;
		}
	}

	public void DropCoffee()
	{
		remainingCoffee = 0;
		active = false;
		action = false;
		airpotBean = null;
		state = 0;
	}

	/// <summary>
	/// The slot keeps its place in the station's controller lists; only its contents are cleared.
	/// </summary>
	public void Reset()
	{
		activeMachine = null;
		activeBean = null;
		airpotBean = null;
		active = false;
		state = 0;
		remainingBrew = 0;
		remainingCoffee = 0;
		freshness = 0;
		coffeeQuality = 0;
		airpotReferences = new List<int>();
		toBrewCount = new List<int>();
		tempAirpots = new List<MachineController>();
		selection = false;
		action = false;
	}

	/// <summary>
	/// Called every frame the pointer is over the machine. A click on a brewer opens the brewing screen.
	/// </summary>
	public void MouseOver()
	{
		mng.mouseOverMachine = true;

		foreach (HoverShader hover in GetComponentsInChildren<HoverShader>())
		{
			hover.SetEditShader();
		}

		if (Input.GetMouseButtonDown(0) && activeMachine != null && activeMachine.machineType == "Brewer")
		{
			mng.SetBrewer(this);
		}
	}

	public void MouseExit()
	{
		mng.mouseOverMachine = false;

		foreach (HoverShader hover in GetComponentsInChildren<HoverShader>())
		{
			hover.SetNormalShader();
		}
	}
}
