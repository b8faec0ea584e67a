/*
 * Swings a spotlight around its z axis while the awards run. In state 1 it eases from startAngle
 * to a random target over 1/speed seconds of unscaled time, then picks a new target that swings
 * the other way. In state 2 it eases to winnerRotation. SwitchState restarts each ease from the
 * current angle, and state 0 hides the light and resets its rotation.
 */
using UnityEngine;

public class SpotlightAnimation : MonoBehaviour {

	public float winnerRotation;
	public Transform winner;
	public GameObject spotlight;

	private float speed2 = 6.0f;

	private Transform myTransform;
	private float targetRotation;
	private int state;//0:idle, 1:searching, 2:winner
	private int lastDirection;
	private float startAngle;
	private float timer = 0;
	private float speed;


	void Awake(){

		myTransform = transform;
		SetRandomAngle();

		// Swing speed: at 2 each swing takes 0.5 seconds.
		speed = Random.Range(1f, 2.2f);
	}


	void Update () {
	
		switch(state){
			
			case 0:
				break;
			
			case 1:
			
				myTransform.eulerAngles = new Vector3(myTransform.eulerAngles.x, myTransform.eulerAngles.y, Mathf.LerpAngle(startAngle, targetRotation, speed * timer));
				
				timer = Mathf.Clamp(timer + Time.unscaledDeltaTime, 0, 1/speed);
				
				// Once within 0.1 degrees of the target, it restarts from the current angle toward
				// a new target.
				if(Mathf.Abs(myTransform.eulerAngles.z - targetRotation) <= 0.1f){
					
					timer = 0;
					startAngle = myTransform.eulerAngles.z;
					SetRandomAngle();
				}
				break;

			case 2:

				// speed2 * timer reaches 1 after 1/6 second, well before the clamp at 1/speed, so
				// the light settles on the winner almost at once.
				myTransform.eulerAngles = new Vector3(myTransform.eulerAngles.x, myTransform.eulerAngles.y, Mathf.LerpAngle(startAngle, winnerRotation, speed2 * timer));
				
				timer = Mathf.Clamp(timer + Time.unscaledDeltaTime, 0, 1/speed);
                break;
		}
	}

	public void SwitchState(int state){

		timer = 0;
		startAngle = myTransform.eulerAngles.z;

		this.state = state;

		if(this.state != 0){
			
			spotlight.SetActive(true);
		}else{

			spotlight.SetActive(false);
			// Resets all three axes, not only z.
			myTransform.eulerAngles = Vector3.zero;
		}
	}

	private void SetRandomAngle(){

		int rotDirection = 1;
		
		// lastDirection starts at 0, so the first direction is random; after that the direction
		// always alternates.
		if(lastDirection == 1){
			
			rotDirection = -1;
			
		}else if(lastDirection == -1){
			
			rotDirection = 1;
			
		}else{
			
			rotDirection = Random.Range(0, 2) == 0?-1:1;
		}

		lastDirection = rotDirection;
		
		// The integer Random.Range excludes its upper bound, so targets are 10 to 24 degrees, or
		// 336 to 350 degrees on the negative side.
		targetRotation = rotDirection == -1? 360 - Random.Range(10, 25) : Random.Range(10, 25);
	}
}
