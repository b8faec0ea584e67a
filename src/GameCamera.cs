/*
 * Moves the main camera, zooming with the scroll wheel and panning with WASD or edge scrolling,
 * within configured limits. Scroll input only changes a clamped target, and the camera eases
 * toward that target every frame. Each pan step is added to running offsets that are checked
 * against xLimits and yLimits. Both are blocked while the food camera, a fixed camera or the
 * awards sequence is active, and zoom input also needs no overlay screen or the Edit screen.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {
	private Manager mng;

	public Camera menuCamera;
	
	private float zoomTranslationTarget;
	public float minZoom = -30.0f;
	public float maxZoom = 42.0f;
	private float boundary = 5.0f;
	private float camSpeed = 5.0f;
	
	private float currentZoom;
	private float scale = 1.0f;
	
	public float zoomSpeed = 10.0f;
	
	/// <summary>
	/// Running pan offset from the start position; each move is checked against the limits before
	/// it is made, so the offset can pass a limit by up to one step.
	/// </summary>
	private float xBalance;
	private float yBalance;
	
	private float translateDistance;
	
	public Vector2 xLimits;
	public Vector2 yLimits;

	// Use this for initialization
	void Start () {
		mng = GameObject.Find("Manager").GetComponent<Manager>();
	}
	
	void OnGUI() {
		// Unity can call OnGUI more than once per frame, so menuCamera may render several times in
		// a frame.
		menuCamera.Render();
	}

	// Update is called once per frame
	void Update () {
		// The edge-scroll margin grows with screen height: at 1080 pixels high it is 5 × 1080/768
		// ≈ 7 pixels.
		scale = (float)Screen.height / 768.0f;
		
		if ( Input.GetAxis("Mouse ScrollWheel") > 0 ) // Forward
		{
			if( mng.activeScreen == Enumerators.overScreen.None || mng.activeScreen == Enumerators.overScreen.Edit ) {
				if( !mng.foodCameraEnabled  && !mng.fixedCamera && !mng.coffeeAwards.AwardsRunning() ) {
					zoomTranslationTarget += Mathf.Abs( Input.GetAxis("Mouse ScrollWheel") * zoomSpeed);
				}
			}
		}
		
		if ( Input.GetAxis("Mouse ScrollWheel") < 0 ) // Back
		{
			if( mng.activeScreen == Enumerators.overScreen.None|| mng.activeScreen == Enumerators.overScreen.Edit) {
				if( !mng.foodCameraEnabled  && !mng.fixedCamera && !mng.coffeeAwards.AwardsRunning() ) {
					zoomTranslationTarget -= Mathf.Abs( Input.GetAxis("Mouse ScrollWheel") * zoomSpeed );
				}
			}
		}
		
		zoomTranslationTarget = Mathf.Clamp( zoomTranslationTarget, minZoom, maxZoom );
		// Closes 20% of the remaining gap each frame: going from 0 toward 10, the zoom becomes 2,
		// then 3.6. This runs even while input is blocked, so a zoom already started still
		// finishes.
		float targetZoom = Mathf.Lerp( currentZoom, zoomTranslationTarget, 0.2f);
		
		transform.Translate(Vector3.forward * (targetZoom - currentZoom), Space.Self );
		currentZoom = targetZoom;
		
		if( !mng.coffeeAwards.AwardsRunning() && !mng.foodCameraEnabled && !mng.fixedCamera ) {
			if ( Input.GetKey(KeyCode.D) || Input.mousePosition.x > Screen.width - (boundary*scale) )
			{
				
				if( xBalance < xLimits[1] ) {
					// Unscaled time keeps panning working when the time scale is 0; holding Left
					// Shift doubles the speed.
					translateDistance = Input.GetKey(KeyCode.LeftShift) ? (camSpeed * 2.0f * Time.unscaledDeltaTime) : (camSpeed * Time.unscaledDeltaTime);
					xBalance += translateDistance;
					transform.Translate (translateDistance, 0, 0, Space.Self);
				}
			}
			
			if ( Input.GetKey(KeyCode.A) || Input.mousePosition.x < 0 + (boundary * scale) ) 
			{
				if( xBalance > xLimits[0] ) {
					translateDistance = (Input.GetKey(KeyCode.LeftShift) ? (camSpeed * 2.0f * Time.unscaledDeltaTime) : (camSpeed * Time.unscaledDeltaTime)) * -1.0f;
					xBalance += translateDistance;
					transform.Translate (translateDistance, 0, 0, Space.Self);
				}
			}
			
			if ( Input.GetKey(KeyCode.W) || Input.mousePosition.y > Screen.height - (boundary * scale) )
			{
				if( yBalance < yLimits[1] ) {
					translateDistance = Input.GetKey(KeyCode.LeftShift) ? (camSpeed * 2.0f * Time.unscaledDeltaTime) : (camSpeed * Time.unscaledDeltaTime);
					yBalance += translateDistance;
					transform.Translate (0, translateDistance, 0, Space.Self);
				}
			}
			
			if ( Input.GetKey(KeyCode.S) || Input.mousePosition.y < 0 + (boundary * scale) )
			{
				if( yBalance > yLimits[0] ) {
					translateDistance = (Input.GetKey(KeyCode.LeftShift) ? (camSpeed * 2.0f * Time.unscaledDeltaTime) : (camSpeed * Time.unscaledDeltaTime)) * -1.0f;
					yBalance += translateDistance;
					transform.Translate (0, translateDistance, 0, Space.Self);
				}
			}
		}
	}
}
