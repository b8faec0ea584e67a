/*
 * Food entry button that hands its food to the active station's food manager; with no station
 * config the click does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodItemManagerControllerUI : MonoBehaviour {
    private Manager mng;
    public Manager.Food food;

    void Start() {
        GetManager();
    }

    private void GetManager() {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
    }

    public void Assign() {
        if (mng.stationConfig) {
            mng.stationConfig.foodManager.AssignFood(food);
        }
    }
}
