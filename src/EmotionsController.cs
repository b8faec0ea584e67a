/*
 * Shows a customer's happiness breakdown while the Happiness screen is active. ShowCustomerInfo
 * sets the name and favourites once. Each Update then refreshes the thought, emotional state,
 * three mood bars, variety bonuses and the order reputation modifier from the live Client. Close
 * clears the client and raises a flag; the next Update hides the panel and resets the active
 * screen if it still says Happiness. A missing client also closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmotionsController : MonoBehaviour
{
    public Text customerName;
    public Text thought;
    public Text state;
    public Image emotion;

    public Text favoriteDrinkName;
    public Image favoriteDrinkPreview;

    public Text favoriteFoodName;
    public Image favoriteFoodPreview;

    public Image timeBar;
    public Image serviceBar;
    public Image qualityBar;

    public Text drinkVarietyBonus;
    public Text beanVarietyBonus;
    public Text foodVarieryBonus;

    /// <summary>
    /// Customer being shown; when it is null or destroyed, the next Update closes the panel.
    /// </summary>
    Client clientRef;
    Manager mng;
    bool close;

    public CanvasGroup canvas;

    public Text repModifierText;
    public Image repModifierColor;
    public ProductUITooltip repModifierTooltip;

    // Start is called before the first frame update
    void Start()
    {
        GetManager();
    }

    void GetManager()
    {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
    }

    // Update is called once per frame
    void Update()
    {
        if(mng.activeScreen != Enumerators.overScreen.Happiness)
        {
            Close();
        }

        if (close)
        {
            close = false;
            canvas.alpha = 0;
            gameObject.SetActive(false);
            if (mng.activeScreen == Enumerators.overScreen.Happiness)
                mng.activeScreen = Enumerators.overScreen.None;
        }
        else if (clientRef)
        {
            // Index into the manager's matching emotionalState texts and emotions sprites.
            int emotionIdx = clientRef.emotionIdx;

            thought.text = clientRef.thought;
            state.text = "\"" + mng.emotionalState[emotionIdx] + "\"";
            emotion.sprite = mng.emotions[emotionIdx];
            // Speed happiness is inverted: -100 gives a bar 200 wide and 100 gives a bar 5 wide.
            timeBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 200 - ((clientRef.speedHappiness + 100) * 0.975f));
            // Service and quality map 0 to 100 onto widths of 5 to 200; negative values clamp to
            // the 5 minimum.
            serviceBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (Mathf.Max(0, clientRef.serviceHappiness) * 1.95f) + 5);
            qualityBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (Mathf.Max(0, clientRef.qualityHappiness) * 1.95f) + 5);

            // Red and green channels blend by score. For speed, -100 is red, 0 is yellow and 100
            // is green. Service and quality are centred on 50 instead, so 0 is red, 50 is yellow
            // and 100 is green.
            timeBar.color = new Color(Mathf.Clamp(((clientRef.speedHappiness * -1 + 100) / 100), 0, 1), Mathf.Clamp(((clientRef.speedHappiness + 100) / 100), 0, 1), 0);
            serviceBar.color = new Color(Mathf.Clamp((((clientRef.serviceHappiness - 50) * -2 + 100) / 100), 0, 1), Mathf.Clamp((((clientRef.serviceHappiness - 50) * 2 + 100) / 100), 0, 1), 0);
            qualityBar.color = new Color(Mathf.Clamp((((clientRef.qualityHappiness-50) * -2 + 100) / 100), 0, 1), Mathf.Clamp((((clientRef.qualityHappiness - 50) * 2 + 100) / 100), 0, 1), 0);

            // Bonus fractions become percentages truncated to one decimal: 0.1234 becomes 123,
            // then 12.3%.
            drinkVarietyBonus.text = ((int)(mng.bonuses.drinksVariety * 1000) / 10f) + "%";
            beanVarietyBonus.text = ((int)(mng.bonuses.beanVariety * 1000) / 10f) + "%";
            foodVarieryBonus.text = ((int)(mng.bonuses.foodVariety * 1000) / 10f) + "%";

            // A modifier of 20 or more counts as trending, above 0 as in season, exactly 0 as
            // none, and below 0 as out of season. The plus sign is only added for positive values.
            if (clientRef.orderRepModifier >= 20f)
            {
                repModifierColor.color = new Color(1f, 0.722f, 0.129f);
                repModifierTooltip.text = "<b>Trending Drink</b> " + (clientRef.orderRepModifier > 0f ? "+" : string.Empty) + clientRef.orderRepModifier + "%";
            }
            else if (clientRef.orderRepModifier > 0f)
            {
                repModifierColor.color = new Color(0.412f, 0.741f, 0.851f);
                repModifierTooltip.text = "<b>Drink in season</b> " + (clientRef.orderRepModifier > 0f ? "+" : string.Empty) + clientRef.orderRepModifier + "%";
            }
            else if (clientRef.orderRepModifier == 0f)
            {
                repModifierColor.color = new Color(0.412f, 0.741f, 0.851f);
                repModifierTooltip.text = "<b>No modifier</b> " + (clientRef.orderRepModifier > 0f ? "+" : string.Empty) + clientRef.orderRepModifier + "%";
            }
            else
            {
                repModifierColor.color = new Color(1f, 0.086f, 0.086f);
                repModifierTooltip.text = "<b>Drink out of season</b> " + (clientRef.orderRepModifier > 0f ? "+" : string.Empty) + clientRef.orderRepModifier + "%";
            }

            repModifierText.text = (clientRef.orderRepModifier > 0f ? "+" : string.Empty) + clientRef.orderRepModifier + "%";
        }
        else
        {
            Close();
        }
    }

    public void Close()
    {
        close = true;
        clientRef = null;
    }

    /// <summary>
    /// Fills the fields that do not change per frame and sets the client that Update refreshes
    /// from.
    /// </summary>
    public void ShowCustomerInfo(Client client)
    {
        if (!mng)
            GetManager();

        clientRef = client;
        customerName.text = clientRef.name;
        favoriteDrinkName.text = clientRef.favoriteDrink.name;
        favoriteDrinkPreview.sprite = AssetManager.CreateDrinkPreview(clientRef.favoriteDrink.assetId);
        favoriteFoodName.text = clientRef.favoriteFood.name;
        favoriteFoodPreview.sprite = AssetManager.CreatePreview(clientRef.favoriteFood.assetId);
    }
}
