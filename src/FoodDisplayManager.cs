/*
 * Lets the player click this display to enter a food camera mode, where hovering a slot button
 * highlights it and hovering placed food shows a Remove button. SelectItem stores the clicked slot
 * button and opens the food screen. AssignFood then records the choice in the manager's foodSlots,
 * spawns the prefab under the slot and hides the button, and Remove undoes all three. GoBack
 * leaves the mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FoodDisplayManager : MonoBehaviour {

	public GameObject outline;

	public GameObject displayCamera;

	Manager mng;

	public GUIStyle removeButton;

	AddFoodButton hoverFoodButton;

	public bool justSet;

	float scale = 1f;

	AddFoodButton foodButton;

	Vector2 scrollPos = new Vector2(0f, 0f);

	Transform foodItem;

	/// <summary>
	/// Each is a single-bit mask, so each raycast below hits colliders on that one layer only.
	/// </summary>
	LayerMask maskFoodSlot = 16384; //in 14
	LayerMask maskFood = 32768; //in 15


	void Awake () {
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}

	void Start () {
		// Scales GUI sizes from a 768-pixel-high reference. At 1080 pixels high, scale is about
		// 1.41, so a font size of 20 becomes 28 after the int cast.
		scale = Screen.height / 768f;

		removeButton.fontSize = (int)(removeButton.fontSize *scale);
	}

	void Update () {

		if (displayCamera) {
			// A slot selection still pending with no overlay open means the food screen closed
			// without a choice, so the selection is dropped. This also lets hovering resume in the
			// same frame.
			if (foodButton && mng.activeScreen == Enumerators.overScreen.None) {
				Reset ();
			}

			if (mng.foodCameraEnabled && mng.activeScreen == Enumerators.overScreen.None && mng.activeNotification == Enumerators.Notification.None && mng.storeRef.hidden && !foodButton) {
				Ray ray = displayCamera.GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit, 100, maskFoodSlot.value)) {
					AddFoodButton button = hit.transform.GetComponent<AddFoodButton>();

					// The highlight is swapped only when the ray hits a different button, so
					// SetHover and SetNormal are not called every frame for the same one.
					if (hoverFoodButton != null) {
						if (hoverFoodButton != button) {
							hoverFoodButton.SetNormal();
							hoverFoodButton = button;
							hoverFoodButton.SetHover();
						}
					} else {
						hoverFoodButton = button;
						hoverFoodButton.SetHover();
					}
				} else if (hoverFoodButton != null) {
					hoverFoodButton.SetNormal();
					hoverFoodButton = null;
				}

				if (Physics.Raycast(ray, out hit, 100, maskFood.value)) {
					foodItem = hit.transform;
				} else
					foodItem = null;

			} else {
				foodItem = null;
				if (hoverFoodButton != null) {
					hoverFoodButton.SetNormal();
					hoverFoodButton = null;
				}
			}
		}
	}

	public void AssignFood (Manager.Food food) {
		// Needs foodButton from SelectItem, and throws if it is null. The instance is parented to
		// the slot, which OnGUI relies on when it reads foodItem.parent to find the slot to clear.
		mng.foodSlots.Add(new Manager.FoodSlotConfig(new CommonObjects.AssetTuple(food.assetId, food.name), foodButton.transform.parent.GetComponent<FoodSlot>().slot));
		GameObject foodInst = (GameObject)Instantiate (Resources.Load ("Food/" + food.assetId, typeof(GameObject)));
		foodInst.transform.position = foodButton.transform.position;
		foodInst.transform.parent = foodButton.transform.parent;
		foodInst.transform.localEulerAngles = Vector3.zero;
		foodButton.gameObject.SetActive (false);

		Reset ();
		mng.activeScreen = Enumerators.overScreen.None;
	}

	void OnGUI () {
		if (Input.GetMouseButtonUp (0) && justSet) {
			justSet = false;
		}

		if (foodItem) {
			// Screen points have their origin at the bottom left and GUI rects at the top left, so
			// y is flipped. The 140 by 55 button is centred horizontally on the food.
			Vector3 pos = displayCamera.GetComponent<Camera> ().WorldToScreenPoint (foodItem.position);
			if (GUI.Button (new Rect (pos.x - 70f * scale, Screen.height - pos.y - 22f * scale, 140f * scale, 55f * scale), "Remove", removeButton)) {
				Transform foodSlot = foodItem.parent;
				FoodSlot slot = foodSlot.GetComponent<FoodSlot>();

				for (int i = 0; i < mng.foodSlots.Count; i++) {
					if (mng.foodSlots[i].slot == slot.slot) {
						mng.foodSlots.RemoveAt(i);
						break;
					}
				}

				Destroy (foodItem.gameObject);
				foodItem = null;

				foodSlot.FindChild("AddFoodButton").gameObject.SetActive (true);
			}
		}
	}

	public void GoBack () {
		Reset ();

		displayCamera.SetActive (false);
		mng.foodCameraEnabled = false;
		mng.storeRef.ActivateTabs ();
	}

	void Reset () {
		foodButton = null;
	}
	
	void OnMouseOver () {
		if (Input.GetMouseButtonDown (0) && mng.activeScreen == Enumerators.overScreen.None && 
			!mng.foodCameraEnabled && !EventSystem.current.IsPointerOverGameObject ()) {
			mng.storeRef.Hide ();
			mng.storeRef.DeactivateTabsMode ("TabFood");
			mng.foodCameraEnabled = true;
			outline.SetActive (false);
			justSet = true;

			displayCamera.SetActive (true);
		}
	}

	void OnMouseEnter () {
		if (mng.activeScreen == Enumerators.overScreen.None && !mng.foodCameraEnabled && !EventSystem.current.IsPointerOverGameObject ()) {
			outline.SetActive (true);
		}
	}

	void OnMouseExit () {
		outline.SetActive (false);
	}

	public void SelectItem (AddFoodButton foodB) {
		foodButton = foodB;

		mng.activeScreen = Enumerators.overScreen.Food;
		mng.foodScreen.SetActive (true);
		mng.foodScreen.GetComponent<FoodManagerController> ().CreateItems ();
	}
}
