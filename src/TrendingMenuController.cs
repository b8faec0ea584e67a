using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shows the current season, the trending drink and the top five drinks and food, checked every
/// frame.
/// </summary>
public class TrendingMenuController : MonoBehaviour {

	private Manager mng;

	public Image seasonColor;
	public Image seasonImage;
	public Text seasonName;
	public Text seasonDescription;


	public Text trendingDrink;
	public Image trendingPreview;
	private CommonObjects.AssetTuple currentTrending = new CommonObjects.AssetTuple();

	private List<Manager.Drink> topDrinks;
	private List<Manager.Food> topFood;

	public GameObject[] drinksSlots;
	public GameObject[] foodSlots;

	// Use this for initialization
	void Start () {
		GetManager();
	}

	/// <summary>
	/// Gets the manager from the scene.
	/// </summary>
	void GetManager(){
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}

	// Update is called once per frame
	void Update () {
		CreateItems();
	}

	/// <summary>
	/// Creates ingredient, drink and food items
	/// </summary>
	public void CreateItems(){
		if (!mng){
			GetManager();
		}

		//Set active season
		seasonColor.sprite = mng.seasons[CommonHelpers.GetSeasonIndex(mng.currentSeason)].background;
		seasonImage.sprite = mng.seasons[CommonHelpers.GetSeasonIndex(mng.currentSeason)].logo;
		seasonName.text = mng.seasons[CommonHelpers.GetSeasonIndex(mng.currentSeason)].name;
		seasonDescription.text = mng.seasons[CommonHelpers.GetSeasonIndex(mng.currentSeason)].description;

		//Get top drinks and food (to update it)
		List<Manager.Drink> tmpList = mng.GetTopDrinks();
		List<Manager.Food> tmpListFood = mng.GetTopFood();

		//Refresh top drinks
		if (tmpList != topDrinks){
			topDrinks = tmpList;

			// Five slots are always visited; slots beyond the list length are hidden.
			for (int i = 0; i < 5; i++){
				if (i < topDrinks.Count){
					//Enable slot
					drinksSlots[i].SetActive(true);
					drinksSlots[i].GetComponent<Image>().sprite = AssetManager.CreateDrinkPreview(topDrinks[i].assetId);
					drinksSlots[i].transform.FindChild("Text").GetComponent<Text>().text = (i+1) + "." + topDrinks[i].name;
				}
				else{
					//Disable slot
					drinksSlots[i].SetActive(false);
				}
			}
		}

		//Refresh top food
		if (tmpListFood != topFood){
			topFood = tmpListFood;

			for (int i = 0; i < 5; i++){
				if (i < topFood.Count){
					//Enable slot
					foodSlots[i].SetActive(true);
					foodSlots[i].GetComponent<Image>().sprite = AssetManager.CreatePreview(topFood[i].assetId);
					foodSlots[i].transform.FindChild("Text").GetComponent<Text>().text = (i+1) + "." + topFood[i].name;
				}
				else{
					//Disable slot
					foodSlots[i].SetActive(false);
				}
			}
		}

		//Get trending drink
		if (currentTrending.assetId != mng.trendingMng.trendingDrink.assetId){
			//Drink has changed
			if (mng.trendingMng.trendingDrink.assetId != string.Empty){
				//There's a trending drink
				currentTrending = mng.trendingMng.trendingDrink;

				trendingPreview.sprite = AssetManager.CreateDrinkPreview(mng.trendingMng.trendingDrink.assetId);
				trendingDrink.text = mng.trendingMng.trendingDrink.name;
			}
			else{
				//There's no trending drink
				currentTrending = mng.trendingMng.trendingDrink;
				trendingPreview.sprite = AssetManager.CreatePreview("CupIcon");
				trendingDrink.text = "No trending drinks.";
			}
		}
	}
}
