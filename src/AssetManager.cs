/*
 * Loads the game's plain-text catalogues from Unity Resources into static fields and hands them
 * out through static getters, so every caller shares one copy. Each text asset is split into
 * nonblank lines. Bean, coffee and food lines are further split on '/' and parsed into
 * Manager.Bean, Manager.Drink and Manager.Food objects with preview sprites, while the other
 * catalogues stay as raw strings. LoadCatalogue, LoadBranding, LoadMarketing and LoadThoughts must
 * each run before the getters, cup creation or name generation that read their fields, because
 * unloaded fields stay null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AssetManager : MonoBehaviour
{
    /// <summary>
    /// Parsed beans in file order. Only LoadCatalogue replaces it, and GetBeanCatalogue hands out
    /// copies of the list rather than the list itself.
    /// </summary>
    static List<Manager.Bean> beanCatalogue;
    /// <summary>
    /// Kept as raw lines, one entry per nonblank line of the text asset. Nothing in this class
    /// parses them further.
    /// </summary>
    static string[] foodCrateCatalogue;
    /// <summary>
    /// Coffee lines with the file's first line already dropped. LoadCoffeeCatalogue parses them
    /// into coffeeCatalogue.
    /// </summary>
    static string[] coffeeCatalogueStrings;
    static List<Manager.Drink> coffeeCatalogue;
    static string[] foodCatalogueStrings;
    static List<Manager.Food> foodCatalogue;
    static string[] stationCatalogue;
    static string[] machineCatalogue;
    static string[] itemCatalogue;
    static string[] nameCatalogue;
    static string[] lastNameCatalogue;
    /// <summary>
    /// The thought arrays below are filled only by LoadThoughts and read together through
    /// GetThoughts. Each Review array is loaded from its own thoughts_review_ asset and matches one
    /// of the non-review sets.
    /// </summary>
    static string[] randomThoughts;
    static string[] favoritePosThoughts;
    static string[] favoriteNegThoughts;
    static string[] favoriteFoodPosThoughts;
    static string[] favoriteFoodNegThoughts;
    static string[] speedPosThoughts;
    static string[] speedNegThoughts;
    static string[] qualityPosThoughts;
    static string[] qualityNegThoughts;    
    static string[] servicePosThoughts;
    static string[] serviceNegThoughts;
    static string[] oldThoughts;
    static string[] freshThoughts;
    static string[] noCoffeeThoughts;
    static string[] noRegularCoffeeThoughts;
    static string[] speedPosThoughtsReview;
    static string[] speedNegThoughtsReview;
    static string[] qualityPosThoughtsReview;
    static string[] qualityNegThoughtsReview;    
    static string[] servicePosThoughtsReview;
    static string[] serviceNegThoughtsReview;
    static string[] oldThoughtsReview;
    static string[] freshThoughtsReview;
    static string[] noCoffeeThoughtsReview;
    static string[] noRegularCoffeeThoughtsReview;
    /// <summary>
    /// CreateCup needs the line at its index to have a second '/'-separated field, which it uses as
    /// a cup texture name.
    /// </summary>
    static string[] brandingCatalogue;
    static string[] marketingCatalogue;

    /// <summary>
    /// Reads training_courses fresh on each call and returns its nonblank lines without caching
    /// them. If the asset is missing, Resources.Load gives null and the .text read throws.
    /// </summary>
    public static string[] LoadCourses()
    {
        TextAsset txt = null;
        txt = (TextAsset)Resources.Load("training_courses", typeof(TextAsset));
        // Splitting on both separators handles files saved with either Unix or Windows line
        // endings. RemoveEmptyEntries drops blank lines, including a trailing one; every loader
        // below uses the same split.
        string[] lines = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        return lines;
    }
    
    /// <summary>
    /// Loads every catalogue except branding, marketing and thoughts. The coffee and food strings
    /// are stored before their parse helpers run, because those helpers read the fields rather than
    /// taking arguments.
    /// </summary>
    public static void LoadCatalogue()
    {
        TextAsset txt = null;
        txt = (TextAsset)Resources.Load("bean_catalogue", typeof(TextAsset));
        string[] lines = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        beanCatalogue = new List<Manager.Bean>();

        foreach (string line in lines)
        {
            // Bean lines need at least seven '/'-separated fields. Field 3 must parse as a float
            // and fields 5 and 6 as ints; otherwise Parse throws, the load stops part way, and the
            // later catalogues stay unloaded. Field 1 doubles as the preview sprite name under
            // Previews/: for example, the line a/b/c/1.5/d/2/3 gives preview Previews/b.
            var items = line.Split('/');
            beanCatalogue.Add(new Manager.Bean(items[0],
                                               items[1],
                                               items[2],
                                               float.Parse(items[3]),
                                               items[4],
                                               CreatePreview(items[1]),
                                               int.Parse(items[5]),
                                               int.Parse(items[6])));
        }

        txt = (TextAsset)Resources.Load("foodCrate_catalogue", typeof(TextAsset));
        foodCrateCatalogue = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("coffee_catalogue", typeof(TextAsset));
        // Skip(1) drops the first nonblank line, so the coffee file's first line is never parsed
        // as a drink. The bean and food files have no such skip.
        coffeeCatalogueStrings = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
        // This call must follow the assignment above, since LoadCoffeeCatalogue reads
        // coffeeCatalogueStrings.
        LoadCoffeeCatalogue();

        txt = (TextAsset)Resources.Load("food_catalogue", typeof(TextAsset));
        foodCatalogueStrings = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        LoadFoodCatalogue();

        txt = (TextAsset)Resources.Load("station_catalogue", typeof(TextAsset));
        stationCatalogue = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("machine_catalogue", typeof(TextAsset));
        machineCatalogue = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("item_catalogue", typeof(TextAsset));
        itemCatalogue = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("names", typeof(TextAsset));
        nameCatalogue = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("last_names", typeof(TextAsset));
        lastNameCatalogue = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Rebuilds coffeeCatalogue from coffeeCatalogueStrings, which must already be set.
    /// </summary>
    static void LoadCoffeeCatalogue()
    {
        coffeeCatalogue = new List<Manager.Drink>();

        foreach (string line in coffeeCatalogueStrings)
        {
            // Drink lines need twelve '/'-separated fields. Field 3 is passed before field 2, and
            // field 2 must be a float. Fields 4 to 7 must read true or false in any case, field 9
            // must be an int, and fields 10 and 11 must be member names of DrinkType and Seasons.
            // Field 1 names the sprite under Previews/Drinks/.
            var items = line.Split('/');
            coffeeCatalogue.Add(new Manager.Drink(items[0],
                                               items[1],
                                               items[3],
                                               float.Parse(items[2]),
                                               CreateDrinkPreview(items[1]),
                                               bool.Parse(items[4]),
                                               bool.Parse(items[5]),
                                               bool.Parse(items[6]),
                                               bool.Parse(items[7]),
                                               items[8],
                                               int.Parse(items[9]),
                                               (Enumerators.DrinkType)System.Enum.Parse(typeof(Enumerators.DrinkType), items[10]),
                                               (Enumerators.Seasons)System.Enum.Parse(typeof(Enumerators.Seasons), items[11])));
        }

        // OrderBy is stable, so drinks with the same level keep their file order.
        // GetCoffeeCatalogue returns the list in this order.
        coffeeCatalogue = coffeeCatalogue.OrderBy(x => x.level).ToList();
    }

    static void LoadFoodCatalogue()
    {
        foodCatalogue = new List<Manager.Food>();

        foreach(string line in foodCatalogueStrings)
        {
            // Food lines need five '/'-separated fields. Field 2 is a float passed after field 3,
            // field 4 is an int, and field 1 is the sprite name under Previews/, the same folder
            // that bean previews use.
            var items = line.Split('/');
            foodCatalogue.Add(new Manager.Food
            (
                items[0],
                items[1],
                items[3],
                float.Parse(items[2]),
                CreatePreview(items[1]),
                int.Parse(items[4])
            ));
        }
    }

    /// <summary>
    /// Must run before CreateCup, which indexes brandingCatalogue.
    /// </summary>
    public static void LoadBranding()
    {
        TextAsset txt = null;
        txt = (TextAsset)Resources.Load("branding", typeof(TextAsset));
        brandingCatalogue = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Fills the array that GetMarketingCatalogue returns. Calling it again replaces that array
    /// with a fresh read.
    /// </summary>
    public static void LoadMarketing()
    {
        TextAsset txt = null;
        txt = (TextAsset)Resources.Load("marketing", typeof(TextAsset));
        marketingCatalogue = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Loads each thought set from its own text asset. Every asset must exist: a missing one makes
    /// txt null, the .text read throws, and the later sets stay unloaded.
    /// </summary>
    public static void LoadThoughts()
    {
        TextAsset txt = null;
        txt = (TextAsset)Resources.Load("thoughts_random", typeof(TextAsset));
        randomThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_favpos", typeof(TextAsset));
        favoritePosThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_favneg", typeof(TextAsset));
        favoriteNegThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_favpos_food", typeof(TextAsset));
        favoriteFoodPosThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_favneg_food", typeof(TextAsset));
        favoriteFoodNegThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_speedpos", typeof(TextAsset));
        speedPosThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_speedneg", typeof(TextAsset));
        speedNegThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_qualitypos", typeof(TextAsset));
        qualityPosThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_qualityneg", typeof(TextAsset));
        qualityNegThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_servicepos", typeof(TextAsset));
        servicePosThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_serviceneg", typeof(TextAsset));
        serviceNegThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_old", typeof(TextAsset));
        oldThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_fresh", typeof(TextAsset));
        freshThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_noCoffee", typeof(TextAsset));
        noCoffeeThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_noRegularCoffee", typeof(TextAsset));
        noRegularCoffeeThoughts = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_review_speedpos", typeof(TextAsset));
        speedPosThoughtsReview = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_review_speedneg", typeof(TextAsset));
        speedNegThoughtsReview = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_review_qualitypos", typeof(TextAsset));
        qualityPosThoughtsReview = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_review_qualityneg", typeof(TextAsset));
        qualityNegThoughtsReview = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_review_servicepos", typeof(TextAsset));
        servicePosThoughtsReview = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_review_serviceneg", typeof(TextAsset));
        serviceNegThoughtsReview = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_review_old", typeof(TextAsset));
        oldThoughtsReview = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_review_fresh", typeof(TextAsset));
        freshThoughtsReview = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_review_noCoffee", typeof(TextAsset));
        noCoffeeThoughtsReview = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        txt = (TextAsset)Resources.Load("thoughts_review_noRegularCoffee", typeof(TextAsset));
        noRegularCoffeeThoughtsReview = txt.text.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Returns a new list holding the same entries, so adding, removing or reordering items in the
    /// result leaves beanCatalogue unchanged.
    /// </summary>
    public static List<Manager.Bean> GetBeanCatalogue()
    {
        return new List<Manager.Bean>(beanCatalogue);
    }

    /// <summary>
    /// Unlike GetBeanCatalogue, this getter and the other catalogue getters return the stored array
    /// or list itself. Any change a caller makes is therefore seen by every other caller.
    /// </summary>
    public static string[] GetFoodCrateCatalogue()
    {
        return foodCrateCatalogue;
    }

    /// <summary>
    /// Linear search by assetId. List.Find returns the first match when ids repeat, and the default
    /// value of Manager.Drink when nothing matches.
    /// </summary>
    public static Manager.Drink GetDrink(string assetId)
    {
        return coffeeCatalogue.Find(x => x.assetId == assetId);
    }

    /// <summary>
    /// Same lookup as GetDrink but over foodCatalogue, which LoadCatalogue must have filled first.
    /// </summary>
    public static Manager.Food GetFood(string assetId)
    {
        return foodCatalogue.Find(x => x.assetId == assetId);
    }

    public static List<Manager.Drink> GetCoffeeCatalogue()
    {
        return coffeeCatalogue;
    }

    public static List<Manager.Food> GetFoodCatalogue()
    {
        return foodCatalogue;
    }

    public static string[] GetStationCatalogue()
    {
        return stationCatalogue;
    }

    public static string[] GetMachineCatalogue()
    {
        return machineCatalogue;
    }

    public static string[] GetItemCatalogue()
    {
        return itemCatalogue;
    }

    public static string[] GetBrandingCatalogue()
    {
        return brandingCatalogue;
    }

    public static string[] GetMarketingCatalogue()
    {
        return marketingCatalogue;
    }

    /// <summary>
    /// Loads from the Logos/ folder directly rather than through CreatePreviewInternal.
    /// Resources.Load gives null when no sprite has that name.
    /// </summary>
    public static Sprite CreateLogoPreview(string previewID)
    {
        return Resources.Load<Sprite>("Logos/" + previewID);
    }

    public static Sprite CreateDrinkPreview(string previewID)
    {
        return CreatePreviewInternal("Previews/Drinks/", previewID);
    }

    public static Sprite CreatePreview(string previewID)
    {
        return CreatePreviewInternal("Previews/", previewID);
    }

    /// <summary>
    /// Joins folder and id with no separator, so path must end in a slash, as both callers' paths
    /// do.
    /// </summary>
    static Sprite CreatePreviewInternal(string path, string previewID)
    {
        return Resources.Load<Sprite>(path + previewID);
    }

    /// <summary>
    /// Instantiates the cup model from Models/cups/ and swaps its main texture for the Cups/
    /// texture named by the second '/'-field of branding line index. LoadBranding must have run
    /// first, and index must lie within brandingCatalogue.
    /// </summary>
    public static GameObject CreateCup(string name, int index)
    {
        GameObject cup = (GameObject)Instantiate(Resources.Load("Models/cups/" + name, typeof(GameObject)));
        // Renderer.material gives this cup its own material instance, so the texture change does
        // not alter other objects that share the model's material.
        cup.GetComponent<Renderer>().material.SetTexture("_MainTex", Resources.Load<Texture2D>("Cups/" + brandingCatalogue[index].Split('/')[1]));

        return cup;
    }

    public static GameObject CreateBag(string name, int index)
    {
        GameObject bag = (GameObject)Instantiate(Resources.Load("Models/" + name, typeof(GameObject)));

        return bag;
    }

    /// <summary>
    /// Builds a random full name from the two name lists. Integer Random.Range excludes its upper
    /// bound, so female == 1 draws first names 50 to 99 and any other value draws 0 to 49. Last
    /// names come from indices 0 to 99, so both lists need at least 100 lines or indexing throws.
    /// </summary>
    public static string GetName(int female)
    {
        if (female == 1)
        {
            var firstIndex = Random.Range(50, 100);
            return nameCatalogue[firstIndex] + " " + lastNameCatalogue[Random.Range(0, 100)];
        }
        else
        {
            var firstIndex = Random.Range(0, 50);
            return nameCatalogue[firstIndex] + " " + lastNameCatalogue[Random.Range(0, 100)];
        }
    }

    /// <summary>
    /// Hands out references to the arrays that LoadThoughts filled, not copies. Until LoadThoughts
    /// runs, every output is null.
    /// </summary>
    public static void GetThoughts(out string[] random,
                                   out string[] favpos,
                                   out string[] favneg,
                                   out string[] speedpos,
                                   out string[] speedneg,
                                   out string[] qualitypos,
                                   out string[] qualityneg,
                                   out string[] servicepos,
                                   out string[] serviceneg,
                                   out string[] favposFood,
                                   out string[] favnegFood,
                                   out string[] fresh,
                                   out string[] old,
                                   out string[] noCoffee,
                                   out string[] noRegularCoffee,
                                   out string[] speedposReview,
                                   out string[] speednegReview,
                                   out string[] qualityposReview,
                                   out string[] qualitynegReview,
                                   out string[] serviceposReview,
                                   out string[] servicenegReview,
                                   out string[] freshReview,
                                   out string[] oldReview,
                                   out string[] noCoffeeReview,
                                   out string[] noRegularCoffeeReview)
    {
        random = randomThoughts;
        favpos = favoritePosThoughts;
        favneg = favoriteNegThoughts;
        speedpos = speedPosThoughts;
        speedneg = speedNegThoughts;
        qualitypos = qualityPosThoughts;
        qualityneg = qualityNegThoughts;
        servicepos = servicePosThoughts;
        serviceneg = serviceNegThoughts;
        favposFood = favoriteFoodPosThoughts;
        favnegFood = favoriteFoodNegThoughts;
        fresh = freshThoughts;
        old = oldThoughts;
        noCoffee = noCoffeeThoughts;
        noRegularCoffee = noRegularCoffeeThoughts;
        speedposReview = speedPosThoughtsReview;
        speednegReview = speedNegThoughtsReview;
        qualityposReview = qualityPosThoughtsReview;
        qualitynegReview = qualityNegThoughtsReview;
        serviceposReview = servicePosThoughtsReview;
        servicenegReview = serviceNegThoughtsReview;
        freshReview = freshThoughtsReview;
        oldReview = oldThoughtsReview;
        noCoffeeReview = noCoffeeThoughtsReview;
        noRegularCoffeeReview = noRegularCoffeeThoughtsReview;

    }
}
