/*
 * Store tab button. SelectTab asks the Store on the grandparent transform to show this tab,
 * subject to the tutorial and overlay-screen state. ResetTab turns its Toggle off.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tab : MonoBehaviour
{
    public string tabID;

    Store storeRef;
    bool isDisabled = false;
    Toggle toggle;

    // Start is called before the first frame update
    void Start()
    {
        storeRef = transform.parent.parent.GetComponent<Store>();
        toggle = GetComponent<Toggle>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SelectTab()
    {
        // During the tutorial each tab opens only at its scripted conversation step, which it then
        // advances; Food and unknown tabs do nothing.
        if (storeRef.mng.onTutorial)
        {
            switch (tabID)
            {
                case "Stations":
                    if (storeRef.mng.notificationMng.messageIdx == 1 && storeRef.mng.notificationMng.conversationIdx == 3)
                    {
                        storeRef.ShowTab(tabID, false);
                        storeRef.mng.notificationMng.ClickPrimary();                       
                    }
                    break;
                case "Employees":
                    if (storeRef.mng.notificationMng.messageIdx == 1 && storeRef.mng.notificationMng.conversationIdx == 7)
                    {
                        storeRef.ShowTab(tabID, false);
                        storeRef.mng.notificationMng.ClickPrimary();
                    }
                    break;
                case "Machines":
                    if (storeRef.mng.notificationMng.messageIdx == 1 && storeRef.mng.notificationMng.conversationIdx == 9)
                    {
                        storeRef.ShowTab(tabID, false);
                        storeRef.mng.notificationMng.ClickPrimary();
                    }
                    break;
                case "Drinks":
                    if (storeRef.mng.notificationMng.messageIdx == 1 && storeRef.mng.notificationMng.conversationIdx == 11)
                    {
                        storeRef.ShowTab(tabID, false);
                        storeRef.mng.notificationMng.ClickPrimary();
                    }
                    break;
                case "Food":
                    break;
                default:
                    break;
            }

        }
        else
        {
            // With an overlay screen up, only Items and Stations can open, and only in edit mode
            // while the grid has no active item.
            if (storeRef.mng.activeScreen == Enumerators.overScreen.None)
                storeRef.ShowTab(tabID, false);
            else
            {
                if(tabID == "Items" || tabID == "Stations")
                {
                    if(storeRef.mng.activeScreen == Enumerators.overScreen.Edit && !storeRef.mng.GridHasActiveItem())
                    {
                        storeRef.ShowTab(tabID, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Setting isOn to false fires the Toggle's change listeners if it was on.
    /// </summary>
    public void ResetTab()
    {
        toggle.isOn = false;
    }
}
