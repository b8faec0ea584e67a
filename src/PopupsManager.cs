/*
 * Queues popups and shows them one at a time on a small or a big panel. AddPopup and AddBigPopup
 * append to a first-in first-out list. Each frame, Update starts the head of the list only when
 * neither panel is active, so a popup waits until the current one has been closed elsewhere.
 * StartPopup fills the chosen panel, starts any attached effect through the Manager, and removes
 * the popup from the queue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupsManager : MonoBehaviour
{
	private Manager mng;
	public List<Popup> popups;

	[Header("Popups")]
	public GameObject popupGO;
	public Text titleBase;
	public Text titleOverlay;
	public Text popupText;
	public Image preview;

	[Header("BigPopups")]
	public GameObject bigPopupGO;
	public Text bigTitleBase;
	public Text bigTitleOverlay;
	public Text bigPopupText;
	public Image bigPreview;

	/// <summary>
	/// The list is created here, so popups can only be added after Start has run.
	/// </summary>
	private void Start () {
		mng = GameObject.Find("Manager").GetComponent<Manager>();
		popups = new List<Popup>();
	}

	private void Update () {
		if (!popupGO.activeInHierarchy && !bigPopupGO.activeInHierarchy && popups.Count > 0) {
			StartPopup(popups[0]);
		}
	}

	public bool PopupActive()
	{
		return popupGO.activeInHierarchy || bigPopupGO.activeInHierarchy;
	}

	public void AddPopup(string title, string text, Enumerators.Effects effect = Enumerators.Effects.None)
	{
		popups.Add(new Popup(title, text, effect, null, PopupType.Small));
	}

	public void AddPopup(string title, string text, Sprite preview, Enumerators.Effects effect = Enumerators.Effects.None)
	{
		popups.Add(new Popup(title, text, effect, preview, PopupType.Small));
	}
	public void AddBigPopup(string title, string text, Sprite preview, Enumerators.Effects effect = Enumerators.Effects.None)
	{
		popups.Add(new Popup(title, text, effect, preview, PopupType.Big));
	}

	private void StartPopup(Popup popup)
	{
		if (popup.preview == null) {
			if (popup.type == PopupType.Small) {
				preview.gameObject.SetActive(false);
				// Without a preview, the text stretches to 10 units from the left. With a preview,
				// the small-popup branch moves it to 105 to leave room for the image.
				popupText.GetComponent<RectTransform>().offsetMin = new Vector2(10, 10);
			} else 
				bigPreview.gameObject.SetActive(false);
		} else {
			if (popup.type == PopupType.Small) {
				preview.sprite = popup.preview;
				preview.gameObject.SetActive(true);
				popupText.GetComponent<RectTransform>().offsetMin = new Vector2(105, 10);
			}
			else 
			{
				bigPreview.sprite = popup.preview;
				bigPreview.gameObject.SetActive(true);
			}
		}

		if (popup.type == PopupType.Small) {
			titleBase.text = popup.title;
			titleOverlay.text = popup.title;
			popupText.text = popup.text;
			popupGO.GetComponent<CanvasGroup>().alpha = 0;
			popupGO.SetActive(true);
		}
		else 
		{
			bigTitleBase.text = popup.title;
			bigTitleOverlay.text = popup.title;
			bigPopupText.text = popup.text;
			bigPopupGO.GetComponent<CanvasGroup>().alpha = 0;
			bigPopupGO.SetActive(true);
		}

		if (popup.effect != Enumerators.Effects.None) {
			mng.effectsMng.StartEffect(popup.effect);
		}

		// Removing the popup lets a later Update start the next one once this panel closes.
		popups.Remove(popup);
	}
}
