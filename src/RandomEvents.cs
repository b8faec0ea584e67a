/*
 * Fires a random game event every 600 to 999 seconds of running game time and applies its outcome
 * when the event is accepted. Start builds the four event definitions. Update counts nextRandom
 * down, picks an event, fills in its message and money, and passes the event to the notification
 * manager. Accept then applies the event by key, reading back the money rolled when it was shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomEvents : MonoBehaviour {

	private Manager mng;
	private List<RandomEv> randomEvents;
	[HideInInspector]
	public float nextRandom;
	private string lastEvent = string.Empty;

	public class RandomEv
	{
		public string key;
		public string[] possibleMessages;
		public string message;
		public bool hasAction;
		public string confirmText;
		public string rejectText;
		public int money;

		public RandomEv(string key, string[] possibleMessages, bool hasAction, string confirmText, string rejectText, int money)
		{
			this.key = key;
			this.possibleMessages = possibleMessages;
			this.message = string.Empty;
			this.hasAction = hasAction;
			this.confirmText = confirmText;
			this.rejectText = rejectText;
			this.money = money;
		}
	}

	private void Start()
	{
		mng = GetComponent<Manager>();
		randomEvents = new List<RandomEv>();
		randomEvents.Add(new RandomEv("researchDrink", new string[] {"You don't know me ok? I broke into your competitor and stole some information you might want, but it comes at a price"}, true, "Pay 5k", "Not now", 5000));
		randomEvents.Add(new RandomEv("moneyStolen", new string[] {"It looks like someone stole money from your store, you loose $"}, false, "Damn it", string.Empty, 0));
		randomEvents.Add(new RandomEv("moneyOpportunity", new string[] {"A famous TV Show called \"The great friends\" wants to use your coffee shop for their show, You will earn $"}, true, "Yes", "No", 0));
		randomEvents.Add(new RandomEv("magazineAd", new string[] {"We were featured in a local newspaper's article!, expect more clients for a few days"}, false, "Great!", string.Empty, 0));
	}

	private void Update()
	{
		if (mng.timeRunning) 
		{
			// The timer counts down only while game time runs, so paused time does not bring
			// events closer.
			this.nextRandom -= Time.deltaTime;

			if (nextRandom <= 0) 
			{
				int idx = GetRandomIndex();
				// Integer Random.Range excludes the maximum, giving 600 to 999 seconds. The timer
				// resets even if the chosen event ends up not being shown.
				nextRandom = Random.Range(600, 1000);
				int amount;

				switch(randomEvents[idx].key)
				{
				case "researchDrink":
					// Shown only while some store drink is still locked; otherwise this roll
					// passes with no event.
					if (mng.availableDrinks.Count < mng.storeRef.drinks.Count) {
						randomEvents[idx].message = randomEvents[idx].possibleMessages[Random.Range(0, randomEvents[idx].possibleMessages.Length)];
						mng.notificationMng.ShowAction(randomEvents[idx]);
					}
					break;
				case "moneyStolen":
					amount = Random.Range(2000, 3000);
					randomEvents[idx].message = randomEvents[idx].possibleMessages[Random.Range(0, randomEvents[idx].possibleMessages.Length)];
					// The amount is appended to the message and kept in money so that Accept
					// applies the same sum. For example, 2450 gives a message ending in "$2450".
					randomEvents[idx].message += amount;
					randomEvents[idx].money = amount;
					mng.notificationMng.ShowAction(randomEvents[idx]);
					break;
				case "moneyOpportunity":
					amount = Random.Range(4000, 6000);
					randomEvents[idx].message = randomEvents[idx].possibleMessages[Random.Range(0, randomEvents[idx].possibleMessages.Length)];
					randomEvents[idx].message += amount;
					randomEvents[idx].money = amount;
					mng.notificationMng.ShowAction(randomEvents[idx]);
					break;
				case "magazineAd":
					randomEvents[idx].message = randomEvents[idx].possibleMessages[Random.Range(0, randomEvents[idx].possibleMessages.Length)];
					mng.notificationMng.ShowAction(randomEvents[idx]);
					break;
				}
			}
		}
	}

	private int GetRandomIndex()
	{
		int idx = Random.Range(0, randomEvents.Count);
		while (true) {
			// Rerolls while the pick is researchDrink and the player holds less than its 5000
			// price.
			if (randomEvents[idx].key == "researchDrink" && mng.money < randomEvents[idx].money) {
				idx = Random.Range(0, randomEvents.Count);
			}
			else
				break;
		}
		return idx;
	}

	public void Accept(string key)
	{
		switch (key)
		{
		case "researchDrink":
			// Availability is checked again because drinks may have been unlocked between showing
			// the event and accepting it.
			if (mng.availableDrinks.Count < mng.storeRef.drinks.Count) {
				mng.UnlockDrink();
			}
			break;
		case "moneyStolen":
			mng.RemoveMoney(randomEvents[GetEvent(key)].money, false, Enumerators.PurchaseType.Misc);
			break;
		case "moneyOpportunity":
			mng.AddMoney(randomEvents[GetEvent(key)].money);
			break;
		case "magazineAd":
			// The boost value is an integer from 40 to 79.
			mng.StartBoost(Random.Range(40, 80));
			break;
		}
	}

	public void Reject(string key)
	{
		switch (key)
		{
		default:
			break;
		}
	}

	private int GetEvent(string key)
	{
		for (int i = 0; i < randomEvents.Count; i++)
		{
			if (randomEvents[i].key == key)
				return i;
		}
		return -1;
	}
}
