/*
 * Turns left clicks and mouse hovers over the game view into actions on employees and clients.
 * While the employee menu is closed and no overlay, food camera, store, awards sequence or UI
 * element is in the way, a ray from the game camera is tested against layers 8 and 9. Clicking an
 * employee opens the context menu at the cursor, clicking a client opens its detail, and hovering
 * shows a tooltip. The menu's buttons then call EmployeeContextAction, which acts on the employee
 * from the last click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ContextHandler : MonoBehaviour {

	private Manager mng;

	public GameObject employeeContextMenu;
	private EmployeeContextMenuUI employeeContextMenuUI;

	private Camera foodCamera;
	private AddFoodButton foodButton;

	private Vector2 screenScale;

	private EmployeeContextMenu contextRef;

	private LayerMask mask = 0x0200;
	private LayerMask maskFood = 0x4000;

	// Use this for initialization
	void Start () {
		// Converts mouse pixels into a 1366x768 reference space; on a screen 1920 pixels wide, the
		// x scale is 1366/1920 ≈ 0.71.
		screenScale = new Vector2 (1366.0f / Screen.width, 768.0f / Screen.height);

		mask = 0x0200;
		// Combining bit 9 with bit 8 means raycasts hit only layers 9 and 8, the two layers
		// handled below.
		mask = mask | (0x0100);

		mng = GetComponent<Manager>();

		employeeContextMenuUI = employeeContextMenu.GetComponent<EmployeeContextMenuUI>();
	}
	
	// Update is called once per frame
	void Update () {
		if( !employeeContextMenu.activeInHierarchy ) {
			if( Input.GetMouseButtonDown(0) && mng.activeScreen == Enumerators.overScreen.None && !mng.foodCameraEnabled && mng.storeRef.hidden && mng.coffeeAwards.state == -1 && !EventSystem.current.IsPointerOverGameObject() && !mng.mouseOverMachine ) {
				Ray ray = mng.gameCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				if( Physics.Raycast( ray, out hit, 100, mask ) ) {
					if( hit.transform.tag == "Employee" ) {
						contextRef = hit.transform.GetComponent<EmployeeContextMenu>();

						// Clamping x to 50–1316 keeps the menu at least 50 reference units in from
						// each side edge.
						employeeContextMenu.GetComponent<Image>().rectTransform.anchoredPosition = new Vector3( Mathf.Clamp(Input.mousePosition.x * screenScale.x, 50.0f, 1316.0f), Input.mousePosition.y * screenScale.y, 0);
						employeeContextMenu.SetActive(true);
					}

					if( hit.transform.gameObject.layer == 8 ) {
						mng.ClientDetail(hit.transform.GetComponent<Client>());
					}
				}
			}

			if( mng.activeScreen == Enumerators.overScreen.None && !mng.foodCameraEnabled && mng.storeRef.hidden && mng.coffeeAwards.state == -1 && !EventSystem.current.IsPointerOverGameObject() ) {
				Ray ray = mng.gameCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				if( Physics.Raycast( ray, out hit, 100, mask ) ) {
					if( hit.transform.gameObject.layer == 9 ) {
						EmployeeController controller = hit.transform.GetComponent<EmployeeController>();

						// Salary is shown multiplied by 1000, so 1.5 appears as $1500; y is
						// flipped because mouse y counts up from the bottom of the screen.
						mng.tooltip.ShowTooltip( controller.stats.name, "<b>LEVEL</b> " + controller.stats.level + "\n<b>BARISTA</b> " + controller.stats.barista + "\n<b>SERVICE</b> " + controller.stats.service + "\n<b>SPEED</b> " + controller.stats.speed + "\n<b>SALARY</b> $" + (controller.stats.salary * 1000.0f), new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y ), false, true );
					}

					if( hit.transform.gameObject.layer == 8 ) {
						Client controller = hit.transform.GetComponent<Client>();

						Vector3 screenPos = mng.gameCamera.WorldToScreenPoint(controller.transform.position + new Vector3(0, 1, 0));
						mng.tooltip.ShowTooltip( controller.name, string.Empty, new Vector2( screenPos.x , Screen.height - screenPos.y ), true, true );
					}
				}
			}
		}
	}

	public void EmployeeContextAction(string action) {
		if( contextRef ) {
			// The menu closes for any action string, and unrecognised strings do nothing more;
			// contextRef keeps the last clicked employee afterwards.
			employeeContextMenuUI.Hide();

			switch( action ) {
				case "Train":
					contextRef.Train();
					break;
				case "Unassign":
					contextRef.Unassign();
					break;
				case "Fire":
					contextRef.Fire();
					break;
			}
		}
	}
}
