/*
 * Runs a two-step welcome popup. In step 0 the player enters the coffee shop name, and Continue is
 * enabled only while the trimmed input is not empty. SetCoffeeShopName stores the name and moves
 * on to the logo grid. When the manager's showWelcome flag is false, the next Update reactivates
 * the main UI and hides this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeUIController : MonoBehaviour {

	public InputField nameInput;
	public Button continueButton;
	public GameObject step1;
	public GameObject step2;

	public GameObject logoPrefab;
	public Transform itemsPanel;

	private Manager mng;
	
	private int step = 0;
	private bool close;

	// Use this for initialization
	void Start () {
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}
	
	// Update is called once per frame
	void Update () {
		if (step == 0){
			if (nameInput.text.Trim() != string.Empty){
				continueButton.interactable = true;
			}
			else{
				continueButton.interactable = false;
			}
		}

		if (!mng.showWelcome){
			close = true;
		}

		if (close){
			close = false;
			mng.mainUI.SetActive(true);
			gameObject.SetActive(false);
		}
	}
	
	public void SetCoffeeShopName(){
		GameObject[] names = GameObject.FindGameObjectsWithTag("CoffeeName");
		for (int i = 0; i < names.Length; i++){
			names[i].GetComponent<TextMesh>().text = nameInput.text.Trim();
		}

		// The profile's company name is taken from the shop name only while it is still empty. The
		// shop name itself is always overwritten.
		if (mng.savingMng.activeProfile.companyName == string.Empty){
			mng.savingMng.activeProfile.companyName = nameInput.text.Trim();
		}
		mng.savingMng.activeCoffeeShop.coffeeShopName = nameInput.text.Trim();

		NextStep();
	}

	private void NextStep(){
		step++;
		step1.SetActive(false);
		step2.SetActive(true);

		LoadBranding();
	}

	private void LoadBranding(){
		int offsetX = 0;
		int offY = 0;
		for (int i = 0; i < mng.logosTextures.Count; i++){
			// Logos are laid out in four columns of 110 units, with rows going down, so logo 5
			// lands at (110, -110).
			offsetX = (i % 4) * 110;
			offY = (i / 4) * -110;

			GameObject tmpObj = Instantiate(logoPrefab);
			tmpObj.GetComponent<LogoUI>().index = i;
			tmpObj.GetComponent<Image>().sprite = mng.logosTextures[i];

			tmpObj.transform.SetParent(itemsPanel, false);
			tmpObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, offY);
		}
	}
}
