/*
 * Groups the game's shared enums and integer constant sets as nested types of one component class.
 */
using UnityEngine;

public class Enumerators : MonoBehaviour {
	public enum Characters { MrDanger, Latteau, BrandyStyson }
	public enum CoffeeShops { StarterShop, CityShop }
	public enum DrinkType { Brewed, Espresso, Frappe, Iced, Other, Tea }
	public enum Effects { LevelUp, MissionComplete, None }
	/// <summary>
	/// MainMenu is an alias of MenuSupply, so both compare equal and have the value 0.
	/// </summary>
	public enum managerScreen { MenuSupply, Trending, StoredItems, StoredMachines, Reports, Marketing, MainMenu = MenuSupply }
	public enum managerMarketingScreen { Basic, Intermediate, Advanced }
	public enum managerMenuScreen { Current, Menus, Edit }
	public enum Notification { None, Normal, Block, Settings }
	public enum ObjectiveType { ResearchDrink, Reputation, BuyMachineType, OrderCoffeeBeans, ResearchFood, OrderFood, BuyItem, HireEmployee, Brew, OpenShop, AwardsInvitation }
	/// <summary>
	/// Shop shares the value 0 with None, so a check for None also matches Shop.
	/// </summary>
	public enum overScreen { None, Recruiting, RecruitingList, Courses, Manager, Edit, Happiness, Name, Food, Supply, SupplyFood, AssignMachines, AssignMachinesOld, Brewing, BrewingOld, Gameover, ManagerOld, Workstation, MachineReplace, AddDrinks, Shop = None }
	/// <summary>
	/// Menu is an alias of Drinks, both with the value 0.
	/// </summary>
	public enum managerMenuSupplyScreen { Drinks, Food, Supply, Menu = Drinks }
	public enum PurchaseType { Item, Drink, Food, Machine, Misc, Interviews, Marketing, Supplies, Training }
	// 0 = Item
	// 1 = Drink
	// 2 = Food
	// 3 = Machine
	// 4 = Misc
	// 5 = Interviews
	// 6 = Marketing
	// 7 = Supplies
	// 8 = Training
	public enum Seasons { None, Spring, Summer, Autumn, Winter, All = None, AllYear = None }
	public enum workstationScreen { Machines, Employees }
	public enum BrewerStates { Idle = 0, Brewing = 1 }
	public enum AirpotStates { Full = 0, BeingUsed = 1 }
	/// <summary>
	/// MachineState and machineStates are separate int sets; both use 0 for Idle, but 1 means
	/// Brewing in one and Busy in the other.
	/// </summary>
	public static class MachineState { public const int Idle = 0, Brewing = 1; }
	public static class machineStates { public const int Idle = 0, Busy = 1, Broken = 2; }
	/// <summary>
	/// These are plain int constants, so fields that use them are ints rather than enum types.
	/// </summary>
	public static class supplyType { public const int Bean = 0, Food = 1; }
	public static class Sound { public const int Achievement = 6; }
	public enum NotificationMessage { Custom, Tutorial, LevelUp, InfoBadge, RepUp, MarketNormal, SaveAndExit, RepDown, RandomEvent, ActionResult, Confirm, Review, Awards }
}
