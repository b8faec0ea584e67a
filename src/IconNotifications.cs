/*
 * Draws three kinds of floating screen messages with immediate-mode GUI: general notifications
 * with optional icons, green or red money amounts, and one pulsing error message. Update ages each
 * entry, moves it by yOffset, fades its opacity with the time left and drops expired ones. OnGUI
 * draws what remains around the screen centre or at a given point. New entries stack below the
 * newest existing one, and a test mode spawns a notification on a timer.
 */
using UnityEngine;

public class IconNotifications : MonoBehaviour {

	/// <summary>
	/// Holds one message's per-frame state. The constructors differ only in whether positive and
	/// startPoint are set, and opacity starts at 1.
	/// </summary>
	public class NotificationState {
		public string text;
		public Texture2D texture;
		public float remainingTime;
		public float opacity;
		public float yOffset;
		public bool positive = true;
		public Vector3 startPoint;

		public Color color;

		/// <summary>
		/// Phase in radians for the error colour pulse.
		/// </summary>
		public float sin;

		public NotificationState (string text, Texture2D texture, float remainingTime, float yOffset) {
			this.text = text;
			this.texture = texture;
			this.remainingTime = remainingTime;
			opacity = 1f;
			this.yOffset = yOffset;

			startPoint = Vector3.zero;

			color = new Color (1f, 1f, 1f);
		}

		public NotificationState (string text, Texture2D texture, float remainingTime, bool positive, float yOffset) {
			this.text = text;
			this.texture = texture;
			this.remainingTime = remainingTime;
			this.positive = positive;

			startPoint = Vector3.zero;

			opacity = 1f;
			this.yOffset = yOffset;

			color = new Color (1f, 1f, 1f);
		}

		public NotificationState (string text, Texture2D texture, float remainingTime, bool positive, Vector3 startPoint, float yOffset) {
			this.text = text;
			this.texture = texture;
			this.remainingTime = remainingTime;
			this.positive = positive;
			this.startPoint = startPoint;

			opacity = 1f;
			this.yOffset = yOffset;

			color = new Color (1f, 1f, 1f);
		}

	}

	public GUIStyle textStyle;
	public float notificationTime = 2f;
	public float notificationSpeed = 1f;
	public float testSpawnTime = 1f;
	float scale = 1f;

	public Texture2D testImg;

	System.Collections.Generic.List<NotificationState> notifications;
	System.Collections.Generic.List<NotificationState> moneyNotifications;
	NotificationState errorNotification;
	float testRemSpawnTime;
	public bool testNotifications = false;

	void Start () {
		// At 768 pixels high scale is 1; at 1536 it is 2, which doubles the font size and all
		// offsets.
		scale = Screen.height / 768f;

		textStyle.fontSize = (int) (textStyle.fontSize * scale);

		notifications = new System.Collections.Generic.List<NotificationState>();
		moneyNotifications = new System.Collections.Generic.List<NotificationState>();

		testRemSpawnTime = testSpawnTime;
	}
	
	void Update () {

		if (testNotifications) {
			testRemSpawnTime -= Time.deltaTime;
			if (testRemSpawnTime <= 0f) {
				StartNotification("Prueba notificación", testImg);
				testRemSpawnTime = testSpawnTime;
			}
		}

		for (int i = 0; i < notifications.Count; i++) {
			// A growing yOffset moves the entry down the screen at notificationSpeed times scale
			// pixels per second.
			notifications[i].yOffset += Time.deltaTime * notificationSpeed * scale;
			notifications[i].remainingTime -= Time.deltaTime;
			notifications[i].remainingTime = Mathf.Max (notifications[i].remainingTime, 0f);

			// The fade is linear: with notificationTime 2 and 0.5 seconds left, opacity is 0.25.
			// Expired entries are removed after the loop, so the indexing inside it is not
			// disturbed.
			notifications[i].opacity = notifications[i].remainingTime / notificationTime;
		}

		notifications.RemoveAll(item => item.remainingTime <= 0f);

		for (int i = 0; i < moneyNotifications.Count; i++) {
			// Gains move down the screen and losses move up.
			if (moneyNotifications[i].positive) {
				moneyNotifications[i].yOffset += Time.deltaTime * notificationSpeed * scale;
			} else {
				moneyNotifications[i].yOffset -= Time.deltaTime * notificationSpeed * scale;
			}
			moneyNotifications[i].remainingTime -= Time.deltaTime;
			moneyNotifications[i].remainingTime = Mathf.Max (moneyNotifications[i].remainingTime, 0f);

			// Money entries start with 2 seconds, so their opacity starts at 1 only when
			// notificationTime is 2.
			moneyNotifications[i].opacity = moneyNotifications[i].remainingTime / notificationTime;
		}
			
		moneyNotifications.RemoveAll(item => item.remainingTime <= 0f);

		if (errorNotification != null) {
			errorNotification.remainingTime -= Time.deltaTime;
			errorNotification.remainingTime = Mathf.Max (errorNotification.remainingTime, 0f);
			errorNotification.sin += Time.deltaTime * 3f;
			// Wrapping at PI keeps Sin between 0 and 1, so green swings from 0 to 0.4 and back.
			// This gives a red-to-orange pulse about every 1.05 seconds.
			errorNotification.sin %= Mathf.PI;
			errorNotification.color = new Color(1f, 0f + Mathf.Sin(errorNotification.sin)*0.4f, 0f);

			if (errorNotification.remainingTime <= 0f) {
				errorNotification = null;
			}
		}

	}

	public void StartNotification (string text) {
		// Each new entry starts 100 below the newest entry's current offset, or at 0 when the list
		// is empty.
		notifications.Add (new NotificationState(text,null,notificationTime,notifications.Count > 0 ? notifications[notifications.Count-1].yOffset + 100f : 0f));
	}

	public void StartNotification (string text, Texture2D texture) {
		notifications.Add (new NotificationState(text,texture,notificationTime,notifications.Count > 0 ? notifications[notifications.Count-1].yOffset + 100f : 0f));
	}

	public void StartNotification (string text, Texture2D texture, bool error) {
		// Replaces any current error, so only one error shows at a time.
		errorNotification = new NotificationState(text,texture,notificationTime, notifications.Count > 0 ? notifications[notifications.Count-1].yOffset : 0f);
	}

	public void StartMoneyNotification (float money) {
		// Formats the sign itself: -5 gives "-$5" with positive false, 5 gives "+$5" with positive
		// true, and 0 gives "+$0" with positive false. The stacking step here is 50.
		moneyNotifications.Add (new NotificationState(money < 0f ? "-$" + (money*-1f).ToString() : "+$" + money.ToString(),null,2f,(money > 0f ? true : false),moneyNotifications.Count > 0 ? moneyNotifications[moneyNotifications.Count-1].yOffset + 50f : 0f));
	}

	public void StartMoneyNotification (float money, Vector3 pos) {
		moneyNotifications.Add (new NotificationState(money < 0f ? "-$" + (money*-1f).ToString() : "+$" + money.ToString(),null,2f,(money > 0f ? true : false),pos,moneyNotifications.Count > 0 ? moneyNotifications[moneyNotifications.Count-1].yOffset + 50f : 0f));
	}

	void OnGUI () {
		GUI.depth = 0;
		for (int i = 0; i < notifications.Count; i++) {
			GUI.color = new Color (1, 1, 1, notifications [i].opacity);

			if (notifications[i].texture != null) {
				GUI.DrawTexture (new Rect (Screen.width*0.5f - 190f*scale, Screen.height*0.5f - 140f*scale + notifications [i].yOffset, 80*scale, 80*scale), notifications [i].texture);		
			}
				
			GUI.Label (new Rect (Screen.width*0.5f - 100f * scale, Screen.height*0.5f - 150f * scale + notifications [i].yOffset, 200f * scale, 100f * scale), notifications [i].text, textStyle);
		}
		for (int i = 0; i < moneyNotifications.Count; i++) {
			if (moneyNotifications [i].positive) {
				GUI.color = new Color (0f, 0.79f, 0f, moneyNotifications [i].opacity);
			} else {
				GUI.color = new Color (0.79f, 0f, 0f, moneyNotifications [i].opacity);
			}

			if (moneyNotifications[i].texture != null) {
				// A startPoint with both coordinates nonzero is used as GUI screen coordinates;
				// otherwise the message is placed relative to the screen centre.
				if (moneyNotifications[i].startPoint.x != 0f && moneyNotifications[i].startPoint.y != 0f) {
					GUI.DrawTexture (new Rect (moneyNotifications[i].startPoint.x - 190f*scale, moneyNotifications[i].startPoint.y - 140f*scale + moneyNotifications [i].yOffset, 80*scale, 80*scale), moneyNotifications [i].texture);		
				} else {
					GUI.DrawTexture (new Rect (moneyNotifications[i].startPoint.x + Screen.width*0.5f - 190f*scale, moneyNotifications[i].startPoint.y + Screen.height*0.5f - 140f*scale + moneyNotifications [i].yOffset, 80*scale, 80*scale), moneyNotifications [i].texture);		
				}
			}

			if (moneyNotifications[i].startPoint.x != 0f && moneyNotifications[i].startPoint.y != 0f) {
				GUI.Label (new Rect (moneyNotifications[i].startPoint.x - 100f * scale, moneyNotifications[i].startPoint.y - 150f * scale + moneyNotifications [i].yOffset, 200f * scale, 100f * scale), moneyNotifications [i].text, textStyle);
			} else {
				GUI.Label (new Rect (moneyNotifications[i].startPoint.x + Screen.width*0.5f - 100f * scale, moneyNotifications[i].startPoint.y + Screen.height*0.5f - 150f * scale + moneyNotifications [i].yOffset, 200f * scale, 100f * scale), moneyNotifications [i].text, textStyle);
			}
				
		}

		if (errorNotification != null) {
			// Centres the error text, then restores MiddleLeft, which the other labels use in
			// later frames.
			textStyle.alignment = TextAnchor.MiddleCenter;
			// A grey copy drawn 1 scaled pixel right and 2 down acts as a shadow behind the
			// coloured text.
			GUI.color = new Color (0.8f, 0.8f, 0.8f);
			GUI.Label (new Rect (Screen.width*0.5f - 99f*scale, Screen.height*0.5f - 148f*scale, 200f * scale, 100f * scale), errorNotification.text, textStyle);

			GUI.color = errorNotification.color;
			GUI.Label (new Rect (Screen.width*0.5f - 100f*scale, Screen.height*0.5f - 150f*scale, 200f * scale, 100f * scale), errorNotification.text, textStyle);
			textStyle.alignment = TextAnchor.MiddleLeft;
		}

		// Resets GUI.color so later GUI drawing is not tinted.
		GUI.color = new Color (1f, 1f, 1f);
	}

}
