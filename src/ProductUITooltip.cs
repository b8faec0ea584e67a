/*
 * While the pointer is over this element, each frame asks the manager's tooltip to show the title
 * and text at a point taken from this element's screen position. Enter sets the flag that drives
 * this and Exit clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductUITooltip : MonoBehaviour {

	public string title;
	public string text;

	private bool over;

	private RectTransform rectTransform;
	private Manager mng;
	
	public enum TooltipPivot{TopLeft, TopRight}
	public TooltipPivot pivot = TooltipPivot.TopLeft;
	public bool useHeader = true;

	// Use this for initialization
	void Start () {
		mng = GameObject.Find("Manager").GetComponent<Manager>();
		rectTransform = GetComponent<RectTransform>();
	}

	// Update is called once per frame
	void Update () {
		if (over){
			Vector2 tmp = Vector2.zero;

			switch (pivot){
			case TooltipPivot.TopLeft:
				// Subtracting y from Screen.height turns the bottom-origin screen position into a
				// top-origin one. TopRight also moves left by the element's width.
				tmp = new Vector2(rectTransform.position.x, Screen.height - rectTransform.position.y);
				break;
			case TooltipPivot.TopRight:
				tmp = new Vector2(rectTransform.position.x - rectTransform.sizeDelta.x, Screen.height - rectTransform.position.y);
				break;
			}
			mng.tooltip.ShowTooltip(title, text, tmp, false, useHeader);
		}
	}

	public void Enter(){
		over = true;
	}

	public void Exit(){
		over = false;
	}
}
