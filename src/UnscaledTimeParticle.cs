using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{

    private ParticleSystem system;

    void Start()
    {
        system = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Advances the particles by real time whenever the game is paused or time is scaled, so
        // effects keep running. Simulate leaves the system paused, so it plays again once time
        // runs normally.
        if (Time.timeScale != 1 && !system.isStopped)
        {
            // restart is false, so the simulation carries on from where it was.
            system.Simulate(Time.unscaledDeltaTime, true, false);
        }
        else if (system.isPaused)
        {
            system.Play();
        }
    }
}
