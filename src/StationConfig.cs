/*
 * Manages the machines placed in one coffee station, where each machine type has a fixed array of
 * slot transforms and a parallel list of the slots currently occupied. AddMachine fills the first
 * free slot of a type, and StoreSellMachine empties one by its position in that list and passes
 * the machine's stats back to the Manager. Brewer and espresso controllers are also kept in
 * brewerControllers, whose indices act as keys in the Manager's batchesReferences, so removing one
 * renumbers those keys. The occupied lists also drive capacity queries, summed speed and quality,
 * and chained machine sounds throttled by a cooldown that Update counts down.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StationConfig : MonoBehaviour
{
    //every machine in each station
    public Transform[] grinder;
    public Transform[] brewer;
    public Transform[] espresso;
    public Transform[] blender;
    public Transform[] airpot;

    //machines in current station
    public List<MachineSlot> grinderSlots;
    public List<MachineSlot> brewerSlots;
    public List<MachineSlot> espressoSlots;
    public List<MachineSlot> blenderSlots;
    public List<MachineSlot> airpotSlots;

    /// <summary>
    /// Filled once in Awake from every MachineController under this object, independent of which
    /// slots hold machines.
    /// </summary>
    [HideInInspector]
    public MachineController[] machineControllers;

    /// <summary>
    /// Holds the controllers of brewer and espresso slots in the order they were added; a
    /// controller's position here is the number stored in mng.batchesReferences.
    /// </summary>
    public List<MachineController> brewerControllers;
    public List<MachineController> airpotControllers;

    public int brewedCoffee;
	/// <summary>
	/// Set in Start, so StoreSellMachine needs Start to have run before it is called; AddMachine
	/// does not use it.
	/// </summary>
	private Manager mng;
	public FoodDisplayManager foodManager;
    /// <summary>
    /// Seconds left before non-brew machine sounds may play again; counted down in unscaled time
    /// and clamped at zero.
    /// </summary>
    float lastMachineSoundPlayed;



    void Awake()
    {
        // The lists are created in Awake, which Unity runs before any Start, so other components
        // can add machines from their own Start.
        grinderSlots = new List<MachineSlot>();
        brewerSlots = new List<MachineSlot>();
        espressoSlots = new List<MachineSlot>();
        blenderSlots = new List<MachineSlot>();
        airpotSlots = new List<MachineSlot>();

        //these will be needed to determine the mouse over a batch of beans
        machineControllers = this.transform.GetComponentsInChildren<MachineController>();
    }
    // Use this for initialization
    void Start()
	{
        mng = GameObject.Find("Manager").GetComponent<Manager>();		
	}
	
	// Update is called once per frame
	void Update()
	{
        // Unscaled time keeps the sound cooldown running even while Time.timeScale is zero or
        // slowed.
        lastMachineSoundPlayed -= Time.unscaledDeltaTime;
        lastMachineSoundPlayed = Mathf.Max(0, lastMachineSoundPlayed);
	}

    /// <summary>
    /// Full means every slot transform of that type is occupied; an unknown type name counts as not
    /// full.
    /// </summary>
    public bool MachineTypeFull(string machineType)
    {
        switch(machineType)
        {
            case "Grinder":
                return grinderSlots.Count == grinder.Length;
            case "Espresso":
                return espressoSlots.Count == espresso.Length;
            case "Brewer":
                return brewerSlots.Count == brewer.Length;
            case "Blender":
                return blenderSlots.Count == blender.Length;
            case "Airpot":
                return airpotSlots.Count == airpot.Length;
        }

        return false;
    }

    /// <summary>
    /// Places either the given instance or a new one loaded from Resources by assetId into the
    /// first free slot of its type and records it. Returns false without creating anything when the
    /// type is full or its name is unknown. Espresso and brewer slots also enter brewerControllers,
    /// airpot slots enter airpotControllers, and grinders and blenders enter neither list.
    /// </summary>
    public bool AddMachine(Manager.Machine machine, GameObject machineInstance = null)
    {
        switch (machine.machineType)
        {
            case "Grinder":
                if (grinderSlots.Count < grinder.Length)
                {
                    GameObject newMachine;
                    // Unity's object truthiness is used here, so a destroyed instance is treated
                    // like null and a fresh prefab is loaded instead.
                    if (machineInstance)
                    {
                        newMachine = machineInstance;
                    }
                    else
                    {
                        newMachine = (GameObject)Instantiate(Resources.Load(machine.assetId, typeof(GameObject)));
                    }

                    //set machine position to the first empty machine spot
                    Transform slot = GetUnusedParent(grinder, grinderSlots);
                    newMachine.transform.position = slot.transform.position;
                    // World position is set before parenting and rotation is zeroed after, so the
                    // machine sits exactly on the slot and faces along the slot's own axes.
                    newMachine.transform.parent = slot;
                    newMachine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    // Sent after parenting so the machine's handler can find the slot's
                    // MachineController above it in the hierarchy.
                    newMachine.SendMessage("GetParentController");

                    MachineController machineController = slot.GetComponent<MachineController>();
                    grinderSlots.Add(new MachineSlot(newMachine, machine, slot));
                    // The slot's controller is told which machine it now runs; StoreSellMachine
                    // clears it again through Reset.
                    machineController.activeMachine = machine;

                    return true;
                }
                break;
            case "Espresso":
                if (espressoSlots.Count < espresso.Length)
                {
                    GameObject newMachine;
                    if (machineInstance)
                    {
                        newMachine = machineInstance;
                    }
                    else
                    {
                        newMachine = (GameObject)Instantiate(Resources.Load(machine.assetId, typeof(GameObject)));
                    }

                    //set machine position to the first empty machine spot
                    Transform slot = GetUnusedParent(espresso, espressoSlots);
                    newMachine.transform.position = slot.transform.position;
                    newMachine.transform.parent = slot;
                    newMachine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    newMachine.SendMessage("GetParentController");

                    MachineController machineController = slot.GetComponent<MachineController>();
                    espressoSlots.Add(new MachineSlot(newMachine, machine, slot));
                    machineController.activeMachine = machine;
                    // Espresso machines are registered in brewerControllers, not a list of their
                    // own, so they share the brewer numbering used by batch references.
                    brewerControllers.Add(machineController);
                    return true;
                }
                break;
            case "Brewer":
                if (brewerSlots.Count < brewer.Length)
                {
                    GameObject newMachine;
                    if (machineInstance)
                    {
                        newMachine = machineInstance;
                    }
                    else
                    {
                        newMachine = (GameObject)Instantiate(Resources.Load(machine.assetId, typeof(GameObject)));
                    }

                    //set machine position to the first empty machine spot
                    Transform slot = GetUnusedParent(brewer, brewerSlots);
                    newMachine.transform.position = slot.transform.position;
                    newMachine.transform.parent = slot;
                    newMachine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    newMachine.SendMessage("GetParentController");

                    MachineController machineController = slot.GetComponent<MachineController>();
                    brewerSlots.Add(new MachineSlot(newMachine, machine, slot));
                    machineController.activeMachine = machine;
                    brewerControllers.Add(machineController);
                    return true;
                }
                break;
            case "Blender":
                if (blenderSlots.Count < blender.Length)
                {
                    GameObject newMachine;
                    if (machineInstance)
                    {
                        newMachine = machineInstance;
                    }
                    else
                    {
                        newMachine = (GameObject)Instantiate(Resources.Load(machine.assetId, typeof(GameObject)));
                    }

                    //set machine position to the first empty machine spot
                    Transform slot = GetUnusedParent(blender, blenderSlots);
                    newMachine.transform.position = slot.transform.position;
                    newMachine.transform.parent = slot;
                    newMachine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    newMachine.SendMessage("GetParentController");

                    MachineController machineController = slot.GetComponent<MachineController>();
                    blenderSlots.Add(new MachineSlot (newMachine, machine, slot));
                    machineController.activeMachine = machine;
                    return true;
                }
                break;
            case "Airpot":
                if (airpotSlots.Count < airpot.Length)
                {
                    GameObject newMachine;
                    if (machineInstance)
                    {
                        newMachine = machineInstance;
                    }
                    else
                    {
                        newMachine = (GameObject)Instantiate(Resources.Load(machine.assetId, typeof(GameObject)));
                    }

                    //set machine position to the first empty machine spot
                    Transform slot = GetUnusedParent(airpot, airpotSlots);
                    newMachine.transform.position = slot.transform.position;
                    newMachine.transform.parent = slot;
                    newMachine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    newMachine.SendMessage("GetParentController");

                    MachineController machineController = slot.GetComponent<MachineController>();
                    airpotSlots.Add(new MachineSlot(newMachine, machine, slot));
                    machineController.activeMachine = machine;
                    airpotControllers.Add(machineController);
                    return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Scans parents in array order and returns the first one no slot refers to, so a freed middle
    /// slot is refilled before later ones; returns null only when every parent is taken.
    /// </summary>
    private Transform GetUnusedParent(Transform[] parents, List<MachineSlot> slots)
    {
        
        for (int i = 0; i < parents.Length; i++)
        {
            bool isUsed = false;
            for (int j = 0; j < slots.Count; j++ )
            {
                if (slots[j].slotRef == parents[i])
                {
                    isUsed = true;
                }
            }
            if (!isUsed)
            {
                return parents[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The index is a position in the type's slot list, not in the slot array; after removal the
    /// later entries shift down by one. An index at or past the count changes nothing and returns
    /// false, but the menu is refreshed in every case. Store keeps the machine through
    /// mng.StoreMachine, otherwise it is sold, and either way its stats leave availableMachines.
    /// </summary>
    public bool StoreSellMachine(string machineType, int index, bool store = false)
    {
        bool success = false;
        switch (machineType)
        {
            case "Grinder":
                if (index < grinderSlots.Count)
                {
                    // Destroy in Unity takes effect at the end of the frame, and the slot entry is
                    // still read below to reach the controller and stats.
                    Destroy(grinderSlots[index].machineRef);

                    MachineController machineController  = grinderSlots[index].slotRef.GetComponent<MachineController>();
                    // Reset runs before the slot entry is removed, while slotRef still leads to
                    // the controller.
                    machineController.Reset();

                    if (store)
                    {
                        mng.StoreMachine(grinderSlots[index].machineStats);
                    }
                    else
                    {
                        mng.SellMachine(grinderSlots[index].machineStats);
                    }

                    mng.availableMachines.Remove(grinderSlots[index].machineStats);

                    grinderSlots.RemoveAt(index);

                    success = true;
                }
                break;
            case "Espresso":
                if (index < espressoSlots.Count)
                {
                    Destroy(espressoSlots[index].machineRef);

                    MachineController machineController = espressoSlots[index].slotRef.GetComponent<MachineController>();

                    // The batch assigned to this espresso loses one of its espresso machines in
                    // its count.
                    if (machineController.activeBean != null)
                    {
                        machineController.activeBean.espresso--;
                    }

                    machineController.Reset();

                    // Espresso machines share brewerControllers with brewers, so their batch
                    // references go the same way as a brewer's below.
                    int i = brewerControllers.IndexOf(machineController);
                    for(int j = 0; j < mng.batchesReferences.Count; j++)
                    {
                        // List.Remove drops only the first occurrence of the key in each reference
                        // list.
                        mng.batchesReferences[j].Remove(i);
                        // Every key above the removed one moves down by one to match the shifted
                        // list, for example keys [0, 1, 2] with key 1 removed become [0, 2] and
                        // then [0, 1].
                        mng.batchesReferences[j] = mng.batchesReferences[j].ConvertAll(k => k > i ? k - 1 : k);
                    }
                    brewerControllers.Remove(machineController);

                    if (store)
                    {
                        mng.StoreMachine(espressoSlots[index].machineStats);
                    }
                    else
                    {
                        mng.SellMachine(espressoSlots[index].machineStats);
                    }
                    mng.availableMachines.Remove(espressoSlots[index].machineStats);
                    espressoSlots.RemoveAt(index);

                    success = true;
                }
                break;
            case "Brewer":
                if (index < brewerSlots.Count)
                {
                    Destroy(brewerSlots[index].machineRef);

                    MachineController machineController = brewerSlots[index].slotRef.GetComponent<MachineController>();

                    //decrement machines associated with current batch selection
                    if(machineController.activeBean != null)
                    {
                        // The assigned batch loses one brewer from its count before the controller
                        // is reset and the link lost.
                        machineController.activeBean.brewer--;
                    }

                    machineController.Reset();

                    // The position i in brewerControllers is the key stored in batchesReferences,
                    // so those entries have to be removed, and the later keys moved down, as
                    // RemoveAt shifts the list.
                    for(int i = 0; i < brewerControllers.Count; i++)
                    {
                        if(brewerControllers[i] == machineController)
                        {
                            for(int j = 0; j < mng.batchesReferences.Count; j++)
                            {
                                mng.batchesReferences[j].Remove(i);
                                mng.batchesReferences[j] = mng.batchesReferences[j].ConvertAll(k => k > i ? k - 1 : k);
                            }
                            // Removing the controller only after renumbering keeps the keys and
                            // the list positions consistent at every step.
                            brewerControllers.RemoveAt(i);
                            break;
                        }
                    }

                    if (store)
                    {
                        mng.StoreMachine(brewerSlots[index].machineStats);
                    }
                    else
                    {
                        mng.SellMachine(brewerSlots[index].machineStats);
                    }
                    
                    mng.availableMachines.Remove(brewerSlots[index].machineStats);

                    brewerSlots.RemoveAt(index);
                    
                    //in case we removed the last brwer from the station
                    mng.CheckBeansAssigned();

                    success = true;
                }
                break;
            case "Blender":
                if (index < blenderSlots.Count)
                {
                    Destroy(blenderSlots[index].machineRef);

                    MachineController machineController = blenderSlots[index].slotRef.GetComponent<MachineController>();
                    machineController.Reset();

                    if (store)
                    {
                        mng.StoreMachine(blenderSlots[index].machineStats);
                    }
                    else
                    {
                        mng.SellMachine(blenderSlots[index].machineStats);
                    }
                    
                    mng.availableMachines.Remove(blenderSlots[index].machineStats);
                    blenderSlots.RemoveAt(index);

                    success = true;
                }
                break;
            case "Airpot":
                if (index < airpotSlots.Count)
                {
                    Destroy(airpotSlots[index].machineRef);

                    MachineController machineController = airpotSlots[index].slotRef.GetComponent<MachineController>();

                    machineController.Reset();

                    // Airpots are kept out of brewerControllers, so only airpotControllers needs
                    // updating and no batch references change.
                    airpotControllers.Remove(machineController);

                    if (store)
                    {
                        mng.StoreMachine(airpotSlots[index].machineStats);
                    }
                    else
                    {
                        mng.SellMachine(airpotSlots[index].machineStats);
                    }
                    
                    mng.availableMachines.Remove(airpotSlots[index].machineStats);

                    airpotSlots.RemoveAt(index);

                    success = true;
                }
                break;
        }

        // Called even when nothing was removed, so the menu always reflects the current machine
        // set after this call.
        mng.UpdateMenu();
        return success;
    }

    /// <summary>
    /// A drink is makeable when each machine type it asks for has at least one placed machine;
    /// airpots are not checked.
    /// </summary>
    public bool EnoughMachinesForDrink(Manager.Drink drink)
    {
        if (drink.grinder && grinderSlots.Count == 0)
        {
            return false;
        }
        if (drink.brewer && brewerSlots.Count == 0)
        {
            return false;
        }
        if (drink.espresso && espressoSlots.Count == 0)
        {
            return false;
        }
        if (drink.blender && blenderSlots.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only four type names are handled; "Airpot" and any unknown name return false.
    /// </summary>
    public bool HasMachine(string machine)
    {
        switch (machine)
        {
            case "Grinder":
                return grinderSlots.Count > 0;
            case "Brewer":
                return brewerSlots.Count > 0;
            case "Espresso":
                return espressoSlots.Count > 0;
            case "Blender":
                return blenderSlots.Count > 0;
        }
        return false;
    }

    /// <summary>
    /// Sums speed across grinders, espresso machines, brewers and blenders, leaving airpots out;
    /// with no machines the result is 0.
    /// </summary>
    public float GetMachineSpeed()
    {
        float totalSpeed = 0;
        for (int i = 0; i < grinderSlots.Count; i++)
        {
            totalSpeed += grinderSlots[i].machineStats.speed;
        }
        for (int i = 0; i < espressoSlots.Count; i++)
        {
            totalSpeed += espressoSlots[i].machineStats.speed;
        }
        for (int i = 0; i < brewerSlots.Count; i++)
        {
            totalSpeed += brewerSlots[i].machineStats.speed;
        }
        for (int i = 0; i < blenderSlots.Count; i++)
        {
            totalSpeed += blenderSlots[i].machineStats.speed;
        }

        return totalSpeed;
    }

    /// <summary>
    /// Same summing as GetMachineSpeed but over quality, again without airpots.
    /// </summary>
    public float GetMachineQuality()
    {
        float totalQuality = 0;
        for (int i = 0; i < grinderSlots.Count; i++)
        {
            totalQuality += grinderSlots[i].machineStats.quality;
        }
        for (int i = 0; i < espressoSlots.Count; i++)
        {
            totalQuality += espressoSlots[i].machineStats.quality;
        }
        for (int i = 0; i < brewerSlots.Count; i++)
        {
            totalQuality += brewerSlots[i].machineStats.quality;
        }
        for (int i = 0; i < blenderSlots.Count; i++)
        {
            totalQuality += blenderSlots[i].machineStats.quality;
        }
        
        return totalQuality;
    }

    /// <summary>
    /// Array length minus the occupied count, so a type with three slot transforms and one machine
    /// returns 2; unknown names return 0.
    /// </summary>
    public int GetRemainingSlots(string machineType)
    {
        switch (machineType)
        {
            case "Grinder":
                return grinder.Length - grinderSlots.Count;
            case "Espresso":
                return espresso.Length - espressoSlots.Count;
            case "Brewer":
                return brewer.Length - brewerSlots.Count;
            case "Blender":
                return blender.Length - blenderSlots.Count;
            case "Airpot":
                return airpot.Length - airpotSlots.Count;
                
        }
        return 0;
    }

	/// <summary>
	/// Non-brew keys play only when the cooldown has reached zero, while "Brew" always plays;
	/// either way the cooldown restarts at 50 seconds, so a brew also blocks other keys for that
	/// time. Unknown keys still restart the cooldown but play nothing.
	/// </summary>
	public void PlayMachineSounds(string key)
	{
        if (lastMachineSoundPlayed <= 0 || key == "Brew")
        {
            // The value is in seconds because Update reduces it by unscaled frame time.
            lastMachineSoundPlayed = 50;
            float newDelay = 0;

            switch (key)
            {
                case "Brew":
                    // Each step gets the clip length returned by the previous step as its delay,
                    // so with a 3 second grinder clip the brewer sound is delayed by 3 seconds
                    // from now.
                    newDelay = AddMachineSound("Grinder", 0, 0);
                    AddMachineSound("Brewer", newDelay, 0);
                    break;
                case "Espresso":
                    newDelay = AddMachineSound("Grinder", 0, 0);
                    AddMachineSound("Espresso", newDelay, 0);
                    break;
                case "EspressoWithMilk":
                    newDelay = AddMachineSound("Grinder", 0, 0);
                    newDelay = AddMachineSound("Espresso", newDelay, 0);
                    // Index 1 plays the espresso machine's second AudioSource, delayed by the
                    // first espresso clip's length.
                    AddMachineSound("Espresso", newDelay, 1);
                    break;
                case "Frappe":
                    newDelay = AddMachineSound("Grinder", 0, 0);
                    newDelay = AddMachineSound("Espresso", newDelay, 0);
                    newDelay = AddMachineSound("Espresso", newDelay, 1);
                    // If any earlier step found no free source it returned 0, so the next sound in
                    // the chain starts with no delay.
                    AddMachineSound("Blender", newDelay, 0);
                    break;
            }
        }
	}

    /// <summary>
    /// Starts the chosen AudioSource on the first machine of the type whose source at sourceIdx
    /// exists and is idle, so only one machine per call plays. Returns that clip's length as the
    /// delay for the next sound, or 0 when none played.
    /// </summary>
    float AddMachineSound(string machineType, float delay, int sourceIdx)
    {
        // An unknown type leaves this empty list in place, so the loop does nothing and 0 is
        // returned.
        List<MachineSlot> machines = new List<MachineSlot>();

        switch (machineType)
        {
            case "Grinder":
                machines = grinderSlots;
                break;
            case "Espresso":
                machines = espressoSlots;
                break;
            case "Brewer":
                machines = brewerSlots;
                break;
            case "Blender":
                machines = blenderSlots;
                break;
            case "Airpot":
                machines = airpotSlots;
                break;
        }
        for (int i = 0; i < machines.Count; i++)
        {
            AudioSource[] audioSources = machines[i].machineRef.GetComponents<AudioSource>();
            // Machines with too few AudioSources or with the source already playing are skipped,
            // which lets a second machine of the same type take the sound.
            if (sourceIdx < audioSources.Length && !audioSources[sourceIdx].isPlaying)
            {
                audioSources[sourceIdx].PlayDelayed(delay);
                return audioSources[sourceIdx].clip.length;
            }
        }
        return 0f;
    }

    /// <summary>
    /// Unlike the play path, this also covers airpots, stopping every AudioSource on every placed
    /// machine.
    /// </summary>
    public void StopMachineSounds()
    {
        StopMachineSound(grinderSlots);
        StopMachineSound(espressoSlots);
        StopMachineSound(brewerSlots);
        StopMachineSound(blenderSlots);
        StopMachineSound(airpotSlots);

    }

    void StopMachineSound(List<MachineSlot> machines)
    {
        foreach (MachineSlot slot in machines)
        {
            AudioSource[] audioSources = slot.machineRef.GetComponents<AudioSource>();

            foreach (AudioSource source in audioSources)
            {
                source.Stop();
            }
        }
    }

    /// <summary>
    /// Binds one placed machine instance to its stats and the slot transform it occupies; slotRef
    /// is both the occupancy key for GetUnusedParent and the route to the slot's MachineController.
    /// </summary>
    public class MachineSlot
    {
        public GameObject machineRef;
        public Manager.Machine machineStats;
        public Transform slotRef;

        public MachineSlot(GameObject mRef, Manager.Machine mStats, Transform slot)
        {
            machineRef = mRef;
            machineStats = mStats;
            slotRef = slot;
        }
    }
}
