/*
 * Shows a modal message box on the start screen with up to two buttons wired to caller-supplied
 * callbacks. ShowMessage stores the callbacks and hands the layout to SetDialog, which fills the
 * content, places it and shows the dialog. While a message is active, Update keeps moving the
 * content toward its target position. Either button runs its callback, if one was given, and then
 * hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartScreenDialogManager : MonoBehaviour {

	private bool activeMessage;
	private NotificationScreen.messageDelegate primaryAction;
	private NotificationScreen.messageDelegate secondaryAction;

	private Vector2 size;
	private Vector2 nextPosition;

	public Transform dialog;
	public Transform dialogContent;

	private bool animate;

	public Sprite[] dialogTextures;
	public Sprite[] badges;

	private void Start ()
	{

	}

	void Update ()
	{
		if (activeMessage) {
			// Recovers the content's current bottom inset from its anchored position and pivot,
			// then moves 20% of the way to nextPosition.y each frame. For example, going from 100
			// toward 190 gives 118.
			dialogContent.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, animate ? Mathf.Lerp (dialogContent.GetComponent<RectTransform>().anchoredPosition.y - size.y * dialogContent.GetComponent<RectTransform>().pivot.y, nextPosition.y, 0.2f) : nextPosition.y, size.y);
		}
	}

	public void ShowMessage(string type, int imageIdx, string message, string primaryActionText, string secondaryActionText, NotificationScreen.messageDelegate primaryAction, NotificationScreen.messageDelegate secondaryAction, string avatarName = "", Vector2? position = null, Vector2? size = null)
	{
		this.primaryAction = primaryAction;
		this.secondaryAction = secondaryAction;
		this.animate = true;
		// By default the box sits 190 above the bottom edge and is 300 tall, since only the height
		// of size is applied. The dialog always blocks the UI behind it.
		SetDialog(type, imageIdx, avatarName, message, primaryActionText, secondaryActionText, true, position.HasValue ? position.Value : new Vector2(0, 190), size.HasValue ? size.Value : new Vector2(650, 300));
	}

	private void SetDialog(string type, int imageIdx, string characterName, string message, string primaryText, string secondaryText, bool blockUI, Vector2 position, Vector2 size)
	{
		// Only the badge type changes the layout; any other type keeps whatever the content last
		// showed.
		switch (type)
		{
		case "badge":
			Image img = dialogContent.GetComponent<Image>();
			img.sprite = dialogTextures[0];
			img.color = new Color(1f, 1f, 1f);
			dialogContent.FindChild("Title").gameObject.SetActive(false);
			dialogContent.FindChild("NewItems").gameObject.SetActive(false);
			dialogContent.FindChild("Avatar").gameObject.SetActive(false);
			dialogContent.FindChild("Badge").gameObject.SetActive(true);
			dialogContent.FindChild("Badge").FindChild("Image").GetComponent<Image>().sprite = badges[imageIdx];
			dialogContent.FindChild("Message").GetComponent<Text>().text = message;
			dialogContent.FindChild("Message2").GetComponent<Text>().text = string.Empty;
			break;
		}
		
		dialogContent.FindChild("Name").GetComponent<Text>().text = characterName;
		
		// A button whose text is empty is hidden.
		if (primaryText != string.Empty) {
			dialogContent.FindChild("PrimaryButton").FindChild("Text").GetComponent<Text>().text = primaryText;
			dialogContent.FindChild("PrimaryButton").gameObject.SetActive(true);
		} else {
			dialogContent.FindChild("PrimaryButton").gameObject.SetActive(false);
		}
		
		if (secondaryText != string.Empty) {
			dialogContent.FindChild("SecondaryButton").FindChild("Text").GetComponent<Text>().text = secondaryText;
			dialogContent.FindChild("SecondaryButton").gameObject.SetActive(true);
		} else {
			dialogContent.FindChild("SecondaryButton").gameObject.SetActive(false);
		}
		
		if (blockUI == true)
			dialog.FindChild("BlockUI").gameObject.SetActive(true);
		else
			dialog.FindChild("BlockUI").gameObject.SetActive(false);
		
		nextPosition = position;
		this.size = size;

		// The content is placed at its target at once, so the lerp in Update starts from there.
		dialogContent.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, nextPosition.y, this.size.y);
		
		this.Show();
	}
	
	public void ClickPrimary()
	{
		// The callback runs before Hide, and a missing callback simply closes the dialog.
		if (primaryAction != null) {
			primaryAction.Invoke();
			this.Hide();
		} else {
			this.Hide();
		}
	}
	
	public void ClickSecondary()
	{
		if (secondaryAction != null) {
			secondaryAction.Invoke();
			this.Hide();
		} else {
			this.Hide();
		}
	}
	
	public void Show()
	{
		this.activeMessage = true;
		this.dialog.gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		this.dialog.gameObject.SetActive(false);
		this.dialog.transform.FindChild("Content").GetComponent<CanvasGroup>().alpha = 0f;
		this.activeMessage = false;
	}
}
