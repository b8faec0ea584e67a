/*
 * Shows one, two or three food meshes under this object according to the manager's remaining food.
 * When the food is empty in food camera mode, it also draws a faded preview sprite above the
 * object.
 */
using UnityEngine;

public class FoodItem : MonoBehaviour {

	Manager mng;

	Transform food1;
	Transform food2;
	Transform food3;

	public Sprite foodSprite;

	int state = 3;

	int previewSize = 80;

	Camera refCamera;

	void Start () {
		mng = GameObject.Find("Manager").GetComponent<Manager>();

		// Expects the display camera as a child named DisplayCamera of the object three levels up.
		refCamera = transform.parent.parent.parent.FindChild("DisplayCamera").GetComponent<Camera>();

		food1 = transform.FindChild ("Food1");
		food2 = transform.FindChild ("Food2");
		food3 = transform.FindChild ("Food3");

	}
	
	void Update ()
	{
		// Bands are 40 or more for three meshes, 20 or more for two, 1 or more for one, and none
		// below that. For example, 25 gives state 2 with Food1 and Food2 on. state starts at 3 as
		// if all three meshes begin active, and SetActive runs only when the band changes.
		if (mng.remainingFood >= 40) {
			if (state != 3) {
				food1.gameObject.SetActive (true);
				food2.gameObject.SetActive (true);
				food3.gameObject.SetActive (true);

				state = 3;
			}
		} else if (mng.remainingFood >= 20) {
			if (state != 2) {
				food1.gameObject.SetActive (true);
				food2.gameObject.SetActive (true);
				food3.gameObject.SetActive (false);

				state = 2;
			}
		} else if (mng.remainingFood >= 1) {
			if (state != 1) {
				food1.gameObject.SetActive (true);
				food2.gameObject.SetActive (false);
				food3.gameObject.SetActive (false);

				state = 1;
			}
		} else {
			if (state != 0) {
				food1.gameObject.SetActive (false);
				food2.gameObject.SetActive (false);
				food3.gameObject.SetActive (false);

				state = 0;
			}
		}
	}

	void OnGUI () {
		if (mng.foodCameraEnabled && state == 0 && mng.activeScreen == Enumerators.overScreen.None && mng.activeNotification == Enumerators.Notification.None && !mng.notificationMng.popupsMng.PopupActive() && mng.storeRef.hidden) {
			Vector3 pos = refCamera.WorldToScreenPoint (transform.position);

			// Centres the preview horizontally on the item, flips y into GUI space and raises it
			// 130 scaled pixels.
			pos.x -= previewSize * 0.5f * mng.scale;
			pos.y = Screen.height - pos.y - 130f * mng.scale;

			GUI.color = new Color (1f, 1f, 1f, 0.7f);
			GUI.DrawTexture (new Rect(pos, new Vector2(previewSize * mng.scale, previewSize * mng.scale)), foodSprite.texture);

			GUI.color = new Color (1f, 1f, 1f);
		}
	}

}
