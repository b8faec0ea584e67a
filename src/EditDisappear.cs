/*
 * Hides every object tagged EditDisappear while the Manager on this GameObject shows the Edit
 * screen, and shows them again once it leaves. lastState makes each switch run once, not on every
 * frame.
 */
using UnityEngine;

public class EditDisappear : MonoBehaviour
{
    private Manager mng;
    private Enumerators.overScreen lastState;
    private GameObject[] objectsToDisappear;

    void Awake()
    {
        mng = GetComponent<Manager>();
    }

    void Update()
    {
        if (mng.activeScreen == Enumerators.overScreen.Edit)
        {
            if (mng.activeScreen != lastState)
            {
                // The found array is kept because a tag search no longer returns deactivated
                // objects, and the restore loop below needs that array.
                objectsToDisappear = GameObject.FindGameObjectsWithTag("EditDisappear");
                foreach (GameObject ob in objectsToDisappear)
                {
                    ob.SetActive(false);
                }
                lastState = mng.activeScreen;
            }
        }
        else if(lastState == Enumerators.overScreen.Edit)
        {
            if (objectsToDisappear != null)
            {
                foreach (GameObject ob in objectsToDisappear)
                {
                    ob.SetActive(true);
                }
                objectsToDisappear = null;
                lastState = Enumerators.overScreen.None;
            }
        }
    }
}
