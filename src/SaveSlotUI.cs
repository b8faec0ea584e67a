/*
 * Existing save slot. Click loads the profile at its id and moves to the location view, adding a
 * first coffee shop when the profile has none. Delete asks for confirmation, then removes the
 * profile, saves the profile list and redraws it.
 */
using UnityEngine;

public class SaveSlotUI : MonoBehaviour {
    private SavingSystem savingMng;
    private ProfileManager profileMng;
    private int id;

    void Start() {
        GameObject pr = GameObject.Find("ProfileSystem");
        savingMng = pr.GetComponent<SavingSystem>();
        profileMng = pr.GetComponent<ProfileManager>();
    }

    void Update() {

    }

    public void Configure(int id) {
        this.id = id;
    }

    public void Click() {
        savingMng.ActivateProfile(id);
        profileMng.ShowLocations();
        if (savingMng.activeProfile != null && savingMng.activeProfile.coffeeshops.Count == 0) {
            savingMng.AddCoffeeShop(string.Empty, 0, profileMng.missionsMng.GetMissions(0));
            savingMng.ActivateCoffeeshop(0);
        }
        profileMng.HideProfiles();
    }

    public void Delete() {
        profileMng.dialogMng.ShowMessage("badge", 0, "Do you really want to delete this save?",
            "Yes", "No", () => {
                // Compared before RemoveProfile, while id still points at the profile being
                // deleted; the location view is hidden only when that profile is the active one.
                if (savingMng.activeProfile == savingMng.savedProfiles[id]) { profileMng.HideLocations(); }
                savingMng.RemoveProfile(id);
                savingMng.SaveProfile();
                profileMng.ShowProfiles();
            }, null);
    }
}
