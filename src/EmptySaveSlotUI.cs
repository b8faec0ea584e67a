/*
 * Empty save slot button: clicking it creates a profile named after the slot id, activates it,
 * gives it a first coffee shop when it has none and moves from the profile list to the location
 * view. Configure must set the id before Click.
 */
using UnityEngine;

public class EmptySaveSlotUI : MonoBehaviour {
    private SavingSystem savingMng;
    private ProfileManager profileMng;
    private int id;

    public void Configure(int id) {
        this.id = id;
    }

    void Start() {
        GameObject pr = GameObject.Find("ProfileSystem");
        savingMng = pr.GetComponent<SavingSystem>();
        profileMng = pr.GetComponent<ProfileManager>();
    }

    void Update() {
    }

    public void Click() {
        savingMng.CreateProfile("Save" + id);
        // Activates the last entry, relying on CreateProfile having appended the new profile.
        savingMng.ActivateProfile(savingMng.savedProfiles.Count - 1);
        profileMng.ShowLocations();

        if (savingMng.activeProfile != null && savingMng.activeProfile.coffeeshops.Count == 0) {
            savingMng.AddCoffeeShop(string.Empty, 0, profileMng.missionsMng.GetMissions(0));
            savingMng.ActivateCoffeeshop(0);
        }

        profileMng.HideProfiles();
    }
}
