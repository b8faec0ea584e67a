/*
 * One store tile. A Set method fills it as a drink, food, machine or generic item and records its
 * unlock level. Start and Update keep the available flag in step with the manager's current level.
 * Click clears the tile's New tag and opens the matching detail view on the Store found by name.
 * During the tutorial it does so only at particular conversation steps and only for the expected
 * entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreSlot : MonoBehaviour
{
    /// <summary>
    /// Display fields used only by the machine and item variants; coffee and food keep their data
    /// in drink or food instead.
    /// </summary>
    string name;
    string description;
    float price;
    float maintenanceCost;
    Sprite preview;
    int quality;
    int speed;
    int level;
    int capacity;
    string itemType;
    /// <summary>
    /// Chooses the branch in Click: Coffee, Food, Machine or Item.
    /// </summary>
    string type;
    string machineType;
    string assetId;
    string slots = string.Empty;
    Store mainRef;
    [HideInInspector] public int idx;
    /// <summary>
    /// True while the current level is at least the slot's level.
    /// </summary>
    bool available;
    public GameObject locked; 

    Manager.Drink drink;
    Manager.Food food;

    // Start is called before the first frame update
    void Start()
    {
        // The Store is found by object name. Level must be set by a Set call before Start;
        // otherwise it is compared as 0.
        mainRef = GameObject.Find("Store").GetComponent<Store>();

        if (mainRef.mng.currentLevel >= level)
        {
            available = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Reaching the level hides the lock overlay; dropping below it clears the flag but leaves
        // the overlay unchanged.
        if(mainRef.mng.currentLevel >= level && !available)
        {
            available = true;
            locked.SetActive(false);
        }
        else if (mainRef.mng.currentLevel < level && available)
        {
            available = false;
        }
    }

    public void SetCoffee(int idx, Manager.Drink d)
    {
        type = "Coffee";
        this.idx = idx;
        drink = d;
        assetId = drink.assetId;
        level = drink.level;
    }

    public void SetFood(int idx, Manager.Food f)
    {
        type = "Food";
        this.idx = idx;
        food = f;
        assetId = food.assetId;
        level = food.level;
    }

    public void SetMachine(int idx, string name, string description, float price, string machineType, Sprite preview, int quality, int speed, float maintenanceCost, string assetId, int level, int capacity)
    {
        type = "Machine";
        this.idx = idx;
        this.name = name;
        this.description = description;
        this.price = price;
        this.machineType = machineType;
        this.preview = preview;
        this.quality = quality;
        this.speed = speed;
        this.maintenanceCost = maintenanceCost;
        this.assetId = assetId;
        this.level = level;
        this.capacity = capacity;
    }

    public void SetItem(int idx, string assetId, string name, string description, float price, Sprite preview, int level, string itemType, string slots)
    {
        type = "Item";
        this.idx = idx;    
        this.assetId = assetId;
        this.name = name;
        this.description = description;
        this.price = price;
        this.preview = preview;
        this.level = level;
        this.itemType = itemType;
        this.slots = slots;
    }

    public void Click()
    {
        // In the tutorial, only the entry the current step expects opens its detail; other tiles
        // just lose their New tag, and food never opens.
        if (mainRef.mng.onTutorial)
        {
            transform.FindChild("New").gameObject.SetActive(false);
            mainRef.RemoveNewItemsTag(assetId);

            switch (type)
            {                 
                case "Coffee":
                     if(mainRef.mng.notificationMng.messageIdx == 1 && mainRef.mng.notificationMng.conversationIdx == 12 && drink.name == "Regular Coffee")
                     {
                         mainRef.mng.notificationMng.Hide();                
                         mainRef.itemDetailRef = transform;
                         mainRef.SetDetail(idx, drink, available);
                     }
                    break;
                case "Machine":
                    if (mainRef.mng.notificationMng.messageIdx == 1 && mainRef.mng.notificationMng.conversationIdx == 10)
                    {
                        mainRef.mng.notificationMng.Hide();
                        mainRef.SetDetail(idx, name, description, price, machineType, preview, quality, speed, maintenanceCost, assetId, level, available, capacity);
                    }
                    break;               
                case "Item":
                    if (mainRef.mng.notificationMng.messageIdx == 1 && mainRef.mng.notificationMng.conversationIdx == 4 && assetId == "Workstation1")
                    {                 
                        mainRef.mng.notificationMng.Hide();
                        // Passes true for availability here instead of the level-based flag.
                        mainRef.SetDetail(idx, assetId, name, description, price, preview, level, true,itemType, slots);
                    }
                    break;            
            }
        }
        else
        {
            // Outside the tutorial, details open only when no overlay screen is active or the edit
            // screen is active.
            if (mainRef.mng.activeScreen == Enumerators.overScreen.None || mainRef.mng.activeScreen == Enumerators.overScreen.Edit)
            {
                transform.FindChild("New").gameObject.SetActive(false);
                mainRef.RemoveNewItemsTag(assetId);

                switch (type)
                {
                    case "Coffee":
                        // Drinks and food also record this tile as the detail's reference;
                        // machines and items do not.
                        mainRef.itemDetailRef = transform;
                        mainRef.SetDetail(idx, drink, available);
                        break;
                    case "Food":
                        mainRef.itemDetailRef = transform;
                        mainRef.SetDetail(idx, food, available);
                        break;
                    case "Machine":
                        mainRef.SetDetail(idx, name, description, price, machineType, preview, quality, speed, maintenanceCost, assetId, level, available, capacity);
                        break;
                    case "Item":
                        mainRef.SetDetail(idx, assetId, name, description, price, preview, level, available, itemType, slots);
                        break;
                }
            }
        }
    }
}
