/*
 * Forwards a button press to the MainUI controller's ShowManagerSupply.
 */
using UnityEngine;

public class BrewerAssign : MonoBehaviour {
  MainUIController mainUI;

  void Start () {
    mainUI = GameObject.Find ("MainUI").GetComponent<MainUIController> ();
  }

  public void ShowManagerSupply () {
    mainUI.ShowManagerSupply ();
  }
}
