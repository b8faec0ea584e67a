/*
 * Builds the scrolling supply lists of the manager menu: one for coffee bean batches and one for
 * food crates, each headed by rows for orders still pending. CreateItems, with or without a screen
 * index, clears both panels and rebuilds only the active one from the Manager's availableBatches,
 * foodOrders and pendingSupplies lists. Pending rows go first and stock slots after them, placed
 * by a running vertical offset. The order buttons hand off to the SupplyScreenController on the
 * Manager's supplyScreen, setting the Manager's activeScreen first because that screen compares
 * against it. During the tutorial, two conversation steps are advanced from here through the
 * notification manager.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Collections.Generic;

public class SupplyMenuController : MonoBehaviour
{
	//BEAN PANEL
	public GameObject beansPanel;
	/// <summary>
	/// Instantiated once per available batch; its root needs a BatchControllerUI and children named
	/// Use, Name, Freshness, Previews, Plus, Quantity and the three roast markers.
	/// </summary>
	public GameObject batchSlotPrefab;
  public Transform beanScrollbar;

  //FOOD PANEL
  public GameObject foodPanel;
  /// <summary>
  /// Instantiated once per food crate; its root needs a CrateControllerUI and the same children as
  /// the batch slot, without roast markers.
  /// </summary>
  public GameObject foodSlotPrefab;
  public Transform foodScrollbar;

  //SupplyRemaining
  public GameObject supplyRemainingPrefab;

	//ACTIVE SCREEN
	private int activeScreen;

	//MANAGER
	Manager mng;

	//BEAN TEXTS
	public Text orderBeanEmpty;
	public Text orderBean;

	//FOODS TEXTS
	public Text orderFoodEmpty;
	public Text orderFood;

	//PANEL ORIGINAL SIZE
	float originalBeanPanelHeight = -1;
	float originalFoodPanelHeight = -1;

	//START
	void Start()
  {
		GetManager ();
	}
  
	//UPDATE
	void Update()
  {
	}

	//GET MANAGER REFERENCE
	void GetManager()
  {
		mng = GameObject.Find("Manager").GetComponent<Manager>();
  }

	//ORDER COFFEE
	public void OrderCoffee()
	{
		// While the tutorial runs, the coffee order screen opens only at the one conversation step
		// that expects it, and that step is advanced first; any other click does nothing.
		if (mng.onTutorial) {
			if (mng.notificationMng.messageIdx == 1 && mng.notificationMng.conversationIdx == 16) {
				mng.notificationMng.ClickPrimary ();
				// activeScreen is set before the screen is shown because SupplyScreenController
				// closes itself whenever the Manager's activeScreen differs from the screen it was
				// given.
				mng.activeScreen = Enumerators.overScreen.Supply;
				//OPEN SUPPLY SCREEN
				mng.supplyScreen.SetActive(true);
				mng.supplyScreen.GetComponent<SupplyScreenController>().ShowSupplyScreen(mng.activeScreen);
			} 
		} else {
			mng.activeScreen = Enumerators.overScreen.Supply;
			//OPEN SUPPLY SCREEN
			mng.supplyScreen.SetActive(true);
			mng.supplyScreen.GetComponent<SupplyScreenController>().ShowSupplyScreen(mng.activeScreen);
		}

	}

	//ORDER FOOD
	public void OrderFood()
	{
		// Unlike OrderCoffee, the food screen opens whatever the tutorial state.
		mng.activeScreen = Enumerators.overScreen.SupplyFood;

		//OPEN SUPPLY SCREEN
		mng.supplyScreen.SetActive(true);
		mng.supplyScreen.GetComponent<SupplyScreenController>().ShowSupplyScreen(mng.activeScreen);
	}

	//CREATE BUTTONS
	public void CreateItems()
	{
    if (!mng)
      GetManager ();

		// Records in the Manager that the supply page of the manager menu is the one showing.
		mng.activeManagerMenuScreen = Enumerators.managerMenuSupplyScreen.Supply;

		//DESTROY PREVIOUS
		foreach (Transform child in beansPanel.transform)
    {
			Destroy(child.gameObject);
		}

		//DESTROY PREVIOUS
		foreach (Transform child in foodPanel.transform)
		{
			Destroy(child.gameObject);
		}

		if (activeScreen == 0) {
			if (mng.onTutorial) {
				// Opening the bean list at this tutorial step advances the conversation.
				if (mng.notificationMng.messageIdx == 1 && mng.notificationMng.conversationIdx == 15) {
					mng.notificationMng.ClickPrimary ();
				} 
			} 
			CreateBeanItems ();
		} else {			
			CreateFoodItems ();
		}
	}

	//Create item lists
	public void CreateItems(int screen)
	{
		// Stores the screen so that later parameterless CreateItems calls rebuild the same list.
		activeScreen = screen;

		if (!mng)
			GetManager ();

		mng.activeManagerMenuScreen = Enumerators.managerMenuSupplyScreen.Supply;

		//DESTROY PREVIOUS
		foreach (Transform child in beansPanel.transform)
		{
			Destroy(child.gameObject);
		}

		//DESTROY PREVIOUS
		foreach (Transform child in foodPanel.transform)
		{
			Destroy(child.gameObject);
		}

		if (activeScreen == 0) {
			if (mng.onTutorial) {
				if (mng.notificationMng.messageIdx == 1 && mng.notificationMng.conversationIdx == 15) {
					mng.notificationMng.ClickPrimary ();
				}
			} 
			CreateBeanItems ();
		} else {
			CreateFoodItems ();
		}
	}

	//CREATE BEAN ITEMS
	public void CreateBeanItems()
	{
      try {
        if (originalBeanPanelHeight == -1)
          originalBeanPanelHeight = beansPanel.GetComponent<RectTransform> ().sizeDelta.y;

			//SAVE SUPPLY REMAINING
			List<Manager.SupplyOrder> pending = mng.pendingSupplies.FindAll((Manager.SupplyOrder x) => x.type == Enumerators.supplyType.Bean);

        // The empty notice is hidden and the order button shown as soon as there is stock or a
        // pending order.
        if (mng.availableBatches.Count > 0 || pending.Count > 0)
        {
          base.transform.FindChild ("BeanGroup").FindChild ("Mask").FindChild ("Empty").gameObject.SetActive (false);
          base.transform.FindChild ("BeanGroup").FindChild ("OrderButton").gameObject.SetActive (true);
        } else {
          base.transform.FindChild ("BeanGroup").FindChild ("Mask").FindChild ("Empty").gameObject.SetActive (true);
          base.transform.FindChild ("BeanGroup").FindChild ("OrderButton").gameObject.SetActive (false);
        }

			// Each batch slot takes 215 units and each pending row 40; for example, 2 batches and
			// 1 pending order need 470.
			float requiredHeight = (mng.availableBatches.Count * 215) + (pending.Count * 40);

			// The panel never shrinks below its captured design height: with 470 needed and 400
			// original it becomes 470, and with 300 needed it stays 400.
			beansPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(beansPanel.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(requiredHeight, originalBeanPanelHeight));

      // The scrollbar is shown only when the content exceeds the design height, and its value is
      // reset to 1 on each rebuild.
      if (requiredHeight > originalBeanPanelHeight)
      {
        beanScrollbar.gameObject.SetActive(true);
        beanScrollbar.GetComponent<Scrollbar>().value = 1f;
      } else
      {
        beanScrollbar.gameObject.SetActive(false);
      }

			//INITIAL OFFSET
			float offset = 0;

			//CREATE SUPPLY REMAINING
			for (int i = 0; i < pending.Count; i++)
			{
				CreateSupplyRemaining (pending [i], offset);
				// Pending rows are 34 high, so stepping by 40 leaves 6 units between them.
				offset += 40;
			}

			//CREATE BUTTONS
			for (int i = 0; i < mng.availableBatches.Count; i++)
			{
				//CREATE SLOTS
				CreateSlot(mng.availableBatches[i], i, offset);
				// A slot is 204 high, so stepping by 215 leaves an 11-unit gap between slots.
				offset += 215;
			}
      } catch (Exception e)
      {
        // Any exception while building the bean list is reported with its message and stack trace,
        // and then the application is asked to quit.
        ExceptionHandling.ReportCrash(string.Format("{0}: {1}", "Exception", e.Message), e.StackTrace);
        Application.Quit();
      }
	}

	//CREATE FOOD ITEMS
	public void CreateFoodItems()
	{
    if (originalFoodPanelHeight == -1)
      originalFoodPanelHeight = foodPanel.GetComponent<RectTransform>().sizeDelta.y;

		//SAVE SUPPLY REMAINING
		List<Manager.SupplyOrder> pending = mng.pendingSupplies.FindAll((Manager.SupplyOrder x) => x.type == Enumerators.supplyType.Food);

    if (mng.foodOrders.Count > 0 || pending.Count > 0)
    {
      base.transform.FindChild ("FoodGroup").FindChild ("Mask").FindChild ("Empty").gameObject.SetActive (false);
      base.transform.FindChild ("FoodGroup").FindChild ("OrderButton").gameObject.SetActive (true);
    } else {
      base.transform.FindChild ("FoodGroup").FindChild ("Mask").FindChild ("Empty").gameObject.SetActive (true);
      base.transform.FindChild ("FoodGroup").FindChild ("OrderButton").gameObject.SetActive (false);
    }

		// Same layout rule as the bean list: 215 per crate and 40 per pending order.
		float requiredHeight = (mng.foodOrders.Count * 215) + (pending.Count * 40);

		foodPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(foodPanel.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(requiredHeight, originalFoodPanelHeight));

    if (requiredHeight > originalFoodPanelHeight)
    {
      foodScrollbar.gameObject.SetActive(true);
      foodScrollbar.GetComponent<Scrollbar>().value = 1f;
    } else
    {
      foodScrollbar.gameObject.SetActive(false);
    }

		//INITIAL OFFSET
		float offset = 0;

		//CREATE SUPPLY REMAINING
		for (int i = 0; i < pending.Count; i++)
		{
			CreateSupplyRemaining(pending[i], offset);
			offset += 40;
		}

		//CREATE FOODS
		for (int i = 0; i < mng.foodOrders.Count; i++)
		{
			//CREATE SLOTS
			CreateFoodSlot(mng.foodOrders[i], i, offset);
			offset += 215;
		}
	}

	//CREATE SLOTS
	private void CreateSlot(Manager.CoffeeBatch batch, int index, float offset)
	{
		
		//CREATE BUTTON
		GameObject button = GameObject.Instantiate (batchSlotPrefab);

		//SET ITEM REFERENCE
		button.GetComponent<BatchControllerUI>().index = index;

		//SET ITEM INFO
		button.GetComponent<BatchControllerUI> ().batch = batch;

		//ACTIVE IN USE
		if (batch.brewer > 0 || batch.espresso > 0)
			button.transform.FindChild ("Use").gameObject.SetActive (true);

    // A null roast is skipped because a Dictionary lookup throws on a null key; a roast outside
    // the three names leaves every roast marker hidden.
    if (batch.bean.roast != null)
    {
      Dictionary<string, int> roastIndices = new Dictionary<string, int>(3)
      {
        {"Blonde", 0},
        {"Medium", 1},
        {"Dark", 2},
      };

      int roastIndex;

      if (roastIndices.TryGetValue(batch.bean.roast, out roastIndex))
      {
        switch (roastIndex)
        {
          case 0:
            button.transform.FindChild("Blonde").gameObject.SetActive(true);
            break;
          case 1:
            button.transform.FindChild("Medium").gameObject.SetActive(true);
            break;
          case 2:
            button.transform.FindChild("Dark").gameObject.SetActive(true);
            break;
        }
      }
    }

    //DESCRIPTION
    button.transform.FindChild ("Name").GetComponent<Text> ().text = batch.bean.name;

		//FRESHNESS SAZONAL
		if (batch.freshness >= 60)
			button.transform.FindChild ("Freshness").FindChild ("Fresh").GetComponent<Text> ().text = "Fresh";
		else if (batch.freshness >= 30)
			button.transform.FindChild ("Freshness").FindChild ("Fresh").GetComponent<Text> ().text = "OK";
		else
			button.transform.FindChild ("Freshness").FindChild ("Fresh").GetComponent<Text> ().text = "OLD";

		//FRESHNESS BAR
		button.transform.FindChild ("Freshness").FindChild ("Arrow").GetComponent<RectTransform>().anchoredPosition = new Vector2(batch.freshness * 2, -41f);

    //PREVIEW UNITS
    for (int i = 0; i < Mathf.Min(5, batch.quantity); i++)
    {
      // Up to five previews, Preview0 to Preview4, get the bean's preview sprite; quantity 8 shows
      // five previews and a +3 label.
      button.transform.FindChild("Previews").FindChild("Preview" + i).GetComponent<Image>().sprite = batch.bean.preview;
      button.transform.FindChild("Previews").FindChild("Preview" + i).gameObject.SetActive(true);
    }

    //+STUFF
    if (batch.quantity > 5)
      button.transform.FindChild("Plus").GetComponent<Text>().text = "+" + (batch.quantity - 5);
    else
      button.transform.FindChild("Plus").GetComponent<Text>().text = string.Empty;

    // The bracketed figure is the batch's cups, not its quantity.
    button.transform.FindChild("Quantity").GetComponent<Text>().text = "(" + batch.cups + ")";

		//SET BUTTON
		button.transform.SetParent(beansPanel.transform, false);

		//SET POSITION
		button.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, 204);

	}

	//CREATE FOOD SLOTS
	private void CreateFoodSlot(Manager.FoodCrate crate, int index, float offset)
	{
		//CREATE BUTTON
		GameObject button = GameObject.Instantiate (foodSlotPrefab);

		//SET ITEM REFERENCE
		button.GetComponent<CrateControllerUI>().index = index;

		//SET ITEM INFO
		button.GetComponent<CrateControllerUI> ().crate = crate;

		//ACTIVE IN USE
		if (crate.active)
			button.transform.FindChild ("Use").gameObject.SetActive (true);

		//DESCRIPTION
		button.transform.FindChild ("Name").GetComponent<Text> ().text = "Food Crate";

		//FRESHNESS SAZONAL
		if (crate.freshness >= 60)
			button.transform.FindChild ("Freshness").FindChild("Fresh").GetComponent<Text> ().text = "Fresh";
		else if (crate.freshness >= 30)
			button.transform.FindChild ("Freshness").FindChild ("Fresh").GetComponent<Text> ().text = "OK";
		else
			button.transform.FindChild ("Freshness").FindChild ("Fresh").GetComponent<Text> ().text = "OLD";

		//FRESHNESS BAR
		button.transform.FindChild ("Freshness").FindChild ("Arrow").GetComponent<RectTransform>().anchoredPosition = new Vector2(crate.freshness * 2, -41f);

		//PREVIEW UNITS
		for (int i = 0; i < Mathf.Min(5, crate.quantity); i++)
		{
			// Food previews are only switched on and keep the prefab's images; quantity 7 enables
			// five and writes +2.
			button.transform.FindChild ("Previews").FindChild ("Preview" + i).gameObject.SetActive (true);
		}

		//+STUFF
		if (crate.quantity > 5)
			button.transform.FindChild ("Plus").GetComponent<Text> ().text = "+" + (crate.quantity - 5);
		else
			button.transform.FindChild ("Plus").GetComponent<Text> ().text = string.Empty;

		// Shows the crate's servings in brackets, not its quantity.
		button.transform.FindChild ("Quantity").GetComponent<Text> ().text = "(" + crate.servings + ")";

		//SET BUTTON
		button.transform.SetParent(foodPanel.transform, false);

		//SET POSITION
		button.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, 204);

	}

	/// <summary>
	/// Adds one 34-unit-high row for a pending order to the panel that matches its type, at the
	/// given top offset.
	/// </summary>
	private void CreateSupplyRemaining(Manager.SupplyOrder order, float offset)
	{
		//CREATE BUTTON
		GameObject button = GameObject.Instantiate (supplyRemainingPrefab);

		//SET ITEM INFO
		button.GetComponent<SupplyRemainingControllerUI>().order = order;

		switch (order.type) {
		case Enumerators.supplyType.Bean:
			//SET BUTTON
			button.transform.SetParent(beansPanel.transform, false);
			break;
		case Enumerators.supplyType.Food:
			//SET BUTTON
			button.transform.SetParent(foodPanel.transform, false);
			break;
		}

		//SET POSITION
		button.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, offset, 34);
	}
}
