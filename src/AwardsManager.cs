/*
 * Runs the year-end awards ceremony as a click-driven state machine kept in state, where -1 means
 * normal play. SendAwardsNotification marks the invitation, and StartAwards then starts the music
 * and calls SwitchState(0), which pauses the game, hides most canvases and plays the fade
 * animation. In state 1 clicks move through the host's lines, state 2 counts down under a drum
 * roll, and GetRank then picks the win path (state 3) or the loss path (state 4). A last click in
 * state 5 calls SwitchState(-1), which restores canvases and spotlights and resumes play.
 */
using UnityEngine;

public class AwardsManager : MonoBehaviour {

	public SpotlightAnimation[] spotlights;
	public Transform meshText;
	public GameObject[] effects;
	public GameObject group;

	/// <summary>
	/// Any value other than -1 makes AwardsRunning return true.
	/// </summary>
	[HideInInspector] public int state = -1;
	/// <summary>
	/// StartAwards does nothing until this is set, and returning to state -1 clears it, so each
	/// ceremony needs a new invitation.
	/// </summary>
	[HideInInspector] public bool notificationSent = false;

	private GameObject nameMesh;
	private Manager mng;
	private Animator anim;
	/// <summary>
	/// Rival names that can be announced when the player loses.
	/// </summary>
	private string[] coffeeShops = new string[] { "Prism", "Startots", "Cafe Ole", "Black Jungle", "Little Cup", "Toors", "Ceste" };

	/// <summary>
	/// Filled in state 0 so that state -1 can turn the same canvases back on.
	/// </summary>
	private Canvas[] canvases;

	private float timer = 0;

	private int conversation;

	// Use this for initialization
	void Start () {
	
		mng = GameObject.Find("Manager").GetComponent<Manager>();
		group.SetActive(false);
		anim = GetComponent<Animator>();
	}
	
	/// <summary>
	/// Rerolls until the pick differs from the player's shop name; if that name is not in the list,
	/// the first roll is kept.
	/// </summary>
	private string GetRandomWinner(){

		int index = 0;
		do{
			index = Random.Range(0, coffeeShops.Length);
		}while(coffeeShops[index] == mng.savingMng.activeCoffeeShop.coffeeShopName);
				
		return coffeeShops[index];
	}

	/// <summary>
	/// Rank 0 means the player wins. Otherwise each 200 points short of 5000 adds one, rounded
	/// down: 4900 gives 1 + 0 = 1 and 4100 gives 1 + 4 = 5.
	/// </summary>
	private int GetRank(){

		if(mng.repProgress >= 5000){
			
			return 0;
		}

		return 1 + (int)(Mathf.Max(0, 5000 - mng.repProgress) / 200);
	}

	public bool AwardsRunning(){

		return state !=-1;
	}

	// Update is called once per frame
	void Update () {
		
		switch(state){

		case 1:
			if(Input.GetMouseButtonDown(0)){

				// The first click shows the announcement. The second starts the drum roll and
				// leaves state 1, so no third case is needed.
				conversation++;
				switch(conversation){
					
				case 1:
					mng.notificationMng.ShowMessage(12, "the winner for this year's awards is...", false);
					break;
					
				case 2:
					mng.notificationMng.Hide();
					mng.musicMng.StartDrumRoll();
					mng.soundMng.PlaySound(4);
					SwitchState(2);
					break;
				}

			}
			break;

		case 2://Waiting and spinning

			// Counts down with scaled Time.deltaTime, while the spotlights move on unscaled time.
			timer -= Time.deltaTime;
			if(timer <= 0){
				
				mng.musicMng.DrumRollStopped();

				foreach(GameObject go in effects){
					
					go.SetActive(true);
				}
				
				int award = GetRank();

				if(award == 0){

					nameMesh = FlyingText.GetObject(mng.savingMng.activeCoffeeShop.coffeeShopName, meshText.position, meshText.rotation);
					mng.notificationMng.ShowMessage(12, mng.savingMng.activeCoffeeShop.coffeeShopName + "!", false);

					mng.AddMoney(10000);
					mng.StartBoost(100);

					mng.notificationMng.popupsMng.AddPopup("Prize", "You won 10K!", Enumerators.Effects.None);
					mng.notificationMng.popupsMng.AddPopup("Reputation Boost", "Expect more customers.", Enumerators.Effects.None);

					SwitchState(3);

				}else{

					string winner = GetRandomWinner();

					nameMesh = FlyingText.GetObject(winner, meshText.position, meshText.rotation);
					mng.notificationMng.ShowMessage(12, winner + "!", false);

					SwitchState(4);
				}
			}
			break;

		case 3:
			if(Input.GetMouseButtonDown(0)){

				mng.notificationMng.ShowMessage(12, "Congratulations! keep delighting us with your amazing coffee.", true);
				SwitchState(5);
			}
			break;

		case 4:
			if(Input.GetMouseButtonDown(0)){

				int place = GetRank() + 1;
				// Places 11 to 19 get "th" because their tens digit is 1; otherwise the last digit
				// decides, so 2 gives "2nd" and 22 gives "22nd".
				string suffix = place % 100 / 10 == 1 ? "th" : place % 10 == 1 ? "st" : place % 10 == 2 ? "nd" : place % 10 == 3 ? "rd" : "th";
				mng.notificationMng.ShowMessage(12, mng.savingMng.activeCoffeeShop.coffeeShopName + " ranked " + place + suffix + ", good luck for next year. Keep improving your reputation.", true);
				SwitchState(5);
			}
			break;

		case 5:
			if(Input.GetMouseButtonDown(0)){

				foreach(GameObject go in effects){
					
					go.SetActive(false);
				}

				mng.notificationMng.Hide();
				SwitchState(-1);
				mng.Play(true);
			}
			break;
		}
	}

	public void ShowAwardsGroup(){

		group.SetActive(true);
	}

	public void SwitchState(int state){

		switch(state){

		case -1:
		//Main game mode
                
			group.SetActive(false);
			notificationSent = false;

			Destroy(nameMesh);

			// Still null if state -1 is reached without passing through state 0.
			if(canvases == null){
						
				canvases = GameObject.FindObjectsOfType<Canvas>();
			}

			if(canvases != null){
				
				foreach(Canvas c in canvases){
					
					c.enabled = true;
				}
			}

			foreach(SpotlightAnimation sp in spotlights){
				
				sp.SwitchState(0);
			}

			mng.musicMng.StopAwardsMusic();
			mng.spawner.peopleNoise.Play();
			break;

		case 0:
		//Fading

			Time.timeScale = 1;
			mng.Pause();
			
			canvases = GameObject.FindObjectsOfType<Canvas>();
			foreach(Canvas c in canvases){
				
				// These three canvases stay on so the ceremony's messages and popups can still be
				// seen.
				if(c.name != "Dialog" && c.name != "SmallPopup" && c.name != "BigPopup"){
					
					c.enabled = false;
				}
			}
			
			anim.Play("FadeInAwards");
			break;

		case 1:
			conversation = 0;
			mng.notificationMng.ShowMessage(12, "Welcome to the Du Latte Coffee Shop Awards", false);
			break;

		case 2:
			foreach(SpotlightAnimation sp in spotlights){
				
				// Six-second drum roll that Update counts down in state 2.
				timer = 6;
				sp.SwitchState(1);
			}
			break;

		case 3:
		case 4:
			foreach(SpotlightAnimation sp in spotlights){
				
				sp.SwitchState(2);
			}
			break;
		}

		// The field is set only after the switch, because the parameter shadows it; the cases
		// above therefore still see the previous state.
		this.state = state;
	}

	public void SendAwardsNotification(){
		
		notificationSent = true;	
		mng.notificationMng.ShowMessage(9, "You have been invited to the Du Latte Coffee Shop Awards next month! Get Ready!", true);
	}

	public void StartAwards(){


		// Runs only after SendAwardsNotification has been called.
		if(notificationSent){
			
			mng.soundMng.PlaySoundDelayed(3, 2.0f);
			
			mng.musicMng.StartAwardsMusic();

			mng.spawner.peopleNoise.Stop();
			if(mng.stationConfig){
				mng.stationConfig.StopMachineSounds();
			}

			SwitchState(0);
		}
	}

}
