/*
 * Lists the drinks that can still be added, either to the menu in general or to a given menu, as
 * slots stacked from the top of a panel. The panel grows and shows a scrollbar when the slots need
 * more than its original height. CreateItems, reached through ShowScreen, filters the Manager's
 * drinks, sizes the panel and creates one slot per drink. RemoveSlotReference drops a slot and has
 * ReorderItems restack the rest. Update hides the overlay once the Manager's activeScreen moves
 * away from this screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AddDrinksController : MonoBehaviour
{
    /// <summary>
    /// Starts as -1 so the first CreateItems call can record the panel's authored height, which
    /// every later sizing uses as the minimum.
    /// </summary>
    private float originalItemsPanelHeight = -1;
    public GameObject itemsPanel;
    public GameObject drinkSlotPrefab;
    public Transform scrollbar;
    private Manager mng;

    private Enumerators.overScreen screen = Enumerators.overScreen.AddDrinks;

    private bool close;
    public CanvasGroup canvas;
    /// <summary>
    /// Vertical stride of a slot: slots sit every 184 units from the top, and the panel height is
    /// the slot count times this.
    /// </summary>
    private int itemHeight = 183 + 1;
    public GameObject emptyText;

    private List<GameObject> drinkSlots;

    private void Start()
    {
        GetManager();
    }

    private void GetManager()
    {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
    }

    private void Update()
    {
        // Close only raises the flag, so the block below hides the overlay in this same frame once
        // another screen takes over.
        if (mng.activeScreen != screen)
        {
            Close();
        }

        if (close)
        {
            close = false;
            canvas.alpha = 0;
            gameObject.SetActive(false);

            // This holds only when Close was called from outside while this screen was still
            // active, and control then goes back to the Manager screen.
            if (mng.activeScreen == screen && screen != Enumerators.overScreen.None)
            {
                mng.activeScreen = Enumerators.overScreen.Manager;
            }
        }
    }

    public void ShowScreen(Manager.DrinkMenu menuRef)
    {
        //Create the drink items
        CreateItems(menuRef);
    }

    public void ReorderItems()
    {
        float newSizeDeltaY = drinkSlots.Count * itemHeight;
        float scrollbarValue = scrollbar.GetComponent<Scrollbar>().value;

        // For example, 5 slots need 920 units, so with an original height of 600 the panel grows
        // to 920 and the scrollbar shows. Three slots (552) keep it at 600 with no scrollbar.
        // Unlike CreateItems, this leaves the scrollbar value as it was.
        itemsPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(itemsPanel.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(newSizeDeltaY, originalItemsPanelHeight));
        if (newSizeDeltaY > originalItemsPanelHeight)
        {
            scrollbar.gameObject.SetActive(true);
        }
        else
        {
            scrollbar.gameObject.SetActive(false);
        }

        //Reposition the remaining items
        int offset = 0;
        for (int i = 0; i < drinkSlots.Count; i++)
        {
            drinkSlots[i].GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, itemHeight);
            offset += itemHeight;
        }

        if (drinkSlots.Count > 0)
        {
            emptyText.SetActive(false);
        }
        else
        {
            emptyText.SetActive(true);
        }
    }

    public void CreateItems(Manager.DrinkMenu menuRef)
    {
        //Get the manager if not found
        if (!mng)
        {
            GetManager();
        }

        drinkSlots = new List<GameObject>();
        
        //Set the supply screen reference
        mng.activeManagerMenuScreen = Enumerators.managerMenuSupplyScreen.Drinks;

        //Resize the panel to have a maximum of X slots, otherwise add more and make it scrollable
        if (originalItemsPanelHeight == -1)
        {
            originalItemsPanelHeight = itemsPanel.GetComponent<RectTransform>().sizeDelta.y;
        }

        //Delete all the previous items from the Rector
        foreach (Transform slot in itemsPanel.transform)
        {
            // Unity defers Destroy to the end of the frame, so the old children can be removed
            // while iterating the panel's transform.
            Destroy(slot.gameObject);
        }

        //Filter the drinks that haven't already been added to the menu
        List<Manager.Drink> items = new List<Manager.Drink>();
        // With no menu, drinks flagged inMenu are skipped; with a menu, drinks whose assetId
        // already appears in that menu's drinks are skipped.
        if(menuRef == null)
        {
            items = mng.availableDrinks.FindAll(x => x.inMenu != true);
        }
        else
        {
            foreach(Manager.Drink d in mng.availableDrinks)
            {
                Manager.Drink drink = d;
                if(!menuRef.drinks.Exists(x => x.assetId == drink.assetId))
                {
                    items.Add(drink);
                }
            }
        }

        //Show/Hide "No drinks available" text
        if(items.Count > 0)
        {
            emptyText.SetActive(false);
        }
        else
        {
            emptyText.SetActive(true);
        }

        float newSizeDeltaY = items.Count * itemHeight;
        itemsPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(itemsPanel.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(newSizeDeltaY, originalItemsPanelHeight));
        if (newSizeDeltaY > originalItemsPanelHeight)
        {
            scrollbar.gameObject.SetActive(true);
            scrollbar.GetComponent<Scrollbar>().value = 1;
        }
        else
        {
            scrollbar.gameObject.SetActive(false);
        }

        //Create a slot for each available drink
        int offset = 0;
        for (int i = 0; i < items.Count; i++)
        {
            drinkSlots.Add(CreateSlot(items[i], i, offset, menuRef));
            offset += itemHeight;
        }
    }

    private GameObject CreateSlot(Manager.Drink drink, int index, float offset, Manager.DrinkMenu menuRef)
    {
        GameObject drinkSlot = Instantiate(drinkSlotPrefab);
        drinkSlot.GetComponent<DrinkControllerUI>().SetDrink(drink, index, menuRef, this);

        drinkSlot.transform.SetParent(itemsPanel.transform, false);
        drinkSlot.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, itemHeight);

        return drinkSlot;
    }

    public void RemoveSlotReference(GameObject slot)
    {
        // The slot leaves the list before Destroy, so ReorderItems restacks only the remaining
        // slots and closes the gap.
        drinkSlots.Remove(slot);
        Destroy(slot);

        //Reorder
        ReorderItems();
    }

    public void Close()
    {
        close = true;
    }
}
