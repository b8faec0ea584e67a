/*
 * Spawns customers at this object's position on a timer while time runs, picking a special client,
 * a reviewer or a regular male or female avatar, and grouping regular spawns when a group is
 * forming. The spawn interval shrinks with reputation level and boost, and ambient crowd volume
 * follows the client count.
 */
using UnityEngine;
using System;

public class Spawner : MonoBehaviour {

	public GameObject[] clientMale;
	public GameObject[] clientFemale;
	public GameObject[] specialClient;
	public GameObject reviewerAvatar;

	[HideInInspector]
	public float reviewerTime = 2000f;

	[HideInInspector]
	public float spawnSpecialTime = 1800f;

	public float spawnTime;
	private Manager mng;

	float time;

	int spawned = 0;

	public bool spawnSpecial = false;
	public bool spawnReviewer = false;

	/// <summary>
	/// Forces the very first spawn to roll 0 so it starts a group.
	/// </summary>
	public bool spawnTestGroup = true;
	public bool spawnTestFamily = true;

	Groups groupMng;
	/// <summary>
	/// Group being filled; regular spawns join it until it reaches its expected size, then it is
	/// cleared.
	/// </summary>
	Groups.CustomerGroup lastGroup;

	public bool specialClientEnabled;

	public float peopleNoiseMax = 0.2f;
	[HideInInspector]
	public AudioSource peopleNoise;

	public int customersInShopLimit = 40;

	// Use this for initialization
	void Start () {
		mng = GameObject.Find ("Manager").GetComponent<Manager> ();
		groupMng = GetComponent<Groups> ();
		peopleNoise = GetComponent<AudioSource> ();
		time = spawnTime;
	}
	
	// Update is called once per frame
	void Update () {
		if (mng.timeRunning) {
		
			// The spawn timer pauses while more than customersInShopLimit clients are in the shop.
			if (mng.clients <= customersInShopLimit) {
				time -= Time.deltaTime;
			}

			reviewerTime -= Time.deltaTime;

			if (specialClientEnabled) {
				spawnSpecialTime -= Time.deltaTime;
			}


			if(spawnSpecialTime <= 0f){
				spawnSpecialTime = UnityEngine.Random.Range (2000, 2500);
				// Each time the special timer runs out there is a 50% chance, only past level 1,
				// of queuing a special client for the next spawn.
				if (UnityEngine.Random.Range (0, 100) >= 50 && mng.currentLevel > 1) {
					
					spawnSpecial = true;
				}
			}

			if (reviewerTime <= 0f) {
				reviewerTime = UnityEngine.Random.Range (2000, 2500);
				spawnReviewer = true;
			}

			// Spawning needs an expired timer, at least one menu drink, an active employee and an
			// open shop; otherwise the timer stays at or below zero until these hold.
			if (time <= 0f && mng.menuDrinks.Count > 0 && mng.employeeMng.GetActiveEmployees() >= 1 && mng.open) {

				mng.totalClients++;
				mng.clients++;
				//DEBUG
				spawned++;

				int random = 0;

				if (spawnTestGroup) {
					spawnTestGroup = false;
					random = 0;
				} else {
					random = UnityEngine.Random.Range (0, 100);
				}

				// A new group starts on a roll of 0..5*(repLevel+1), e.g. 6 in 100 at level 0, and
				// while a group is short of members spawns come every 2 seconds; groups expect 2
				// or 3 members.
				if (random <= 5 * (mng.currentRepLevel + 1) || ((lastGroup != null && lastGroup.members.Count < lastGroup.expectedMembers - 1) || spawnTestFamily)) {

					spawnTestFamily = false;
					if (lastGroup == null) {
						lastGroup = new Groups.CustomerGroup (UnityEngine.Random.Range (2, 4));
					}
					spawnTime = 2f;
				} else {
					switch (mng.currentRepLevel) {

					case 0:
						spawnTime = UnityEngine.Random.Range (25, 30);
						// Boost shortens the interval: with boost 50, a level 0 roll of 25..29
						// seconds becomes about 16.7..19.3.
						spawnTime /= (mng.boost + 100) / 100f;
						break;
					case 1:
						spawnTime = UnityEngine.Random.Range (18, 21);
						spawnTime /= (mng.boost + 100) / 100f;
						break;
					case 2:
						spawnTime = UnityEngine.Random.Range (13, 16);
						spawnTime /= (mng.boost + 100) / 100f;
						break;
					case 3:
						spawnTime = UnityEngine.Random.Range (8, 11);
						spawnTime /= (mng.boost + 100) / 100f;
						break;
					case 4:
					default:
						spawnTime = UnityEngine.Random.Range (7, 10);
						spawnTime /= (mng.boost + 100) / 100f;
						break;
					
					}
				}

				time = spawnTime;

				// Special clients and reviewers take priority over a regular spawn and never join
				// the group being formed.
				if (spawnSpecial) {

					spawnSpecial = false;

					int randomFace = 0;

					GameObject c = Instantiate (specialClient [UnityEngine.Random.Range (0, specialClient.Length)], transform.position, transform.rotation) as GameObject;

					int randomSex = UnityEngine.Random.Range (0, 2);

					Client clientScript = c.GetComponent<Client> ();

					clientScript.avatarIdx = randomFace;
					clientScript.avatarType = "Special";
					clientScript.name = "Marla Quenby";
					clientScript.sex = randomSex;

					clientScript.favoriteDrink = mng.trendingMng.GetDrink ();
					clientScript.favoriteFood = mng.trendingMng.GetFood ();
				
				} else if (spawnReviewer) {

					spawnReviewer = false;

					int randomFace = 0;

					GameObject c = Instantiate (reviewerAvatar, transform.position, transform.rotation) as GameObject;

					int randomSex = UnityEngine.Random.Range (0, 2);

					Client clientScript = c.GetComponent<Client> ();

					clientScript.avatarIdx = randomFace;
					clientScript.avatarType = "Reviewer";
					clientScript.name = "Mr. Latteau";
					clientScript.sex = randomSex;

					clientScript.favoriteDrink = mng.trendingMng.GetDrink ();
					clientScript.favoriteFood = mng.trendingMng.GetFood ();

					clientScript.review = true;

				} else {

					int randomSex = UnityEngine.Random.Range (0, 2);

					GameObject c;

					int randomFace = 0;

					if (randomSex == 0) {

						randomFace = UnityEngine.Random.Range (0, clientMale.Length);
						c = Instantiate (clientMale [randomFace], transform.position, transform.rotation) as GameObject;
					} else {
						randomFace = UnityEngine.Random.Range (0, clientFemale.Length);
						c = Instantiate (clientFemale [randomFace], transform.position, transform.rotation) as GameObject;
					}



					Client clientScript = c.GetComponent<Client> ();

					clientScript.avatarType = "Normal";

					clientScript.avatarIdx = randomFace;

					clientScript.name = AssetManager.GetName (randomSex);

					clientScript.sex = randomSex;

					clientScript.favoriteDrink = mng.trendingMng.GetDrink ();
					clientScript.favoriteFood = mng.trendingMng.GetFood ();

					if (lastGroup != null) {
						lastGroup.members.Add (clientScript);
						clientScript.group = lastGroup;
						// The group closes once it holds its expected number of members, so the
						// next spawn can start a new one.
						if (lastGroup.members.Count >= lastGroup.expectedMembers) {
							lastGroup = null;
						}
					}
				}

			}
			// Crowd noise grows linearly with the client count and reaches peopleNoiseMax at 15
			// clients.
			peopleNoise.volume = Mathf.Min (((float)mng.clients / 15f) * peopleNoiseMax, peopleNoiseMax);
		}
	}
}
