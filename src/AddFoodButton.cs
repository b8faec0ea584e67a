using UnityEngine;

/// <summary>
/// The button of a food display slot: hover visuals, and a click picks the slot for a food.
/// </summary>
public class AddFoodButton : MonoBehaviour {
	public Material hoverMat;
	Material[] originalMat;
	Manager mng;

	void Start () {
		mng = GameObject.Find("Manager").GetComponent<Manager>();
		originalMat = GetComponent<Renderer>().sharedMaterials;
	}

	/// <summary>Highlights the slot with the hover material, as HoverShader does.</summary>
	public void SetHover()
	{
		GetComponent<Renderer>().material = hoverMat;
	}

	public void SetNormal()
	{
		GetComponent<Renderer>().materials = originalMat;
	}

	/// <summary>
	/// A click on the slot while the food camera shows it picks the slot; the click that opened the
	/// camera (justSet) is ignored.
	/// </summary>
	void OnMouseOver () {
		if (Input.GetMouseButtonDown (0) && mng.foodCameraEnabled && mng.activeScreen == Enumerators.overScreen.None && !mng.stationConfig.foodManager.justSet) {
			mng.stationConfig.foodManager.SelectItem (this);
		}
	}
}
