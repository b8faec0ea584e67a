/*
 * Applies the chosen logo texture to the scene object named "Logo" and saves the choice on the
 * Manager and the active coffee shop. It then shows the store, clears both welcome flags, resets
 * the active screen and, when the tutorial is on, starts tutorial message 1.
 */
using UnityEngine;

public class LogoUI : MonoBehaviour {
    public int index;
    private Manager mng;

    private void Start() {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
    }

    public void SetLogo() {
        GameObject wall = GameObject.Find("Logo");
        wall.GetComponent<Renderer>().material.SetTexture("_MainTex", mng.logosTextures[index].texture);
        wall.GetComponent<EditShader>().RefreshOriginalMaterial();
        mng.brandingIndex = index;
        mng.savingMng.activeCoffeeShop.brandingIndex = mng.brandingIndex;
        mng.storeRef.gameObject.SetActive(true);
        mng.savingMng.activeCoffeeShop.showWelcome = false;
        mng.activeScreen = Enumerators.overScreen.None;
        if (mng.showTutorial) {
            mng.onTutorial = true;
            mng.notificationMng.ShowMessage(1, true);
        }
        mng.showWelcome = false;
    }
}
