/*
 * Label for one pending supply order that each frame shows what is being ordered and its remaining
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupplyRemainingControllerUI : MonoBehaviour {
	public Text remainingText;

	[HideInInspector]
	public Manager.SupplyOrder order;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (order != null) {
			switch (order.type) {
			case Enumerators.supplyType.Bean: // BeanOrder
					if(order.beanOrder != null) {
						// Seconds are cast to int, so 12.7 shows "12s"; orders of other types, or
						// missing their payload, leave the text unchanged.
						remainingText.text = "Ordering " + order.beanOrder.bean.name + " " + (int)order.remainingTime + "s";
					}
					break;
			case Enumerators.supplyType.Food: // FoodOrder
					if (order.foodOrder != null) {
						remainingText.text = "Ordering " + order.foodOrder.name + " " + (int)order.remainingTime + "s";
					}
					break;
			}
		}
	}
}
