using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup for naming the shop and picking its logo from a five-column grid.
/// </summary>
public class NameLogoController : MonoBehaviour {

	public GameObject itemsPanel;
	public ToggleGroup itemsPanelToggle;
	public GameObject logoPrefab;
	public Transform scrollbar;

	private Manager mng;
	private float originalItemsPanelHeight = -1;

	private bool close;

	public InputField nameInput;
	public int activeLogoIndex;

	public CanvasGroup canvas;

	// Use this for initialization
	void Start () {
		GetManager();
	}
	
	// Update is called once per frame
	void Update () {
		// Closes itself when the manager's active screen stops being Name.
		if (mng.activeScreen != Enumerators.overScreen.Name){
			Close();
		}

		if (close){
			close = false;
			canvas.alpha = 0;
			gameObject.SetActive(false);

			// Only clear the active screen if it still belongs to this popup.
			if (mng.activeScreen == Enumerators.overScreen.Name){
				mng.activeScreen = Enumerators.overScreen.None;
			}
		}
	}

	/// <summary>
	/// Gets the manager from the scene.
	/// </summary>
	void GetManager(){
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}
	
	/// <summary>
	/// Opens with the current name and logo selected.
	/// </summary>
	public void Show(string name, int brandingIdx){
		nameInput.text = name;
		activeLogoIndex = brandingIdx;
		CreateItems(brandingIdx);
	}

	/// <summary>
	/// Creates the items in the upgrates panel.
	/// </summary>
	private void CreateItems(int activeBranding){
		if (!mng){
			GetManager();
		}
		
		if (originalItemsPanelHeight == -1f){
			originalItemsPanelHeight = itemsPanel.GetComponent<RectTransform>().sizeDelta.y;
		}
		
		//Destroy all children first
		foreach (Transform child in itemsPanel.transform){
			Destroy(child.gameObject);
		}
		
		//Resize panel depending on items (110 is slot width and height)
		float tmpHeight = ((mng.logosTextures.Count + 4) / 5)*110;
		itemsPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(
			itemsPanel.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(tmpHeight, originalItemsPanelHeight));
		
		//Activate scrollbar if necessary
		if (tmpHeight > originalItemsPanelHeight){
			scrollbar.gameObject.SetActive(true);
			scrollbar.GetComponent<Scrollbar>().value = 1f;
		}
		else{
			scrollbar.gameObject.SetActive(false);
		}

		int offsetX = 0;
		int offY = 0;

		//Create items
		for (int i = 0; i < mng.logosTextures.Count; i++){
			// Logo i sits at column i mod 5 and row i / 5, each cell 110 apart; logo 7 lands at
			// (220, -110).
			offsetX = (i % 5) * 110;
			offY = (i / 5) * -110;
			CreateSlot(mng.logosTextures[i], i, activeBranding, offsetX, offY);
		}
	}

	/// <summary>
	/// Creates a slot for each logo.
	/// </summary>
	/// <param name="logo">Logo image.</param>
	private void CreateSlot(Sprite logo, int index, int activeIndex, int xOffset, int yOffset){
		GameObject tmpSlot = Instantiate(logoPrefab);

		tmpSlot.transform.FindChild("Background").GetComponent<Image>().sprite = logo;
		tmpSlot.GetComponent<LogoControllerUI>().index = index;
		tmpSlot.GetComponent<LogoControllerUI>().controller = this;

		Toggle tmpToggle = tmpSlot.transform.GetComponent<Toggle>();
		// Sharing one toggle group keeps at most one logo selected.
		tmpToggle.group = itemsPanelToggle;

		if (activeIndex == index){
			//Select active logo
			tmpToggle.isOn = true;
		}
		
		tmpSlot.transform.SetParent(itemsPanel.transform, false);
		tmpSlot.GetComponent<RectTransform>().anchoredPosition = new Vector2(xOffset, yOffset);
	}

	/// <summary>
	/// Sets the brand.
	/// </summary>
	public void SetBrand(){
		//Set all names
		GameObject[] names = GameObject.FindGameObjectsWithTag("CoffeeName");
		for (int i = 0; i < names.Length; i++){
			names[i].GetComponent<TextMesh>().text = nameInput.text.Trim();
		}

		//Set the names in saving system
		if (mng.savingMng.activeProfile.companyName == string.Empty){
			mng.savingMng.activeProfile.companyName = nameInput.text.Trim();
		}
		mng.savingMng.activeCoffeeShop.coffeeShopName = nameInput.text.Trim();

		//Set image animation
		GameObject logo = GameObject.Find("Logo");
		// The chosen logo goes onto the world logo material, then the editing shader stores it as
		// its new original material.
		logo.GetComponent<Renderer>().material.SetTexture("_MainTex", mng.logosTextures[activeLogoIndex].texture);
		logo.GetComponent<EditShader>().RefreshOriginalMaterial();

		//Set image in saving system
		mng.brandingIndex = activeLogoIndex;
		mng.savingMng.activeCoffeeShop.brandingIndex = mng.brandingIndex;

		Close();
	}

	/// <summary>
	/// Close the popup.
	/// </summary>
	public void Close(){
		close = true;
	}
}
