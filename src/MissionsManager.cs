/*
 * Builds the per-shop mission lists at startup and evaluates game events against them. Start
 * registers one mission for shop id 0, and GetMissions hands out that shop's list. Callers report
 * an event through IsMissionCompleted with an objective type plus a numeric value or an item name.
 * Each matching objective is checked via VerifyObjective, then each unfinished mission retries
 * completion. A newly completed mission triggers a sound and its complete action through the
 * passed Manager's sound, saving, UI and notification managers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class holds all the missions/achievements for each manager.
/// </summary>
public class MissionsManager : MonoBehaviour {
    public struct CoffeeShopMissions {
        public int coffeeShopId;
        public List<Missions.Mission> missions;
    }

    public List<CoffeeShopMissions> coffeeShopMissions;

    private void Start() {
        coffeeShopMissions = new List<CoffeeShopMissions>();
        Missions.Mission firstMission = new Missions.Mission("FirstCoffeeMain", "Hot Coffee", Missions.missionCompleteAction.UnlockShop, Enumerators.CoffeeShops.CityShop);
        // Objectives are listed in play order, since SetObjectives enables only the first and
        // later steps move forward one at a time. The item names are what string-checked
        // objectives compare against.
        firstMission.objectives = new List<Missions.Objective>() { 
            new Missions.Objective(Enumerators.ObjectiveType.BuyItem, "Buy the Starter Station", 1, "Workstation1"),
            new Missions.Objective(Enumerators.ObjectiveType.HireEmployee, "Hire your first employee", 1),
            new Missions.Objective(Enumerators.ObjectiveType.BuyMachineType, "Buy a Grinder", 0, "Grinder"),
            new Missions.Objective(Enumerators.ObjectiveType.BuyMachineType, "Buy a Brewer", 0, "Brewer"),
            new Missions.Objective(Enumerators.ObjectiveType.BuyMachineType, "Buy an Airpot", 0, "Airpot"),
            new Missions.Objective(Enumerators.ObjectiveType.ResearchDrink, "Research Regular Coffee", 0, "RegularCoffee"),
            new Missions.Objective(Enumerators.ObjectiveType.OrderCoffeeBeans, "Order coffee beans", 1),
            new Missions.Objective(Enumerators.ObjectiveType.Brew, "Brew your first Coffee", 1),
            new Missions.Objective(Enumerators.ObjectiveType.OpenShop, "Open your coffee shop", 1),
            new Missions.Objective(Enumerators.ObjectiveType.Reputation, "Reach reputation level {0}", 100),
            new Missions.Objective(Enumerators.ObjectiveType.BuyMachineType, "Buy an espresso machine", 0, "Espresso"),
            new Missions.Objective(Enumerators.ObjectiveType.ResearchDrink, "Research Espresso", 0, "Espresso"),
            new Missions.Objective(Enumerators.ObjectiveType.ResearchFood, "Research Chocolate Cookies", 0, "ChocolateCookies"),
            new Missions.Objective(Enumerators.ObjectiveType.OrderFood, "Order a food supply", 1),
            new Missions.Objective(Enumerators.ObjectiveType.Reputation, "Reach reputation level of {0}", 2000),
            new Missions.Objective(Enumerators.ObjectiveType.AwardsInvitation, "Get invited to the Du Latte Awards", 1)
        };
        firstMission.SetObjectives();

        coffeeShopMissions.Add(new CoffeeShopMissions() {
            coffeeShopId = 0,
            missions = new List<Missions.Mission>() { firstMission }
            
        });
    }

    /// <summary>
    /// Only missions not yet completed are examined, so a mission already marked completed triggers
    /// no sound or unlock again. Every objective with the key is checked, not only the enabled one:
    /// both Reputation objectives share a key, so a value of 2000 completes the 100 and 2000
    /// targets in one call.
    /// </summary>
    public void IsMissionCompleted(Enumerators.ObjectiveType key, List<Missions.Mission> missions, Manager mng, int value = 0, string item = "") {
        List<Missions.Mission> notCompleted = missions.FindAll((x) => !x.completed);
        for (int i = 0; i < notCompleted.Count; i++) {
            foreach (Missions.Objective objective in notCompleted[i].objectives) {
                if (objective.key == key) {
                    VerifyObjective(objective, value, item);
                }
            }
            bool complete = notCompleted[i].TryComplete();
            if (complete) {
                mng.soundMng.PlaySound(Enumerators.Sound.Achievement);
                switch (notCompleted[i].completeAction) {
                    case Missions.missionCompleteAction.UnlockShop:
                        // Records the unlock in the active profile before the popups read the
                        // location for that shop.
                        mng.savingMng.activeProfile.unlockedShops.Add(notCompleted[i].shopToUnlock);
                        CoffeeShopLocation location = mng.mainUIController.locationLibrary.GetLocation(notCompleted[i].shopToUnlock);

                        mng.notificationMng.popupsMng.AddPopup("Objective Complete", notCompleted[i].name, null, Enumerators.Effects.MissionComplete);
                        mng.notificationMng.popupsMng.AddBigPopup("New Coffee Shop unlocked!", location.name, location.preview);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself, so changes made through it affect the shop's missions; an
    /// unknown id yields null.
    /// </summary>
    public List<Missions.Mission> GetMissions(int coffeeShopId) {
        foreach (CoffeeShopMissions item in coffeeShopMissions) {
            if (item.coffeeShopId == coffeeShopId) {
                return item.missions;
            }
        }
        return null;
    }

    /// <summary>
    /// Numeric types compare the passed value against completeValue, while item types compare the
    /// passed item name. Keys in neither group leave the objective untouched and return false. The
    /// caller ignores the return value and relies on the objective's completed flag.
    /// </summary>
    private bool VerifyObjective(Missions.Objective objective, int value = 0, string item = "") {
        switch (objective.key) {
            case Enumerators.ObjectiveType.Reputation:
            case Enumerators.ObjectiveType.OrderCoffeeBeans:
            case Enumerators.ObjectiveType.OrderFood:
            case Enumerators.ObjectiveType.HireEmployee:
            case Enumerators.ObjectiveType.Brew:
            case Enumerators.ObjectiveType.OpenShop:
            case Enumerators.ObjectiveType.AwardsInvitation:
                return objective.IsCompleted(value);

            case Enumerators.ObjectiveType.ResearchDrink:
            case Enumerators.ObjectiveType.BuyMachineType:
            case Enumerators.ObjectiveType.ResearchFood:
            case Enumerators.ObjectiveType.BuyItem:
                return objective.IsCompleted(item);
        }
        return false;
    }
}
