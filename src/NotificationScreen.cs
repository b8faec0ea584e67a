/*
 * Runs the game's modal dialog panel and two sliding "supply ready" banners. Callers open a dialog
 * through ShowMessage, ShowMessageAvatar, ShowAction or ShowActionResult. These pause the Manager,
 * record messageIdx and conversationIdx, and call SetupMessage, which picks the text and buttons
 * for that index and passes them to SetDialog to fill the uGUI panel and show it. Button clicks
 * return through ClickPrimary and ClickSecondary, which either run per-index effects and call
 * RemoveMessage, or advance the tutorial conversation. Update eases the panel and the banner
 * offsets every frame, and OnGUI draws the banners with immediate-mode GUI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class NotificationScreen : MonoBehaviour
{
    /// <summary>
    /// Manager on the same GameObject, fetched in Awake. It is used to pause and resume play, track
    /// the notification state, read and clear tutorial flags, and supply level and store data.
    /// </summary>
    private Manager mng;
    /// <summary>
    /// RandomEvents component on the same GameObject. Dialog index 8 passes eventRef's key to its
    /// Accept or Reject.
    /// </summary>
    private RandomEvents randomEventsMng;
    /// <summary>
    /// True while a dialog is open. Show and every Show* entry point set it, and only Hide clears
    /// it. Update moves the panel only while it is true.
    /// </summary>
    [HideInInspector]
    public bool activeMessage;
    /// <summary>
    /// Chooses what SetupMessage builds and how the two buttons react. 0 is a caller-supplied
    /// avatar message with delegates, 1 is the multi-step tutorial, 2 is level up, 6 is the exit
    /// prompt and 8 is a random event. The other values are badge or avatar dialogs with fixed or
    /// supplied text.
    /// </summary>
    [HideInInspector]
    public int messageIdx;
    /// <summary>
    /// Stack of suspended dialogs, each stored as (messageIdx, conversationIdx) packed into a
    /// Vector2. ShowMessage pushes onto it only when the exit prompt opens over the tutorial.
    /// RemoveMessage pops the top entry to reopen that tutorial step. The floats hold these small
    /// integers exactly.
    /// </summary>
    private List<Vector2> messagesList;

    /// <summary>
    /// Parameterless callbacks stored by ShowMessageAvatar and the delegate overload of
    /// ShowMessage. Index 0 skips a callback that is null.
    /// </summary>
    public delegate void messageDelegate();
    messageDelegate primaryAction;
    messageDelegate secondaryAction;

    /// <summary>
    /// Current tutorial step, 0 to 25, while messageIdx is 1. Most entry points reset it to 0, but
    /// ShowMessage(index) keeps it unless index is 0.
    /// </summary>
    [HideInInspector]
    public int conversationIdx;
    public Texture messageBg;
    public GUIStyle textStyle;
    public GUIStyle stdButtonStyle;
    /// <summary>
    /// Sprites for "avatar" dialogs, indexed by SetDialog's characterAvatar argument.
    /// </summary>
    public Sprite[] characters;
    /// <summary>
    /// Maps each Enumerators.Characters value to a name. ShowMessageAvatar uses an entry's position
    /// in this list as its index into characters, so both must be kept in the same order.
    /// </summary>
    public List<Character> avatars;

    /// <summary>
    /// Set to None in Awake. RemoveMessage does not resume play when it equals Edit.
    /// </summary>
    private Enumerators.overScreen previousScreen;
    /// <summary>
    /// Text supplied to ShowMessage or ShowActionResult. Indices 3, 9, 10, 11 and 12 display it.
    /// </summary>
    private string notificationMessage;
    /// <summary>
    /// Sprites for "badge" dialogs, indexed by SetDialog's characterAvatar argument. SetupMessage
    /// uses indices 2 to 6.
    /// </summary>
    public Sprite[] badges;

    /// <summary>
    /// Screen height divided by 768. For example, a 1080-pixel-high screen gives 1.40625. It
    /// multiplies the font sizes once in Awake and the banner rectangles on every frame.
    /// </summary>
    private float scale = 1f;

    /// <summary>
    /// Whether RemoveMessage calls mng.Play after the last dialog closes. ShowAction and
    /// ShowActionResult leave it as the previous entry point set it.
    /// </summary>
    private bool resumeAfterMessage = true;
    /// <summary>
    /// Random event shown by index 8. SetupMessage reads its text and buttons, and the click
    /// handlers use its key and then clear it.
    /// </summary>
    private RandomEvents.RandomEv eventRef;

    public Texture supplyIcon, headerTexture, whiteTexture;
    public GUIStyle supplyNotificationStyle;
    /// <summary>
    /// Width in unscaled units that a banner slides in from the right edge. OnGUI multiplies it by
    /// scale.
    /// </summary>
    public float supplyNotificationWidth = 250f;
    /// <summary>
    /// Units per second at full easing. The actual speed is this value times the sine of the
    /// banner's easing angle.
    /// </summary>
    public float supplyNotificationSpeed = 200f;
    /// <summary>
    /// Seconds a fully slid-in banner holds before it slides out.
    /// </summary>
    public float supplyNotificationStayTime = 4f;

    /// <summary>
    /// When false, Update snaps the panel to its target instead of easing it. SetupMessage and
    /// ShowMessageAvatar set it back to true, and only index 12 clears it.
    /// </summary>
    private bool showFoodSupply, showCoffeeSupply, animate = true;
    /// <summary>
    /// Per-banner state: sin… is the easing angle in radians, x… is how far the banner has slid in,
    /// and …NotificationTime is the hold time left. The coffee fields below work the same way.
    /// </summary>
    private float sinFoodSupply, xFoodSupply, foodNotificationTime;
    private float sinCoffeeSupply, xCoffeeSupply, coffeeNotificationTime;

    /// <summary>
    /// dialog is the root that Show and Hide toggle and that holds the BlockUI overlay.
    /// dialogContent is the panel, whose children SetDialog looks up by name.
    /// </summary>
    public Transform dialog, dialogContent;
    /// <summary>
    /// Found in Awake through the GameObject named "Popups", so that object must exist when this
    /// component wakes.
    /// </summary>
    [HideInInspector]
    public PopupsManager popupsMng;
    public GameObject itemPreviewPrefab;
    public Sprite[] dialogTextures;
    /// <summary>
    /// Bottom inset, in parent units, that Update eases the panel toward. Only y is read.
    /// </summary>
    public Vector2 nextPosition = Vector2.zero;
    /// <summary>
    /// Current panel size, reset on every SetDialog call. Only the height is applied to the panel.
    /// </summary>
    private Vector2 size = new Vector2(650f, 300f);

    /// <summary>
    /// The fonts are scaled once here, from the screen height at startup. Later changes to scale
    /// affect only the banner rectangles.
    /// </summary>
    void Awake()
    {
        mng = GetComponent<Manager>();
        randomEventsMng = GetComponent<RandomEvents>();
        popupsMng = GameObject.Find("Popups").GetComponent<PopupsManager>();
        scale = Screen.height / 768f;
        // The int cast truncates. For example, font size 14 at scale 1.40625 gives 19.6875, which
        // becomes 19.
        textStyle.fontSize = (int)(textStyle.fontSize * scale);
        stdButtonStyle.fontSize = (int)(stdButtonStyle.fontSize * scale);
        supplyNotificationStyle.fontSize = (int)(supplyNotificationStyle.fontSize * scale);
        messagesList = new List<Vector2>();
        previousScreen = Enumerators.overScreen.None;
    }

    /// <summary>
    /// Recomputes scale, eases the panel while a dialog is open, and steps each banner through its
    /// slide-in, hold and slide-out phases.
    /// </summary>
    void Update()
    {
        scale = Screen.height / 768f;

        if (activeMessage) {
            // The panel slides toward nextPosition.y by moving 20% of the remaining distance each
            // frame. For example, from 0 toward 234 it goes to 46.8, then to about 84.2. The
            // current inset is the anchored y less the part of the height below the pivot. With
            // animate off it jumps straight to the target.
            dialogContent.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, animate ? Mathf.Lerp(dialogContent.GetComponent<RectTransform>().anchoredPosition.y - size.y * dialogContent.GetComponent<RectTransform>().pivot.y, nextPosition.y, 0.2f) : nextPosition.y, size.y);
        }

        //Notifications

        if (showCoffeeSupply) {
            // Phase 1 slides the banner in while it is short of full width and hold time remains.
            // The angle grows by deltaTime and is clamped where Sin reaches 1, so speed ramps up
            // over about 1.57 s. With the defaults the ramp covers 200 units (200 × ∫sin), and the
            // remaining 50 units take 0.25 s at full speed, so the banner is fully in after about
            // 1.82 s.
            if (xCoffeeSupply < supplyNotificationWidth && coffeeNotificationTime > 0) {
                sinCoffeeSupply += Time.deltaTime;
                sinCoffeeSupply = Mathf.Clamp(sinCoffeeSupply, 0f, 1.57079632675f);
                xCoffeeSupply += Mathf.Sin(sinCoffeeSupply) * supplyNotificationSpeed * Time.deltaTime;
                // Clamping to exactly the width sends the next frame into the hold branch.
                if (xCoffeeSupply >= supplyNotificationWidth) {
                    xCoffeeSupply = supplyNotificationWidth;
                }
            } else if (coffeeNotificationTime > 0f) {
                coffeeNotificationTime -= Time.deltaTime;
                // Resetting the angle when the hold ends makes the slide-out start at speed 0 and
                // ease up.
                if (coffeeNotificationTime <= 0f) {
                    coffeeNotificationTime = 0f;
                    sinCoffeeSupply = 0f;
                }
            } else {
                // Phase 3 slides the banner out with the angle growing twice as fast. With the
                // defaults it covers 100 units in about 0.79 s, then the remaining 150 units at
                // 200 per second, about 1.54 s in all.
                sinCoffeeSupply += Time.deltaTime * 2;
                sinCoffeeSupply = Mathf.Clamp(sinCoffeeSupply, 0f, 1.57079632675f);
                xCoffeeSupply -= Mathf.Sin(sinCoffeeSupply) * supplyNotificationSpeed * Time.deltaTime;
                if (xCoffeeSupply <= 0f) {
                    xCoffeeSupply = 0f;
                    // The banner stops being drawn once it is fully off screen. Its state stays as
                    // it is until the next Show…SupplyNotification call.
                    showCoffeeSupply = false;
                }
            }
        }

        // Food banner: the same three phases as the coffee banner, using its own fields.
        if (showFoodSupply) {
            if (xFoodSupply < supplyNotificationWidth && foodNotificationTime > 0) {
                sinFoodSupply += Time.deltaTime;
                sinFoodSupply = Mathf.Clamp(sinFoodSupply, 0f, 1.57079632675f);
                xFoodSupply += Mathf.Sin(sinFoodSupply) * supplyNotificationSpeed * Time.deltaTime;
                if (xFoodSupply >= supplyNotificationWidth) {
                    xFoodSupply = supplyNotificationWidth;
                }
            } else if (foodNotificationTime > 0f) {
                foodNotificationTime -= Time.deltaTime;
                if (foodNotificationTime <= 0f) {
                    foodNotificationTime = 0f;
                    sinFoodSupply = 0f;
                }
            } else {
                sinFoodSupply += Time.deltaTime * 2;
                sinFoodSupply = Mathf.Clamp(sinFoodSupply, 0f, 1.57079632675f);
                xFoodSupply -= Mathf.Sin(sinFoodSupply) * supplyNotificationSpeed * Time.deltaTime;
                if (xFoodSupply <= 0f) {
                    xFoodSupply = 0f;
                    showFoodSupply = false;
                }
            }
        }
    }

    /// <summary>
    /// Depth -1 draws these banners above OnGUI content with a higher depth. Each banner group is
    /// anchored at Screen.width minus x times scale, so x = 0 puts it fully off the right edge.
    /// Coffee sits at y = 350 and food at y = 395, both scaled, so the two stack without
    /// overlapping.
    /// </summary>
    void OnGUI()
    {
        GUI.depth = -1;

        if (showCoffeeSupply) {
            // For example, on a 1920 × 1080 screen with x at 250, the group starts at 1920 −
            // 351.56 ≈ 1568.4 and is 365.6 wide.
            GUI.BeginGroup(new Rect(Screen.width - xCoffeeSupply * scale, 350f * scale, (supplyNotificationWidth + 10f) * scale, 40f * scale));
            {
                // Layout inside the group: a 50-wide header holding the icon, then a white strip
                // from 50. The label starts at 60 so its text clears the header.
                GUI.DrawTexture(new Rect(0f, 0f, 50f * scale, 40f * scale), headerTexture);
                GUI.DrawTexture(new Rect(5f * scale, 9f * scale, 40f * scale, 22f * scale), supplyIcon);
                GUI.DrawTexture(new Rect(50f * scale, 0f, (supplyNotificationWidth - 40f) * scale, 40f * scale), whiteTexture);
                GUI.Label(new Rect(60f * scale, 0f, (supplyNotificationWidth - 40f) * scale, 40f * scale), "Coffee Supply Ready!", supplyNotificationStyle);
            }
            GUI.EndGroup();
        }

        if (showFoodSupply) {
            GUI.BeginGroup(new Rect(Screen.width - xFoodSupply * scale, 395f * scale, (supplyNotificationWidth + 10f) * scale, 40f * scale));
            {
                GUI.DrawTexture(new Rect(0f, 0f, 50f * scale, 40f * scale), headerTexture);
                GUI.DrawTexture(new Rect(5f * scale, 9f * scale, 40f * scale, 22f * scale), supplyIcon);
                GUI.DrawTexture(new Rect(50f * scale, 0f, (supplyNotificationWidth - 40f) * scale, 40f * scale), whiteTexture);
                GUI.Label(new Rect(60f * scale, 0f, (supplyNotificationWidth - 40f) * scale, 40f * scale), "Food Supply Ready!", supplyNotificationStyle);
            }
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Refilling the hold time and zeroing offset and angle replays the full slide-in from off
    /// screen, even when the banner is already visible.
    /// </summary>
    public void ShowCoffeeSupplyNotification() {
        coffeeNotificationTime = supplyNotificationStayTime;
        sinCoffeeSupply = 0f;
        xCoffeeSupply = 0f;
        showCoffeeSupply = true;
    }

    /// <summary>
    /// Same as the coffee banner, for the food banner's fields.
    /// </summary>
    public void ShowFoodSupplyNotification() {
        foodNotificationTime = supplyNotificationStayTime;
        sinFoodSupply = 0f;
        xFoodSupply = 0f;
        showFoodSupply = true;
    }

    /// <summary>
    /// Fills the panel for one dialog and shows it. type chooses the background and which of the
    /// Title, NewItems, Avatar and Badge children are visible. characterAvatar indexes badges or
    /// characters depending on type; "levelup" ignores it. Any other type skips that block and sets
    /// only the name, buttons, overlay and position.
    /// </summary>
    private void SetDialog(string type, int characterAvatar, string characterName, string message, bool hasPrimary, bool hasSecondary, string primaryText, string secondaryText, bool blockUI, Vector2 position, Vector2? size = null)
    {
        // A blocking dialog raises activeNotification to Block. A non-blocking one leaves whatever
        // the entry point set, which is Normal in every caller shown.
        if (blockUI) {
            mng.activeNotification = Enumerators.Notification.Block;
        }

        // Without a size argument the panel returns to the default 650 × 300, so a size from an
        // earlier dialog does not carry over.
        if (size != null) {
           this.size = (Vector2)size;
        } else {
            this.size = new Vector2(650f, 300f);
        }

        switch (type)
        {
            case "badge":
                Image bgBadge = dialogContent.GetComponent<Image>();
                bgBadge.sprite = dialogTextures[0];
                bgBadge.color = new Color(1f, 1f, 1f);

                dialogContent.FindChild("Title").gameObject.SetActive(false);
                dialogContent.FindChild("NewItems").gameObject.SetActive(false);
                dialogContent.FindChild("Avatar").gameObject.SetActive(false);

                dialogContent.FindChild("Badge").gameObject.SetActive(true);
                // characterAvatar must be a valid index into badges.
                dialogContent.FindChild("Badge").FindChild("Image").GetComponent<Image>().sprite = badges[characterAvatar];
                dialogContent.FindChild("Message").GetComponent<Text>().text = message;
                dialogContent.FindChild("Message2").GetComponent<Text>().text = string.Empty;
                break;
            case "avatar":
                Image bgAvatar = dialogContent.GetComponent<Image>();
                bgAvatar.sprite = dialogTextures[0];
                bgAvatar.color = new Color(1f, 1f, 1f);
                dialogContent.FindChild("Title").gameObject.SetActive(false);
                dialogContent.FindChild("NewItems").gameObject.SetActive(false);
                dialogContent.FindChild("Badge").gameObject.SetActive(false);

                dialogContent.FindChild("Avatar").gameObject.SetActive(true);
                // characterAvatar must be a valid index into characters.
                dialogContent.FindChild("Avatar").GetComponent<Image>().sprite = characters[characterAvatar];
                dialogContent.FindChild("Message").GetComponent<Text>().text = message;
                dialogContent.FindChild("Message2").GetComponent<Text>().text = string.Empty;
                break;
            case "levelup":
                Image bgLevelUp = dialogContent.GetComponent<Image>();
                bgLevelUp.sprite = dialogTextures[1];
                // The level-up background uses the second dialog texture at 75% opacity.
                bgLevelUp.color = new Color(1f, 1f, 1f, 0.75f);
                Transform title = dialogContent.FindChild("Title");
                title.gameObject.SetActive(true);
                // The title shows the level after the current one. For example, currentLevel 4
                // shows "Reached Level 5".
                title.FindChild("Title").GetComponent<Text>().text = "Reached Level " + (mng.currentLevel + 1);
                title.FindChild("TitleOutline").GetComponent<Text>().text = "Reached Level " + (mng.currentLevel + 1);
                dialogContent.FindChild("Avatar").gameObject.SetActive(false);

                //Load new pieces
                if (mng.storeRef.newItems.Keys.Count > 0) {

                    GameObject items = dialogContent.FindChild("NewItems").gameObject;
                    Transform content = items.transform.FindChild("Content");
                    // Old icons are destroyed first so the row lists only the current new items.
                    // Destroy takes effect at the end of the frame, but each new icon is placed by
                    // an explicit inset, so its position does not depend on the old children.
                    foreach (Transform child in content) {
                        GameObject.Destroy(child.gameObject);
                    }
                    RectTransform contentRect = content.GetComponent<RectTransform>();
                    // The row is 125 units per item and at least 600 wide. For example, 3 items
                    // need 375 and get 600, while 6 items get 750.
                    float newWidth = Mathf.Max(mng.storeRef.newItems.Keys.Count * 125, 600f);
                    contentRect.sizeDelta = new Vector2(newWidth, content.GetComponent<RectTransform>().sizeDelta.y);
                    // Icons are 120 wide and step 125 apart starting at 10, so three items sit at
                    // 10, 135 and 260 with 5-unit gaps.
                    int posX = 10;
                    foreach (string key in mng.storeRef.newItems.Keys) {
                        GameObject itemIcon = GameObject.Instantiate(itemPreviewPrefab);
                        // Each key is first tried as an item preview and falls back to a drink
                        // preview when that returns null.
                        Sprite itemSprite = AssetManager.CreatePreview(key);
                        if (itemSprite == null) {
                            itemSprite = AssetManager.CreateDrinkPreview(key);
                        }
                        itemIcon.GetComponent<Image>().sprite = itemSprite;
                        itemIcon.transform.SetParent(content, false);
                        itemIcon.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, posX, 120f);
                        posX = posX + 125;
                    }
                    items.SetActive(true);

                } else {
                    // With no new items the panel returns to 650 × 300, overriding the 650 × 400
                    // that index 2 passes.
                    this.size = new Vector2(650f, 300f);
                    dialogContent.FindChild("NewItems").gameObject.SetActive(false);
                }

                dialogContent.FindChild("Badge").gameObject.SetActive(false);
                dialogContent.FindChild("Message").GetComponent<Text>().text = string.Empty;
                dialogContent.FindChild("Message2").GetComponent<Text>().text = message;
                break;
        }

        // The name is set for every type. Badge and level-up dialogs pass an empty string.
        dialogContent.FindChild("Name").GetComponent<Text>().text = characterName;

        // Each button is shown only when requested, with its label set first. The click goes to
        // ClickPrimary or ClickSecondary, which act on messageIdx.
        if (hasPrimary)
        {
            dialogContent.FindChild("PrimaryButton").FindChild("Text").GetComponent<Text>().text = primaryText;
            dialogContent.FindChild("PrimaryButton").gameObject.SetActive(true);
        }
        else
        {
            dialogContent.FindChild("PrimaryButton").gameObject.SetActive(false);
        }

        if (hasSecondary)
        {
            dialogContent.FindChild("SecondaryButton").FindChild("Text").GetComponent<Text>().text = secondaryText;
            dialogContent.FindChild("SecondaryButton").gameObject.SetActive(true);
        }
        else
        {
            dialogContent.FindChild("SecondaryButton").gameObject.SetActive(false);
        }

        // The BlockUI child under the dialog root is toggled together with the Block notification
        // state set above.
        if (blockUI) {
            dialog.FindChild("BlockUI").gameObject.SetActive(true);
        } else {
            dialog.FindChild("BlockUI").gameObject.SetActive(false);
        }

        // The panel is placed at its target right away. Update recovers this same inset from
        // anchoredPosition, so its easing has no distance left unless nextPosition changes later.
        nextPosition = position;
        dialogContent.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, nextPosition.y, this.size.y);

        Show();
    }

    /// <summary>
    /// Acts on the primary button according to messageIdx, and for the tutorial according to
    /// conversationIdx.
    /// </summary>
    public void ClickPrimary()
    {
        switch (messageIdx) {
            // Runs the caller's callback, if one was given, before closing.
            case 0:
                if (primaryAction != null) {
                    primaryAction();
                }
                RemoveMessage();
                break;
            // Tutorial: each listed step advances conversationIdx and rebuilds the dialog for the
            // next step. Steps 0, 4, 18 and 22 also change game state first.
            case 1:
                switch (conversationIdx) {
                    case 0:
                        // Step 0 "Ok": clears showTutorial on both the Manager and the saved
                        // coffee-shop record.
                        mng.showTutorial = false;
                        mng.savingMng.activeCoffeeShop.showTutorial = false;
                        conversationIdx++;
                        SetupMessage();
                        break;
                    case 1:
                    case 2:
                    case 3:
                        conversationIdx++;
                        SetupMessage();
                        break;
                    case 4:
                        mng.SetNormalMode();
                        conversationIdx++;
                        SetupMessage();
                        break;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                        conversationIdx++;
                        SetupMessage();
                        break;
                    case 18:
                        // Step 18: zeroes the first pending supply's remaining time, so at least
                        // one supply must be pending at this point.
                        mng.pendingSupplies[0].remainingTime = 0f;
                        conversationIdx++;
                        SetupMessage();
                        break;
                    case 19:
                    case 20:
                    case 21:
                        conversationIdx++;
                        SetupMessage();
                        break;
                    case 22:
                        // Step 22: selects the first brewer controller of the station
                        // configuration.
                        mng.SetBrewer(mng.stationConfig.brewerControllers[0]);
                        conversationIdx++;
                        SetupMessage();
                        break;
                    case 23:
                    case 24:
                    case 25:
                        conversationIdx++;
                        SetupMessage();
                        break;
                }
                break;
            // Single-button notices close the dialog and stop the LevelUp effect, which index 4
            // starts in SetupMessage.
            case 2:
            case 3:
            case 4:
            case 5:
            case 7:
            case 9:
            case 11:
                RemoveMessage();
                mng.effectsMng.StopEffect(Enumerators.Effects.LevelUp);
                break;
            case 6:
                // Exit prompt "Yes": loads the start screen without calling RemoveMessage, so the
                // pause and the stack are left as they are.
                mng.loadingMng.LoadLevel("StartScreen");
                break;
            case 8:
                // Accepts the event by key, then closes the dialog and drops the event reference.
                randomEventsMng.Accept(eventRef.key);
                RemoveMessage();
                eventRef = null;
                break;
            case 10:
                // Runs the primary callback stored by the delegate overload of ShowMessage, then
                // closes.
                primaryAction();
                RemoveMessage();
                break;
        }
    }

    /// <summary>
    /// Acts on the secondary button according to messageIdx. Indices not listed ignore the click.
    /// </summary>
    public void ClickSecondary()
    {
        switch (messageIdx) {
            case 0:
                if (secondaryAction != null) {
                    secondaryAction();
                }
                RemoveMessage();
                break;
            case 1:
                // Only tutorial step 0 has a secondary button ("Skip tutorial"). It clears
                // onTutorial and both showTutorial flags, then closes.
                if (conversationIdx == 0) {
                    mng.onTutorial = false;
                    mng.showTutorial = false;
                    mng.savingMng.activeCoffeeShop.showTutorial = false;
                    RemoveMessage();
                }
                break;
            case 6:
                // Exit prompt "No": if the prompt opened over the tutorial, RemoveMessage pops
                // that step and reopens it.
                RemoveMessage();
                break;
            case 8:
                // Rejects the event by key, then closes the dialog and drops the event reference.
                randomEventsMng.Reject(eventRef.key);
                RemoveMessage();
                eventRef = null;
                break;
            case 10:
                secondaryAction();
                RemoveMessage();
                break;
        }
    }
    
    /// <summary>
    /// Builds the dialog for the current messageIdx and conversationIdx. Index 0 builds nothing
    /// here, because ShowMessageAvatar calls SetDialog directly.
    /// </summary>
    private void SetupMessage()
    {
        animate = true;

        switch (messageIdx) {
            case 0:
                break;
            case 1:
                // Tutorial steps with an Ok button block the UI and sit at height 234. Steps
                // without buttons leave the UI unblocked, so the screen underneath stays usable,
                // and they use other heights.
                switch (conversationIdx) {
                    case 0:
                        SetDialog("avatar", 0, "Mr. Danger", "Hello entrepreneur welcome to the world of hot coffee and delicious muffins... babababadada, sorry I love muffins!", true, true, "Ok", "Skip tutorial", true, new Vector2(0f, 234f));
                        break;
                    case 1:
                        SetDialog("avatar", 0, "Mr. Danger", "Building a coffee shop from scratch is not an easy task, but don't freak out I'm here to help you just give me some muffins.", true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                        break;
                    case 2:
                        SetDialog("avatar", 0, "Mr. Danger", "Nom nom nom nom... that was delicious, ok so first things first, in order to start you need a working station.", true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                        break;
                    case 3:
                        SetDialog("avatar", 0, "Mr. Danger", "Click the icon with a counter.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 234f));
                        // Steps 3, 7, 9, 11 and 14 also pass a tab name to the store's
                        // DeactivateTabsMode.
                        mng.storeRef.DeactivateTabsMode("TabStations");
                        break;
                    case 4:
                        SetDialog("avatar", 0, "Mr. Danger", "This is the store, you can buy decorations for your coffee shop, furniture and working stations, buy and place the Starter Station.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 80f));
                        break;
                    case 5:
                        SetDialog("avatar", 0, "Mr. Danger", "Awesome, working stations allow you to hire employees, the number of employees you can hire depend on your working station.", true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                        break;
                    case 6:
                        SetDialog("avatar", 0, "Mr. Danger", "Working stations also define how many machines you can have active or how many snacks you can sell.", true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                        break;
                    case 7:
                        SetDialog("avatar", 0, "Mr. Danger", "Mmmmm snacks maybe I'll go find a muffin, but before that you must hire an employee, click the icon with the bold employee that looks like my father.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 234f));
                        mng.storeRef.DeactivateTabsMode("TabEmployees");
                        break;
                    case 8:
                        SetDialog("avatar", 0, "Mr. Danger", "Employees will affect the speed of your service and even the quality of your drinks, but don't worry you can always train them, hire a new employee.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 80f));
                        break;
                    case 9:
                        SetDialog("avatar", 0, "Mr. Danger", "We are almost done! we need some machines to start making coffee, click the machines icon.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 234f));
                        mng.storeRef.DeactivateTabsMode("TabMachines");
                        break;
                    case 10:
                        SetDialog("avatar", 0, "Mr. Danger", "To start making basic coffee buy a grinder, an airpot, and a brewer.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 80f));
                        break;
                    case 11:
                        SetDialog("avatar", 0, "Mr. Danger", "I love those shiny machines! But we need to know which coffee to prepare, click the coffee icon.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 234f));
                        mng.storeRef.DeactivateTabsMode("TabDrinks");
                        break;
                    case 12:
                        SetDialog("avatar", 0, "Mr. Danger", "Research the Regular Coffee\nTip: your equipment determines which drinks you can prepare.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 80f));
                        break;
                    case 13:
                        SetDialog("avatar", 0, "Mr. Danger", "There are two type of coffees, Regular Coffee which you need to brew, and Espresso, for now let's just focus on Regular Coffee.", true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                        break;
                    case 14:
                        SetDialog("avatar", 0, "Mr. Danger", "Click on the Manager menu.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 234f));
                        mng.storeRef.DeactivateTabsMode("All");
                        break;
                    case 15:
                        SetDialog("avatar", 0, "Mr. Danger", "This is the drink & food menu, from here you can manage your menu and supply your Coffee Shop. Select the supply truck.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 276f));
                        break;
                    case 16:
                        SetDialog("avatar", 0, "Mr. Danger", "To start brewing coffee we will need to order coffee beans. Click Order Coffee.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 73f));
                        break;
                    case 17:
                        SetDialog("avatar", 0, "Mr. Danger", "1 lb of coffee will be enough to prepare 20 cups, buying more coffee is less expensive but be careful, your coffee will lose its freshness if you don't use it. Buy 1 lb of Coffee.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 370f));
                        break;
                    case 18:
                        SetDialog("avatar", 0, "Mr. Danger", "Your coffee supply will take time to arrive (only 30 seconds don't panic), we will summon Zeus and skip the waiting time for now.", true, false, "Summon Zeus", string.Empty, true, new Vector2(0f, 234f));
                        break;
                    case 19:
                        SetDialog("avatar", 0, "Mr. Danger", "Coffee is here. Click assign to machines.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 6f));
                        break;
                    case 20:
                        SetDialog("avatar", 0, "Mr. Danger", "All your coffee making machines in your working station will appear here, you can assign this batch of coffee beans to any machine. By mixing your beans with your machines you will improve the quality and provide more variety to your customers.", true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                        break;
                    case 21:
                        SetDialog("avatar", 0, "Mr. Danger", "Assign the beans to your machine.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 401f));
                        break;
                    case 22:
                        SetDialog("avatar", 0, "Mr. Danger", "Great! time to brew fresh coffee.", true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                        break;
                    case 23:
                        SetDialog("avatar", 0, "Mr. Danger", "This is the brewing screen, you can reach it by clicking on your brewer, here you will see your brewer and beans stats. You will also see the available airpots. For now we have an empty airpot. Click the airpot.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 28f));
                        break;
                    case 24:
                        SetDialog("avatar", 0, "Mr. Danger", "Airpots store your brewed coffee, you won´t be able to brew more coffee if all your airpots are full unless your drop the coffee. Click Brew.", false, false, string.Empty, string.Empty, false, new Vector2(0f, 234f));
                        break;
                    case 25:
                        SetDialog("avatar", 0, "Mr. Danger", "Awesome we have fresh coffee ready to go, time to open your coffee shop. Good luck!", false, false, string.Empty, string.Empty, false, new Vector2(0f, 234f));
                        break;
                }
                break;
            case 2:
                // Level up asks for a taller 650 × 400 panel at 190. SetDialog falls back to 650 ×
                // 300 when the store lists no new items.
                SetDialog("levelup", 1, string.Empty, "New level reached! Check the store for new items!", true, false, "Ok", string.Empty, true, new Vector2(0f, 190f), new Vector2(650f, 400f));
                break;
            case 3:
                SetDialog("badge", 2, string.Empty, notificationMessage, true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                break;
            case 4:
                SetDialog("badge", 3, string.Empty, "Your reputation has increased! clients will appear more frequently, remember to keep them happy.", true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                // The LevelUp effect started here is stopped when the dialog is dismissed through
                // ClickPrimary.
                mng.effectsMng.StartEffect(Enumerators.Effects.LevelUp);
                break;
            case 5:
                SetDialog("badge", 2, string.Empty, "The market has normalized.", true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                break;
            case 6:
                SetDialog("badge", 4, string.Empty, "Exit to main menu? Progress not saved will be lost.", true, true, "Yes", "No", true, new Vector2(0f, 234f));
                break;
            case 7:
                SetDialog("badge", 5, string.Empty, "Your reputation has decreased! your clients are unhappy you can click on them to see what is making them mad, maybe you need more employees.", true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                break;
            case 8:
                // Reads eventRef, so ShowAction must set it first. The reject button appears only
                // when the event has an action.
                SetDialog("badge", 6, string.Empty, eventRef.message, true, eventRef.hasAction, eventRef.confirmText, eventRef.rejectText, true, new Vector2(0f, 234f));
                break;
            case 9:
                SetDialog("badge", 6, string.Empty, notificationMessage, true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
                break;
			case 10:
                SetDialog("badge", 6, string.Empty, notificationMessage, true, true, "Yes", "No", true, new Vector2(0f, 234f));
				break;
			case 11:
			SetDialog("avatar", 1, "Reviewer", notificationMessage, true, false, "Ok", string.Empty, true, new Vector2(0f, 234f));
			break;
			case 12:
			// Index 12 snaps into place instead of easing. It has no buttons and does not block,
			// so it stays open until RemoveMessage or Hide is called. Only the 200 height of its
			// size reaches the panel.
			animate = false;
			SetDialog("avatar", 2, "Brandy Styson", notificationMessage, false, false, string.Empty, string.Empty, false, new Vector2(0f, 28f), new Vector2(0f, 200f));
			break;
        }
    }

    /// <summary>
    /// Shorthand for a blocking avatar message with a single "Ok" button that resumes play when
    /// closed.
    /// </summary>
    public void ShowMessageAvatar(Enumerators.Characters characterAvatar, string message)
    {
        ShowMessageAvatar(characterAvatar, message, true, false, true, true);
    }

    /// <summary>
    /// The character must be present in avatars: otherwise FindIndex gives -1 and Find gives null.
    /// The entry's list position is the sprite index and its name is the dialog title. Position and
    /// size fall back to the standard 0,234 and 650 × 300 when omitted.
    /// </summary>
    public void ShowMessageAvatar(Enumerators.Characters characterAvatar, string message, bool hasPrimary, bool hasSecondary, bool blockUI, bool resumeAfter, string primaryText = "Ok", string secondaryText = "", messageDelegate primaryDelegate = null, messageDelegate secondaryDelegate = null, Vector2? position = null, Vector2? size = null)
    {
        mng.Pause();

        Vector2 messageSize = new Vector2(650f, 300f);
        Vector2 messagePosition = new Vector2(0f, 234f);

        primaryAction = primaryDelegate;
        secondaryAction = secondaryDelegate;
        if (size != null) {
            messageSize = (Vector2)size;
        }
        if (position != null) {
            messagePosition = (Vector2)position;
        }

        resumeAfterMessage = resumeAfter;
        // Starts at Normal; SetDialog raises this to Block when blockUI is set.
        mng.activeNotification = Enumerators.Notification.Normal;
        activeMessage = true;
        messageIdx = 0;
        conversationIdx = 0;
        nextPosition = messagePosition;

        animate = true;
        SetDialog("avatar", avatars.FindIndex(x => x.character == characterAvatar), avatars.Find(x => x.character == characterAvatar).name, message, hasPrimary, hasSecondary, primaryText, secondaryText, blockUI, messagePosition, messageSize);
    }

    public void ShowMessageBadge(string type, int characterAvatar, string characterName, string message, bool hasPrimary, bool hasSecondary, string primaryText, string secondaryText, bool blockUI, Vector2 position, Vector2? size = null) {
    }

    public void ShowMessageLevelUp(string type, int characterAvatar, string characterName, string message, bool hasPrimary, bool hasSecondary, string primaryText, string secondaryText, bool blockUI, Vector2 position, Vector2? size = null)
    {
    }

    /// <summary>
    /// Opens a built-in dialog by index and keeps the previous notificationMessage. conversationIdx
    /// is reset only for index 0, so ShowMessage(1) resumes the tutorial at its current step.
    /// </summary>
    public void ShowMessage(int index, bool resumeAfter = true)
    {
        mng.Pause();
        // Opening the exit prompt over the tutorial saves the tutorial's position, so answering
        // "No" returns to the same step. Any other combination simply replaces the current dialog.
        if (index == 6 && messageIdx == 1) {
            messagesList.Add(new Vector2(messageIdx, conversationIdx));
        }

        resumeAfterMessage = resumeAfter;
        mng.activeNotification = Enumerators.Notification.Normal;
        activeMessage = true;
        messageIdx = index;
        if (index == 0) {
            conversationIdx = 0;
        }

        nextPosition = new Vector2(0f, 234f);
        SetupMessage();
    }

    /// <summary>
    /// Opens a built-in dialog with supplied text, for indices that display notificationMessage. It
    /// always restarts conversationIdx at 0.
    /// </summary>
    public void ShowMessage(int index, string message, bool resumeAfter = true)
    {
        mng.Pause();

        resumeAfterMessage = resumeAfter;
        notificationMessage = message;
        mng.activeNotification = Enumerators.Notification.Normal;
        activeMessage = true;
        messageIdx = index;
        conversationIdx = 0;

        nextPosition = new Vector2(0f, 234f);
        SetupMessage();
    }

    /// <summary>
    /// Same as the text overload, and also stores both callbacks for indices 0 and 10.
    /// </summary>
    public void ShowMessage(int index, string message, messageDelegate primaryDelegate, messageDelegate secondaryDelegate, bool resumeAfter = true)
    {
        mng.Pause();

        resumeAfterMessage = resumeAfter;
        notificationMessage = message;
        mng.activeNotification = Enumerators.Notification.Normal;
        activeMessage = true;
        messageIdx = index;
        conversationIdx = 0;
        primaryAction = primaryDelegate;
        secondaryAction = secondaryDelegate;

        nextPosition = new Vector2(0f, 234f);
        SetupMessage();
    }

    /// <summary>
    /// Shows a random event as index 8. resumeAfterMessage is not set here, so it keeps the value
    /// from the previous dialog.
    /// </summary>
    public void ShowAction(RandomEvents.RandomEv randomEvent)
    {
        mng.Pause();

        eventRef = randomEvent;
        mng.activeNotification = Enumerators.Notification.Normal;
        activeMessage = true;
        messageIdx = 8;
        conversationIdx = 0;

        nextPosition = new Vector2(0f, 234f);
        SetupMessage();
    }

    /// <summary>
    /// Shows the outcome text of a random event as index 9. Like ShowAction, it keeps the previous
    /// resumeAfterMessage.
    /// </summary>
    public void ShowActionResult(string message)
    {
        mng.Pause();

        notificationMessage = message;
        mng.activeNotification = Enumerators.Notification.Normal;
        activeMessage = true;
        messageIdx = 9;
        conversationIdx = 0;

        nextPosition = new Vector2(0f, 234f);
        SetupMessage();
    }

    /// <summary>
    /// SetDialog calls this last, after the panel content and position are set.
    /// </summary>
    public void Show()
    {
        activeMessage = true;
        dialog.gameObject.SetActive(true);
    }

    /// <summary>
    /// Also sets the CanvasGroup on the Content child to alpha 0, and Show does not raise it again.
    /// activeNotification returns to None.
    /// </summary>
    public void Hide()
    {
        dialog.gameObject.SetActive(false);
        dialog.transform.FindChild("Content").GetComponent<CanvasGroup>().alpha = 0f;
        activeMessage = false;
        mng.activeNotification = Enumerators.Notification.None;
    }

    /// <summary>
    /// Closes the current dialog. If no dialog is stacked, it resumes play (unless previousScreen
    /// is Edit or the opener asked not to), resets both indices and hides. Otherwise it pops the
    /// most recently pushed entry, restores its indices and rebuilds that dialog without hiding.
    /// </summary>
    public void RemoveMessage()
    {
        if (messagesList.Count <= 0) {
            if (previousScreen != Enumerators.overScreen.Edit && resumeAfterMessage) {
                mng.Play(true);
            }
            messageIdx = 0;
            conversationIdx = 0;
            Hide();
        } else {
            // Last in, first out: the top entry holds the dialog that was interrupted most
            // recently.
            messageIdx = (int)messagesList[messagesList.Count -1].x;
            conversationIdx = (int)messagesList[messagesList.Count -1].y;
            messagesList.RemoveAt(messagesList.Count - 1);
            SetupMessage();
        }
    }
}
