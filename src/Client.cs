/*
 * Drives one café customer through a state machine run from Update: walking to and waiting in the
 * cashier line, being served, optionally sitting at a table, and walking to the exit. Happiness is
 * held as speed, service and quality scores that CalculateRepImpact blends with shop-wide variety
 * bonuses into totalHappiness, which picks the face texture and emotion icon and sets the
 * reputation change applied once per order. ClientCollider sets hitLine and registers the client
 * with the cashier from trigger contacts, and Exit calls Review for reviewers as they leave.
 * Thoughts and review text are chosen right after serving.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Client : MonoBehaviour {

	/// <summary>
	/// Position in the cashier line; -1 means not queued (reset after serving), 0 means at the head
	/// of the line and walking straight to the cashier.
	/// </summary>
	public int queue = -1;
	[HideInInspector]
	public string name = string.Empty;
	[HideInInspector]
	public AIPath ai;
	public enum state {line, order, exit, searchingTable, table };
	/// <summary>
	/// Checked in Update each frame; order and table states are entered through SwitchState, exit
	/// through Exit.
	/// </summary>
	public state currentState;

	public int instanceId;
	/// <summary>
	/// Countdown reused for two phases: seconds until the order is served, then seconds spent at
	/// the table (set by SwitchState).
	/// </summary>
	public float waitTime;
	[HideInInspector]
	public string avatarType;
	[HideInInspector]
	public int avatarIdx;
	[HideInInspector]
	public int sex;
	[HideInInspector]
	public int socialGroup;
	[HideInInspector]
	public float extraHappiness;
	[HideInInspector]
	public float orderRepModifier;
	[HideInInspector]
	public float totalHappiness;

	/// <summary>
	/// Interval in seconds between each -3 speed penalty while waiting; currentPatience counts down
	/// to it.
	/// </summary>
	public float patienceTime;
	public string thoughtReview;

	[HideInInspector]
	public CommonObjects.AssetTuple favoriteDrink = default(CommonObjects.AssetTuple);
	[HideInInspector]
	public CommonObjects.AssetTuple favoriteFood = default(CommonObjects.AssetTuple);
	bool food = false;
	/// <summary>
	/// 15 when the favourite item was available at the last order, else 0; added straight into the
	/// reputation total.
	/// </summary>
	float favScore = 0f;
	[HideInInspector]
	public string holdingItem = string.Empty;
	[HideInInspector]
	public float currentPatience = 0f;

	public float speedHappiness = 100.0f;
	public float serviceHappiness = 100.0f;
	public float qualityHappiness = 100.0f;

	[HideInInspector]
	public Manager mng;
	[HideInInspector]
	public Table currentTable;
	public int tableId = 0;

	float scale = 1.0f;

	/// <summary>
	/// Set by ClientCollider once this client has touched the client it follows; patience only
	/// drains after that.
	/// </summary>
	public bool hitLine = false;

	public string thought = string.Empty;

	Animator anim;

	/// <summary>
	/// Stops the speed thought from being picked again in AssignThought once the line wait already
	/// produced a negative speed thought.
	/// </summary>
	[HideInInspector]
	public bool setNegTimeThought = false;
	bool favoriteAvailable = false;
	public string targetType = string.Empty;

	public Texture star;

	[HideInInspector]
	public bool secondOrder = false;

	ClientCollider collider;
	[HideInInspector]
	public bool removedTable = false;


	//ANIMATION FIX VARIABLES

	public Transform chair = null;
	public Transform chairTransform = null;

	bool hasProduct = false;


	//UI MODIFICATIOINS

	public int emotionIdx = -1;
	public Image emotion;
	public Canvas canvas;

	public bool review = false;

	public Groups.CustomerGroup group;

	public Texture[] faces;
	public SkinnedMeshRenderer faceRenderer;

	void Awake() {
		ai = GetComponent<AIPath>();
	}
	// Use this for initialization
	void Start () {
		scale = Screen.height / 768f;

		anim = GetComponentInChildren<Animator>();
		mng = GameObject.Find("Manager").GetComponent<Manager>();
		collider = transform.Find("Collider").GetComponent<ClientCollider>();
		exitTransform = GameObject.Find("Exit").transform;
		// When skipStartSet is true, the initial thought and walking target are left to whoever
		// set the flag.
		if (!skipStartSet) {
			thought = mng.GetRandomThought("random", false);
			if (mng.stationCashier)
			{
				if (mng.stationCashierScript.lastInLine == null)
				{
					targetType = "Cashier";
					ai.target = mng.stationCashier;
				}
				else
				{
					targetType = "Customer";
					ai.target = mng.stationCashierScript.lastInLine;
				}
			}
		}
		Physics.IgnoreLayerCollision (8, 8);
		Physics.IgnoreLayerCollision (8, 9);
		Physics.IgnoreLayerCollision (8, 10);

		canvas.worldCamera = mng.gameCamera;

	}

	void OnGUI() {
	}

	// Update is called once per frame
	void Update () {
		// Maps totalHappiness (-100..100) to a face index: 100 gives 200/33.33-1 = 5.0, 0 gives
		// 2.0, and -100 gives -1, clamped to 0.
		int emot = Mathf.Clamp ((int)(((totalHappiness + 100) / 33.33f) - 1), 0, 5);

		//Faces are indexed so that idx 0 + is unhappy
		if (emot != emotionIdx) {
			emotionIdx = emot;
			if (faceRenderer)
			{
				faceRenderer.material.mainTexture = faces[emotionIdx];
			}
		}

		if(anim.GetBool("moving") != ai.canMove){
			anim.SetBool ("moving", ai.canMove);
		}

		// Recomputed every frame, so the halved value set when an order is served only lasts for
		// that order's reputation calculation.
		extraHappiness = mng.bonuses.drinksVariety + mng.bonuses.foodVariety + mng.bonuses.beanVariety;
		
		totalHappiness = CalculateRepImpact();

		// With no active staff or the shop closed, every client not already leaving drops out of
		// the line, frees its table and chair, and heads to the exit.
		if (mng.employeeMng.GetActiveEmployees () <= 0 || !mng.open) {

			if (currentState != state.exit) {
				mng.stationCashierScript.RemoveClient (this);
				if (currentTable) {
					currentTable.available = true;
					currentTable.ReleaseChair (chairTransform);
				}
				Exit ();
			}
		}

		if (mng.timeRunning) {
			switch (currentState) {
			case state.line:
				// Until contact with the line is made, keep retargeting the current tail of the
				// line (or the cashier if empty), since the tail moves as others join.
				if (!hitLine) {
					if (mng.stationCashierScript.lastInLine == null)
					{
						targetType = "Cashier";
						ai.target = mng.stationCashier;
					}
					else
					{
						targetType = "Customer";
						ai.target = mng.stationCashierScript.lastInLine;
					}
				}

				// Patience drains only when queued behind another client; e.g. with patienceTime
				// 5, 50 seconds behind someone costs 30 speed points.
				if(ai.target != mng.stationCashier && hitLine){
					currentPatience -= Time.deltaTime;

					if (currentPatience <= 0f) {

						currentPatience = patienceTime;

						ModifySpeedHappiness (-3);

						if (speedHappiness <= 25f && !setNegTimeThought) {
							setNegTimeThought = true;
							thought = mng.GetRandomThought ("speed", false);
							thoughtReview = mng.GetRandomThought ("speedReview", false);
						}
					}

					// If the client being followed has left, follow whoever is now one place ahead
					// in the cashier's list and start moving again.
					if (lineTargetScript != null && lineTargetScript.currentState == state.exit && queue > 0) {
						targetType = "Customer";
						ai.target = mng.stationCashierScript.clients [queue - 1].transform;
						lineTargetScript = mng.stationCashierScript.clients [queue - 1];
						ai.canMove = true;
					}
				}

				if(queue == 0 && ai.target != mng.stationCashier){
					targetType = "Cashier";
					ai.target = mng.stationCashier;
					ai.canMove = true;
				}


				// Starting from 100, it takes 50 penalties of -3 to fall to -50, after which the
				// client gives up and leaves.
				if (speedHappiness <= -50) {
					mng.stationCashierScript.RemoveClient (this);
					this.Exit ();
				}
				break;
			case state.order:

				currentPatience -= Time.deltaTime;

				if (currentPatience <= 0f) {

					currentPatience = patienceTime;

					ModifySpeedHappiness (-3);
				}

				waitTime -= Time.deltaTime;
				// Serving happens once when the wait countdown ends; the whole block below
				// resolves the order, reputation and next destination.
				if (waitTime <= 0) {

					serviceHappiness = mng.employeeMng.GetService ();
					qualityHappiness = mng.employeeMng.GetQuality ();

					food = false;

					// Food is ordered only if stock and slots exist, and then on a roll of 71..99,
					// about a 29% chance; otherwise a drink is ordered.
					if (mng.remainingFood > 0 && mng.foodSlots.Count > 0) {
						int i = UnityEngine.Random.Range (0, 100);
						if (i > 70) {
							food = true;
						}
					}

					hasProduct = false;

					float quality = 0f;
					int bonus = 0;
					orderRepModifier = 0f;

					if (food) {
						favoriteAvailable = mng.stationCashierScript.FavoriteFoodAvailable (favoriteFood);
						mng.stationCashierScript.RemoveClientFood (favoriteAvailable, out hasProduct, out quality, out bonus, secondOrder);
					} else {
						favoriteAvailable = mng.stationCashierScript.FavoriteDrinkAvailable (favoriteDrink);
						mng.stationCashierScript.RemoveClient (favoriteAvailable, out hasProduct, out quality, out bonus, out orderRepModifier, secondOrder);
					}

					qualityHappiness += bonus;
					// The employee quality score plus any bonus is scaled by 0.06 and capped at
					// 100 before being compared with the expected value below.
					qualityHappiness = Mathf.Min(qualityHappiness * 0.06f, 100f);

					// The product's quality becomes a factor: 60 or more gives 1, 30..59 gives
					// 0.4, lower gives -0.5, which makes quality happiness negative.
					if (quality >= 60f) {
						quality = 1f;
					} else if (quality >= 30f) {
						quality = 0.4f;
					} else {
						quality = -0.5f;
					}

					if (hasProduct) {
						if (!food) {
							anim.SetLayerWeight (1, 1f);
						}

						serviceHappiness = Mathf.Min(serviceHappiness / mng.GetExpected(), 1f) * 100f;
						qualityHappiness = Mathf.Min (qualityHappiness / mng.GetExpected (), 1f) * 100f * quality;
					} else {
						// Getting nothing sets every score to -100; with orderRepModifier 0 the
						// total is -30 - 75 - 135 = -240, clamped to -100, so reputation drops by
						// 10.
						serviceHappiness = -100f;
						qualityHappiness = -100f;
						speedHappiness = -100f;
						favoriteAvailable = false;
					}

					AssignThought(quality);

					favScore = (favoriteAvailable ? 15 : 0);

					extraHappiness = (mng.bonuses.drinksVariety + mng.bonuses.foodVariety + mng.bonuses.beanVariety) * 0.5f;

					float result = CalculateRepImpact ();

					// Reputation changes by a tenth of the clamped total, so one order moves it by
					// at most ±10.
					mng.ModifyRep (result / 10f);

					int r = UnityEngine.Random.Range (0, 100);

					GameObject tableTarget = null;

					// A group member joins a table already claimed by another member and forces r
					// to 0 so the sit-down check below always passes; otherwise a table sized for
					// the whole group is requested.
					if (group != null) {

						foreach (Client c in group.members) {
							if (c.currentTable != null) {
								tableTarget = c.currentTable.transform.parent.gameObject;
								r = 0;
								break;
							}
						}

						if (!tableTarget) {
							tableTarget = mng.GetTable (group.expectedMembers);
						}

					} else {
						tableTarget = mng.GetTable (1);
					}

					if (!hasProduct) {
						tableTarget = null;
					}

					// Only a served first drink order can sit, and then with an 85% chance (r
					// 0..84); everyone else leaves right away.
					if (tableTarget != null && r < 85 && !secondOrder && !food) {
						secondOrder = true;

						targetType = "Table";
						ai.target = tableTarget.transform;
						currentTable = tableTarget.GetComponentInChildren<Table> ();
						currentTable.available = false;
						tableId = currentTable.GetInstanceID ();

						ai.canMove = true;

						currentState = state.searchingTable;
					} else {
						this.Exit ();
					}



					queue = -1;
					hitLine = false;
				}
			break;
			case state.searchingTable:

			// If the claimed table disappeared or has no chairs left, skip straight to the table
			// state flagged as removed so the client leaves.
			if (!currentTable || currentTable.chairs.Count <= 0) {
					removedTable = true;
					currentState = state.table;

				}
		break;
			case state.table:

				waitTime -= Time.deltaTime;

				// Losing the table or chair ends the stay at once and rules out rejoining the
				// line.
				if (!currentTable || !chair) {
					waitTime = 0f;
					removedTable = true;
				}

				// Snaps the client onto the chair every frame so movement or animation cannot
				// drift it off the seat.
				if (chair) {
					transform.position = new Vector3 (chair.position.x, chair.position.y, chair.position.z);
					transform.rotation = chair.rotation;
				}

				if (waitTime <= 0f) {

					// Group members stay seated until MembersStillDrinking reports every member
					// finished, so the group leaves together.
					if (group == null || !group.MembersStillDrinking ()) {
						anim.SetBool ("Sit", false);

						if (currentTable) {
							currentTable.available = true;
							currentTable.ReleaseChair (chairTransform);
							transform.position = currentTable.spawnPosition.position;
						} else {
							removedTable = true;
						}

						tableId = 0;
						currentTable = null;
						chair = null;
						chairTransform = null;



						// A happy solo client whose table stayed intact rejoins the line on a roll
						// of 41..99 (59%); secondOrder is already set, so it will not sit again.
						if (totalHappiness > 60f && UnityEngine.Random.Range (0, 100) > 40 && !removedTable && group == null) {
							currentState = state.line;
							if (mng.stationCashierScript.lastInLine == null)
							{
								targetType = "Cashier";
								ai.target = mng.stationCashier;
							}
							else
							{
								targetType = "Customer";
								ai.target = mng.stationCashierScript.lastInLine;
							}
							ai.canMove = true;
						} else {
							waitTime = 1f;
							this.Exit ();
						}


					}
				}
			break;
			case state.exit:
				// Keeps re-issuing the exit target in case something retargeted the client while
				// leaving.
				if (ai.target != exitTransform) {
					this.Exit ();
				}
				waitTime -= Time.deltaTime;
				break;
			}
		}

		// Places the emotion icon 3 units above the client: e.g. viewport point (0.5, 0.5) on an
		// 800x600 canvas gives anchored position (400, -300).
		if (!mng.foodCameraEnabled) {
			emotion.sprite = mng.emotions [emotionIdx];

			RectTransform canvasRect = canvas.GetComponent<RectTransform> ();

			Vector2 screenPos = mng.gameCamera.WorldToViewportPoint(new Vector3(transform.position.x, transform.position.y + 3, transform.position.z));

			Vector2 viewportToCanvasPos = new Vector2((screenPos.x * canvasRect.sizeDelta.x), (screenPos.y * canvasRect.sizeDelta.y) - canvasRect.sizeDelta.y);

			emotion.GetComponent<RectTransform> ().anchoredPosition = viewportToCanvasPos;
		}
	}

	/// <summary>
	/// Blends the three scores into a value in -100..100: at 100 each with no bonuses, speed gives
	/// 30, service (100-50)*2*0.25 = 25 and quality (100-50)*2*0.45 = 45, total 100. Bonuses
	/// multiply only positive scores; orderRepModifier then adds (total+100)*modifier/100, e.g.
	/// total 0 with modifier 10 gives 10.
	/// </summary>
	float CalculateRepImpact(){

		float result = speedHappiness * (speedHappiness > 0 ? (1 + extraHappiness) : 1) * 0.3f;
		float result2 = serviceHappiness * (serviceHappiness > 0 ? (1 + extraHappiness) : 1);
		float result3 = qualityHappiness * (qualityHappiness > 0 ? (1 + extraHappiness) : 1);

		result2 -= 50;
		result3 -= 50;

		result2 *= 2f;
		result3 *= 2f;

		result2 *= 0.25f;
		result3 *= 0.45f;

		float total = result + result2 + result3 + favScore;

		total = total + ((total + 100) * (orderRepModifier / 100));

		return Mathf.Clamp(total, -100, 100);
	}

	/// <summary>
	/// Stores the followed client so Update can notice when it switches to exit and move up the
	/// line.
	/// </summary>
	public void SetTarget(Client target){
		// The AIPath is looked up again in case this is called before Awake has cached it.
		if (!ai) {
			ai = GetComponent<AIPath> ();
		}
		lineTargetScript = target;
		ai.target = target.transform;
	}

	public void SetTarget(Transform target){
		if (!ai) {
			ai = GetComponent<AIPath> ();
		}
		ai.target = target;
	}

	Transform exitTransform;

	/// <summary>
	/// Can be called repeatedly; the client is destroyed only once it reaches the exit trigger in
	/// the exit state.
	/// </summary>
	void Exit(){
		anim.SetBool ("Sit", false);
		targetType = "Exit";
		ai.target = exitTransform;
		ai.canMove = true;
		currentState = state.exit;
	}

	public void Review() {
		// Turns each -100..100 score into a 0..10 rating with one decimal: 0 gives floor(50)/10 =
		// 5, 33 gives floor(66.5)/10 = 6.6.
		float speed = Mathf.Floor ((speedHappiness + 100) / 200f * 100) / 10f;
		float quality = Mathf.Floor ((qualityHappiness + 100) / 200f * 100) / 10f;
		float service = Mathf.Floor ((serviceHappiness + 100) / 200f * 100) / 10f;

		string showMessage = "<i>\"" + thoughtReview + "\"</i>\n\n" +
			"\t\t\tSpeed <b>" + speed + "</b>\n" + 
			"\t\t\tQuality <b>" + quality + "</b>\n" + 
			"\t\t\tService <b>" + service + "</b>";
		// A rating sum above 24 starts a boost of sum/30*80, e.g. a sum of 27 gives (int)72 and a
		// perfect 30 gives 80.
		if (speed + quality + service > 24) {
			mng.StartBoost ((int)((speed + quality + service) / 30f * 80f));
		}

		mng.notificationMng.ShowMessage (Notifications.type.review, showMessage, true);
	}

	[HideInInspector]
	public bool skipStartSet = false;

	/// <summary>
	/// Receives the quality factor (1, 0.4 or -0.5). Candidates are tried in priority order until
	/// one is assigned: bad freshness always, good freshness 30% of the time at factor 1, favourite
	/// 40%, speed 30%, quality 30%, service 30%.
	/// </summary>
	void AssignThought(float freshness){

		bool assigned = false;
		bool ignoreSetThought = false;

		if (hasProduct) {
			if (!assigned) {
				// Only the -0.5 factor is at or below 0.3, and only 1 reaches 0.7, so 0.4 never
				// produces a freshness thought.
				if (freshness <= 0.3f) {
					assigned = true;
					ignoreSetThought = true;
					thought = mng.GetRandomThought ("freshness", false);
					thoughtReview = mng.GetRandomThought ("freshnessReview", false);
				} else {
					int x = UnityEngine.Random.Range(0, 100);
					if (x >= 70) {
						if (freshness >= 0.7f) {
							assigned = true;
							ignoreSetThought = true;
							thought = mng.GetRandomThought ("freshness", true);
							thoughtReview = mng.GetRandomThought ("freshnessReview", true);
						}
					}
				}
			}
					
			if(!assigned){
				int x = UnityEngine.Random.Range(0, 100);
				if (x >= 60) {
					assigned = true;
					if (food) {
						if (favoriteAvailable) {
							thought = mng.GetRandomThought ("favoriteFood", true);
						} else {
							thought = mng.GetRandomThought ("favoriteFood", false);
						}
					} else {
						if (favoriteAvailable) {
							thought = mng.GetRandomThought ("favorite", true);
						} else {
							thought = mng.GetRandomThought ("favorite", false);
						}
					}
				}
			}
			// Skipped when the line wait already produced a negative speed thought, so that
			// thought and its review are kept.
			if(!assigned && !setNegTimeThought){

				int x = UnityEngine.Random.Range(0, 100);
				if (x >= 70) {
					if (speedHappiness >= 70f) {
						assigned = true;
						ignoreSetThought = true;
						thought = mng.GetRandomThought ("speed", true);
						thoughtReview = mng.GetRandomThought ("speedReview", true);
					}else if(speedHappiness <= 25f){
						assigned = true;
						ignoreSetThought = true;
						thought = mng.GetRandomThought ("speed", false);
						thoughtReview = mng.GetRandomThought ("speedReview", false);
					}
				}
			}
			if(!assigned){
			
				int x = UnityEngine.Random.Range(0, 100);
				if (x >= 70) {
					assigned = true;
					ignoreSetThought = true;
					if (qualityHappiness >= 50f) {
						thought = mng.GetRandomThought ("quality", true);
						thoughtReview = mng.GetRandomThought ("qualityReview", true);
					} else {
						thought = mng.GetRandomThought ("quality", false);
						thoughtReview = mng.GetRandomThought ("qualityReview", false);
					}

				}


			}
			if(!assigned){

				int x = UnityEngine.Random.Range(0, 100);
				if (x >= 70) {
					assigned = true;
					ignoreSetThought = true;
					if (serviceHappiness >= 50f) {
						thought = mng.GetRandomThought ("service", true);
						thoughtReview = mng.GetRandomThought ("serviceReview", true);
					} else {

						thought = mng.GetRandomThought ("service", false);
						thoughtReview = mng.GetRandomThought ("serviceReview", false);
					}

				}


			}

			// The favourite thought has no review text, so when it or nothing was picked, a
			// quality or service review is chosen 50/50.
			if (!ignoreSetThought) {
				int randomThought = UnityEngine.Random.Range (0, 2);
				switch (randomThought) {
				case 0:
					if (qualityHappiness >= 50f) {
						thoughtReview = mng.GetRandomThought ("qualityReview", true);
					} else {
						thoughtReview = mng.GetRandomThought ("qualityReview", false);
					}
					break;
				case 1:
					if (serviceHappiness >= 50f) {
						thoughtReview = mng.GetRandomThought ("serviceReview", true);
					} else {
						thoughtReview = mng.GetRandomThought ("serviceReview", false);
					}
					break;
				}
			}



		} else {
			// Getting no product always gives a no-coffee thought, with its own variant when the
			// favourite drink is the regular coffee asset.
			assigned = true;

			if (favoriteDrink.assetId == "RegularCoffee") {
				thought = mng.GetRandomThought ("noRegularCoffee", true);
				thoughtReview = mng.GetRandomThought ("noRegularCoffeeReview", true);
			} else {
				thought = mng.GetRandomThought ("noCoffee", true);
				thoughtReview = mng.GetRandomThought ("noCoffeeReview", true);
			}
		}
	}

	public bool InLine() {
		return currentState == state.line || currentState == state.order;
	}

	void ModifySpeedHappiness(int modification){
		// Speed happiness is frozen during a repeat visit so a second wait in line does not count
		// against the first.
		if (!secondOrder) {
			speedHappiness += modification;
			speedHappiness = Mathf.Clamp (speedHappiness, -100, 100);
		}
	}

	void ModifyServiceHappiness(int modification){
		serviceHappiness += modification;
		serviceHappiness = Mathf.Clamp (serviceHappiness, -100, 100);
	}

	void ModifyQualityHappiness(int modification){
		qualityHappiness += modification;
		qualityHappiness = Mathf.Clamp (qualityHappiness, -100, 100);
	}
	public Client lineTargetScript;

	/// <summary>
	/// The order state halts pathing so the client stands at the counter; the table state sits the
	/// client for 20..24 whole seconds.
	/// </summary>
	public void SwitchState(state s){
		currentState = s;
		switch (s) {
		case state.order:
			targetType = string.Empty;
			ai.target = null;
			ai.canMove = false;
			break;
		case state.table:
			SetTime (UnityEngine.Random.Range (20, 25));
			targetType = string.Empty;
			ai.target = null;
			ai.canMove = false;
			anim.SetBool("Sit", true);
			break;
		}
	}

	public void SetTime(float t){
		waitTime = t;
	}

}
