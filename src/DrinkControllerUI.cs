/*
 * Fills one drink row in the add-drinks list. SetDrink copies the drink's name, description,
 * machine requirements, preview, season badge and temperature tag into the UI, then SetReputation
 * paints the reputation modifier. Update checks the drink each frame and repaints the modifier
 * when it differs from the last value painted, so the row follows modifier changes without being
 * rebuilt. Add puts the drink on a menu through the Manager and, on success, tells the
 * AddDrinksController to drop this row. The Manager is found by name in the scene, and SetDrink
 * fetches it too in case it runs before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrinkControllerUI : MonoBehaviour {
    private Manager mng;
    public GameObject addButton, removeButton, status;
    /// <summary>
    /// The drink shown by this row; it stays null until SetDrink runs, which keeps Update idle.
    /// </summary>
    private Manager.Drink drink;
    AddDrinksController controller;
    public Text drinkName, description, requirements;
    public Image preview, seasonal;
    public Transform requirementPanel;
    public GameObject machineRequirement;
    public Image repModifierColor;
    public Text repModifierText;
    public Text temperatureText;
    public Image temperatureColor;
    public ProductUITooltip repModifierTooltip;
    public Sprite grinderSprite, brewerSprite, espressoSprite, blenderSprite;
    /// <summary>
    /// Modifier value last painted by SetReputation; Update compares the drink's current modifier
    /// against it to detect a change.
    /// </summary>
    private float lastModifier = 0f;
    /// <summary>
    /// Target menu passed to SetDrink; when null, Add uses the Manager's own menuDrinks list
    /// instead.
    /// </summary>
    private Manager.DrinkMenu menuRef;

    public void Start() {
        GetManager();
    }

    private void GetManager() {
        // The lookup runs only once; later calls keep the cached Manager.
        if (!mng) {
            mng = GameObject.Find("Manager").GetComponent<Manager>();
        }
    }

    void Update() {
        if (drink != null) {
            if (lastModifier != drink.modifier) {
                SetReputation();
            }
        }
    }

    /// <summary>
    /// GetManager runs here as well because SetDrink can be called on a freshly spawned row before
    /// its Start has run.
    /// </summary>
    public void SetDrink(Manager.Drink d, int idx, Manager.DrinkMenu menuRef, AddDrinksController controller) {
        GetManager();
        drink = d;
        this.controller = controller;
        this.menuRef = menuRef;
        drinkName.text = drink.name;
        description.text = drink.description;

        // Clears the icons of a previously shown drink so a reused row does not stack
        // requirements.
        foreach (Transform t in requirementPanel) {
            Destroy(t.gameObject);
        }

        // Icons are laid left to right, 64 units apart, starting at 10, and only for required
        // machines, so missing ones leave no gap: a drink needing a grinder and espresso puts them
        // at 10 and 74.
        float off = 10f;
        if (drink.grinder) {
            AddRequirement(grinderSprite, "Grinder", off);
            off += 64;
        }
        if (drink.brewer) {
            AddRequirement(brewerSprite, "Brewer", off);
            off += 64;
        }
        if (drink.espresso) {
            AddRequirement(espressoSprite, "Espresso", off);
            off += 64;
        }
        if (drink.blender) {
            AddRequirement(blenderSprite, "Blender", off);
            off += 64;
        }
        preview.sprite = AssetManager.CreateDrinkPreview(drink.assetId);

        // The seasonal badge is switched off for a drink with no season, so a reused row does not
        // keep it from an earlier seasonal drink.
        if (drink.seasonality != Enumerators.Seasons.None) {
            seasonal.sprite = mng.seasons[CommonHelpers.GetSeasonIndex(drink.seasonality)].logo;
            seasonal.gameObject.SetActive(true);
        } else {
            seasonal.gameObject.SetActive(false);
        }

        temperatureText.text = drink.drinkTemperature;
        // Only "H" gets the red tint and the "Hot Drink" tooltip; any other value, including an
        // empty one, is shown as cold.
        temperatureColor.color = (drink.drinkTemperature == "H") ? new Color(0.92f, 0.15f, 0.15f) : new Color(0.074f, 0.69f, 0.89f);
        temperatureColor.GetComponent<ProductUITooltip>().text = (drink.drinkTemperature == "H") ? "Hot Drink" : "Cold Drink";

        // Paints the modifier now so the row is correct before Update's first comparison.
        SetReputation();
    }

    private void SetReputation() {
        lastModifier = drink.modifier;

        // Set Reputation modifier
        if (mng.trendingMng.trendingDrink.assetId == drink.assetId) {
            repModifierColor.color = new Color(1f, 0.722f, 0.129f);
            repModifierTooltip.text = $"<b>Trending Drink</b> {(drink.modifier > 0 ? "+" : string.Empty)}{drink.modifier}%";
        } else if (drink.modifier > 0) {
            repModifierColor.color = new Color(0.412f, 0.741f, 0.851f);
            repModifierTooltip.text = $"<b>Drink in season</b> {(drink.modifier > 0 ? "+" : string.Empty)}{drink.modifier}%";
        } else if (drink.modifier == 0) {
            repModifierColor.color = new Color(0.412f, 0.741f, 0.851f);
            repModifierTooltip.text = $"<b>No modifier</b> {(drink.modifier > 0 ? "+" : string.Empty)}{drink.modifier}%";
        } else {
            repModifierColor.color = new Color(1f, 0.086f, 0.086f);
            repModifierTooltip.text = $"<b>Drink out of season</b> {(drink.modifier > 0 ? "+" : string.Empty)}{drink.modifier}%";
        }

        // The "+" is added only above zero because a negative number brings its own minus: 15
        // shows "+15%", 0 shows "0%", -10 shows "-10%".
        repModifierText.text = $"{(drink.modifier > 0 ? "+" : string.Empty)}{drink.modifier}%";
    }

    private void AddRequirement(Sprite machine, string machineType, float offset) {
        GameObject r = Instantiate(machineRequirement);
        r.GetComponent<Image>().sprite = machine;
        r.transform.FindChild("Text").GetComponent<Text>().text = machineType;

        // The icon is tinted green only when a station config exists and already has that machine
        // type; otherwise it keeps the prefab colour.
        if (mng.stationConfig) {
            if (mng.stationConfig.HasMachine(machineType)) {
                r.GetComponent<Image>().color = new Color(0.51f, 0.82f, 0.286f);
            }
        }

        // Parenting with worldPositionStays false keeps the prefab's layout values relative to the
        // panel; the inset then places each icon 50 wide at its offset.
        r.transform.SetParent(requirementPanel, false);
        r.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, offset, 50);
    }

    // Add button logic
    public void Add() {
        // With no menuRef the drink goes to the Manager's menuDrinks and the third argument is
        // true; the row is removed and the active menu switched only when AddToMenu reports
        // success.
        if (mng.AddToMenu(drink, menuRef != null ? menuRef.drinks : mng.menuDrinks, menuRef == null)) {
            controller.RemoveSlotReference(gameObject);
            mng.SetActiveMenu(menuRef != null);
        }
    }
}
