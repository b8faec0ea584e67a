/*
 * Marketing campaign row that shows a buy button while the campaign is inactive and an active
 * marker while it runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketingControllerUI : MonoBehaviour {
    public Manager.MarketingCampaign item;
    public int index;
    private Manager mng;
    public GameObject action, active;

    private void Start() {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
    }

    /// <summary>
    /// Checks the campaign every frame and flips the two objects only when the one that should show
    /// is off, so a campaign ending elsewhere brings back the buy button.
    /// </summary>
    private void Update() {
        if(item != null) {
            if (item.active) {
                if (!active.activeInHierarchy) {
                    action.SetActive(false);
                    active.SetActive(true);
                }
            }else {
                if (!action.activeInHierarchy) {
                    action.SetActive(true);
                    active.SetActive(false);
                }
            }
        }    
    }

    public void Buy() {
        // Activation and the button swap happen only when the cost is paid.
        if (mng.RemoveMoney(item.cost, true, Enumerators.PurchaseType.Marketing)) {
            item.Activate();
            action.SetActive(false);
            active.SetActive(true);
        }
    }
}
