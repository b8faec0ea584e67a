/*
 * Displays one drink in a menu list: name, hot or cold badge, seasonal badge, reputation modifier
 * badge, machine requirements tooltip and serving status. SetDrink fills it once and stores
 * menuRef, whose presence switches both the status wording and which menu list RemoveFromMenu
 * edits. Update keeps the status in step with drink.active and redraws the modifier badge only
 * when the modifier changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DrinkControllerNewMenuUI : MonoBehaviour {
  public Text temperatureText;
  public Image temperatureColor;
  public Image preview;
  public Text drinkName;
  public GameObject repModifier;
  public Image repModifierColor;
  public Text repModifierText;
  public ProductUITooltip repModifierTooltip;
  public GameObject seasonal;
  Manager.Drink drink;

  public Text status;
  public GameObject serving;
  public GameObject notServing;
  public MachineRequirementsTooltip requirementsTooltip;

  /// <summary>
  /// The modifier last drawn by SetReputation; Update compares against it to detect changes.
  /// </summary>
  float lastModifier = 0f;

  List<CommonObjects.Tuple<string, bool>> requirements;

  Manager mng;
  List<Manager.Drink> menuRef;

  void Start () {
    // SetDrink fetches the manager itself if it runs first, so Start only looks it up while still
    // unset.
    if (!mng) {
      GetManager ();
    }
  }

  void GetManager () {
    mng = GameObject.Find ("Manager").GetComponent<Manager> ();
  }

  void Update () {
    if (drink != null) {
      // With a menuRef the active wording is "Requirements met", without one "Serving".
      if (drink.active) {
        if (menuRef != null) {
          status.text = "Requirements met";
        } else {
          status.text = "Serving";
        }

        serving.SetActive (true);
        notServing.SetActive (false);
      } else {
        status.text = "Not enough machines";
        serving.SetActive (false);
        notServing.SetActive (true);
      }

      if (lastModifier != drink.modifier) {
        if (drink.modifier == 0) {
          repModifier.SetActive (false);
        } else {
          repModifier.SetActive (true);
        }
        SetReputation ();
      }
    }
  }

  public void SetDrink (Manager.Drink d, List<Manager.Drink> menuRef) {
    if (!mng) {
      GetManager ();
    }

    this.menuRef = menuRef;
    drink = d;
    drinkName.text = drink.name;
    temperatureText.text = drink.drinkTemperature;
    // "H" gives red and Hot Drink; any other value gives blue and Cold Drink.
    temperatureColor.color = (drink.drinkTemperature == "H") ? new Color (0.92f, 0.15f, 0.15f) : new Color (0.074f, 0.69f, 0.89f);
    temperatureColor.GetComponent<ProductUITooltip> ().text = (drink.drinkTemperature == "H") ? "Hot Drink" : "Cold Drink";
    preview.sprite = drink.preview;

    // Only drinks that aren't all-year turn the season badge on; its logo comes from mng.seasons
    // at the season's index.
    if (d.seasonality != Enumerators.Seasons.AllYear) {
      seasonal.GetComponent<Image> ().sprite = mng.seasons [CommonHelpers.GetSeasonIndex (d.seasonality)].logo;
      seasonal.GetComponent<ProductUITooltip> ().text = d.seasonality.ToString () + " Drink";
      seasonal.SetActive (true);
    }

    if (drink.modifier == 0) {
      repModifier.SetActive (false);
    }

    requirements = new List<CommonObjects.Tuple<string, bool>> ();
    // Each required machine adds its name paired with whether a station exists and has that
    // machine, e.g. a brewer drink with no station lists Brewer as false.
    if (drink.grinder) {
      requirements.Add (new CommonObjects.Tuple<string, bool> ("Grinder", mng.stationConfig && mng.stationConfig.HasMachine ("Grinder")));
    }
    if (drink.brewer) {
      requirements.Add (new CommonObjects.Tuple<string, bool> ("Brewer", mng.stationConfig && mng.stationConfig.HasMachine ("Brewer")));
    }
    if (drink.espresso) {
      requirements.Add (new CommonObjects.Tuple<string, bool> ("Espresso", mng.stationConfig && mng.stationConfig.HasMachine ("Espresso")));
    }
    if (drink.blender) {
      requirements.Add (new CommonObjects.Tuple<string, bool> ("Blender", mng.stationConfig && mng.stationConfig.HasMachine ("Blender")));
    }
    requirementsTooltip.SetRequirements (requirements);

    SetReputation ();
  }

  void SetReputation () {
    lastModifier = drink.modifier;
    // The trending check wins over the sign; otherwise zero or more reads as in season and
    // negatives as out of season.
    if (mng.trendingMng.trendingDrink.assetId == drink.assetId) {
      repModifierColor.color = new Color (1f, 0.722f, 0.129f);
      repModifierTooltip.text = "<b>Trending Drink</b> " + ((drink.modifier > 0) ? "+" : string.Empty) + drink.modifier + "%";
    } else if (drink.modifier >= 0) {
      repModifierColor.color = new Color (0.412f, 0.741f, 0.851f);
      repModifierTooltip.text = "<b>Drink in season</b> " + ((drink.modifier > 0) ? "+" : string.Empty) + drink.modifier + "%";
    } else {
      repModifierColor.color = new Color (1f, 0.086f, 0.086f);
      repModifierTooltip.text = "<b>Drink out of season</b> " + ((drink.modifier > 0) ? "+" : string.Empty) + drink.modifier + "%";
    }

    // Only positives get a plus sign: 15 gives "+15%", -10 gives "-10%", 0 gives "0%".
    repModifierText.text = ((drink.modifier > 0) ? "+" : string.Empty) + drink.modifier + "%";
  }

  public void RemoveFromMenu () {
    if (!mng.onTutorial) {
      // Without a menuRef the main mng.menuDrinks list is edited and the flag passed is true.
      mng.RemoveFromMenu (drink, menuRef != null ? menuRef : mng.menuDrinks, menuRef == null);
      Destroy (gameObject);
      mng.SetActiveMenu (!(menuRef == null));
      mng.managerMenu.GetComponent<ManagerMenuController> ().GoToScreen (Enumerators.managerScreen.MenuSupply);
    }
  }
}
