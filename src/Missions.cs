/*
 * Defines the mission data model: a Mission owns an ordered list of Objective entries, and its
 * completion is derived from them. An objective latches its completed flag once a reported value
 * reaches its target or a reported string equals its item. A Mission counts as complete only after
 * every objective has latched. Separately, one objective at a time can be flagged enabled,
 * starting with the first after SetObjectives and stepping forward through MoveToNextObjective.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object that holds Missions and the actions it completes.
/// Classes:
///     1. Mission
///     2. Objective
/// </summary>

public class Missions: MonoBehaviour {
    public enum missionCompleteAction {
        None = 0,
        UnlockShop = 1
    }

    [HideInInspector]
    public class Mission {
        public string key;
        public string name;
        public bool completed;
        public List<Objective> objectives;

        public missionCompleteAction completeAction;
        public Enumerators.CoffeeShops shopToUnlock;

        public Mission() { }
        public Mission(string key, string name, missionCompleteAction completeAction, Enumerators.CoffeeShops shopToUnlock = Enumerators.CoffeeShops.StarterShop) {
            this.key = key;
            this.name = name;
            this.completeAction = completeAction;
            this.shopToUnlock = shopToUnlock;
            this.completed = false;
        }

        /// <summary>
        /// Completion latches: once true it is never recomputed, so later objective changes cannot
        /// revert it. An empty objectives list counts as complete.
        /// </summary>
        public bool TryComplete() {
            if (!completed) {
                completed = objectives.FindAll((x) => !x.completed).Count == 0;
            }
            return completed;
        }

        public void SetObjectives() {
            for (int i = 0; i < objectives.Count; i++) {
                if (i == 0) {
                    objectives[i].enabled = true;
                } else {
                    objectives[i].enabled = false;
                }
            }
        }

        public Objective GetActiveObjective() {
            return objectives.Find((x) => x.enabled);
        }

        /// <summary>
        /// Steps the enabled flag forward by one; on the last objective the flag is cleared and
        /// nothing after it becomes enabled.
        /// </summary>
        public void MoveToNextObjective() {
            int index = objectives.FindIndex((x) => x.enabled);
            objectives[index].enabled = false;
            if (index < objectives.Count - 1) {
                objectives[index + 1].enabled = true;
            }
        }
    }

    [HideInInspector]
    public class Objective {
        public Enumerators.ObjectiveType key;
        public string description;

        public int completeValue;
        public int currentValue;
        public bool completed;

        public string item;
        public bool enabled;

        public Objective() { }

        public Objective(Enumerators.ObjectiveType key, string description, int completeValue, string item = "") {
            this.key = key;
            this.description = description;
            this.completeValue = completeValue;
            this.item = item;
            this.currentValue = 0;
            this.completed = false;
            this.enabled = false;
        }

        /// <summary>
        /// Overwrites currentValue with the latest total rather than adding to it; e.g. target 100
        /// with value 150 sets completed, and a later value of 50 leaves it true.
        /// </summary>
        public bool IsCompleted(int value) {
            currentValue = value;
            if (currentValue >= completeValue) {
                this.completed = true;
            }
            return completed;
        }

        public bool IsCompleted(string value) {
            if (value == item) {
                this.completed = true;
            }
            return completed;
        }
    }
}
