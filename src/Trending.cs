/*
 * Drives a rotating trending drink and picks what customers order. Start takes the drink and food
 * lists from AssetManager, splits the drinks into hot and cold groups, and sets an idle countdown.
 * While game time runs, Update counts that wait down, then makes a random drink trend for 180 to
 * 299 seconds. It shows a notification and refreshes drink reputation both when a trend starts and
 * when it ends. GetDrink and GetFood return order picks, with GetDrink favouring the trending
 * drink when there is one and the seasonal groups otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trending : MonoBehaviour
{
    public CommonObjects.AssetTuple trendingDrink = new CommonObjects.AssetTuple();
    public Texture trendingPreview;
    [HideInInspector]
    public float nextTrending;
    [HideInInspector]
    public float trendingDuration;

    private List<Manager.Drink> drinks;
    private List<Manager.Food> food;

    private List<CommonObjects.AssetTuple> hotDrinks;
    private List<CommonObjects.AssetTuple> coldDrinks;
    private List<CommonObjects.AssetTuple> regularFood;

    private string[] messages;

    private Manager mng;

    void Start()
    {
        mng = GetComponent<Manager>();

        // These are the shared lists that AssetManager holds, so AssetManager.LoadCatalogue must
        // run before Start.
        drinks = AssetManager.GetCoffeeCatalogue();
        food = AssetManager.GetFoodCatalogue();

        this.messages = new string[] 
        {
            "A new internet meme has boosted the popularity of",
            "A crazy story came out today about a kid that got superpowers from drinking a secret formula, people will look for something similar, apparently it tastes like a",
            "A famous Coffee Shop ad that featured a new drink went viral during the Super Food Bowl, customers that saw it will be looking to buy a"
        };

        SetDrinkGroups();
        SetFood();
        SetTrending();
    }

    void SetDrinkGroups()
    {
        hotDrinks = new List<CommonObjects.AssetTuple>();
        coldDrinks = new List<CommonObjects.AssetTuple>();

        // Only the temperature code H counts as hot. Every other value, including an empty one,
        // goes to coldDrinks.
        for (var i = 0; i < drinks.Count; i++)
        {      
            if (drinks[i].drinkTemperature == "H")
            {
                hotDrinks.Add(new CommonObjects.AssetTuple(drinks[i].assetId, drinks[i].name));
            }
            else
            {
                coldDrinks.Add(new CommonObjects.AssetTuple(drinks[i].assetId, drinks[i].name));
            }
        }
    }

    void SetFood()
    {
        regularFood = new List<CommonObjects.AssetTuple>();

        for (var i = 0; i < food.Count; i++)
        {
            regularFood.Add(new CommonObjects.AssetTuple(food[i].assetId, food[i].name));
        }
    }

    void SetTrending()
    {
        // Integer Random.Range excludes the maximum, so the idle wait is 300 to 499 seconds. An
        // assetId equal to string.Empty is how Update and GetDrink tell that no drink is trending.
        nextTrending = Random.Range(300, 500);
        trendingDrink = new CommonObjects.AssetTuple(string.Empty, string.Empty);
        trendingPreview = null;
        trendingDuration = 0;
    }

    void Update() 
    {
        // Both countdowns pause while mng.timeRunning is false.
        if (mng.timeRunning)
        {
            if (trendingDrink.assetId == string.Empty)
            {
                nextTrending -= Time.deltaTime;
                if (nextTrending <= 0)
                {
                    // The trend is drawn from the full drink catalogue, not from the seasonal
                    // groups.
                    var index = Random.Range(0, drinks.Count);

                    trendingDrink.name = drinks[index].name;
                    trendingDrink.assetId = drinks[index].assetId;
                    trendingPreview = drinks[index].preview.texture;

                    trendingDuration = Random.Range(180, 300);

                    mng.notificationMng.ShowMessage(3, messages[Random.Range(0, messages.Length)] + " <b>" + trendingDrink.name + "</b>", true);
                    mng.drinkReputationMng.UpdateDrinksReputation();
                }
            }
            else
            {
                trendingDuration -= Time.deltaTime;
                if (trendingDuration <= 0)
                {
                    // The name is saved first because SetTrending clears trendingDrink before the
                    // notification is built.
                    var endedName = trendingDrink.name;
                    SetTrending();
                    mng.notificationMng.ShowMessage(5, endedName, true);
                    mng.drinkReputationMng.UpdateDrinksReputation();
                }
            }
        }
    }

    CommonObjects.AssetTuple GetNormalOrSeason()
    {
        // Half the time this picks from the season's group: hot drinks in Autumn or Winter, cold
        // drinks otherwise, falling back to the whole catalogue when that group is empty. The
        // other half picks any drink.
        var rand = Random.Range(0, 100);
        if (rand < 50)
        {
            if (mng.currentSeason == Enumerators.Seasons.Autumn || mng.currentSeason == Enumerators.Seasons.Winter)
            {
                if (hotDrinks.Count > 0)
                {
                    var randDrink = Random.Range(0, hotDrinks.Count);

                    return hotDrinks[randDrink];
                }
                else
                {
                    var index = Random.Range(0, drinks.Count);
                    
                    return (new CommonObjects.AssetTuple(drinks[index].assetId, drinks[index].name));
                }
            }
            else
            {
                if (coldDrinks.Count > 0)
                {
                    var randDrink = Random.Range(0, coldDrinks.Count);
                    return coldDrinks[randDrink];
                }
                else
                {
                    var index = Random.Range(0, drinks.Count);
                    
                    return (new CommonObjects.AssetTuple(drinks[index].assetId, drinks[index].name));
                }
            }
        }
        else
        {
            var index = Random.Range(0, drinks.Count);

            return (new CommonObjects.AssetTuple(drinks[index].assetId, drinks[index].name));
        }
    }

    /// <summary>
    /// With a trend, 50% of picks return the trend, and 40% of the remaining half return Regular
    /// Coffee. That gives 50% trend, 20% Regular Coffee and 30% GetNormalOrSeason overall. Without
    /// a trend, the split is 40% Regular Coffee and 60% GetNormalOrSeason.
    /// </summary>
    public CommonObjects.AssetTuple GetDrink()
    {
        int rand = 0;
        if (trendingDrink.assetId != string.Empty)
        {
            rand = Random.Range(0, 100);
            if (rand < 50)
            {
                return trendingDrink;
            }
            else
            {
                rand = Random.Range(0, 100);
                if (rand < 40)
                {
                    return (new CommonObjects.AssetTuple("RegularCoffee", "Regular Coffee"));
                }
                else
                {
                    return GetNormalOrSeason();
                }
            }            
        }
        else
        {
            rand = Random.Range(0, 100);
            if (rand < 40)
            {
                return (new CommonObjects.AssetTuple("RegularCoffee", "Regular Coffee"));
            }
            else
            {
                return GetNormalOrSeason();
            }
        }
    }

    /// <summary>
    /// Uniform pick over every food. The food catalogue must be non-empty, since Random.Range(0, 0)
    /// returns 0 and indexing an empty list throws.
    /// </summary>
    public CommonObjects.AssetTuple GetFood()
    {
        return regularFood[Random.Range(0,regularFood.Count)];
    }
}
