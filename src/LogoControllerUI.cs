/*
 * Logo choice button that records its index as the controller's active logo when pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogoControllerUI : MonoBehaviour {
    [HideInInspector]
    public int index;

    [HideInInspector]
    public NameLogoController controller;

    public void SetLogoIndex() {
        controller.activeLogoIndex = index;
    }
}
