using UnityEngine;
using UnityEngine.UI;

public class stopLeak: MonoBehaviour
{
    // Create a reference to the ParticleSystem component so you can cache it
    public ParticleSystem particleSys ;

    // Use this for initialization
    void Start () 
    {
        // Cache the ParticleSystem component
        particleSys = GetComponent<ParticleSystem>();
    }
    
    // Update is called once per frame
    void Update() 
    {
        // startSpeed drops by 0.2 per second. A start speed of 1 reaches 0 after 5 s.
        if(particleSys.startSpeed > 0)
        {
            // Decrease the particle speed
            particleSys.startSpeed -= Time.deltaTime/5;    // Don't decrease the speed too fast or they will suddenly stop.
        }
        else
        {
            // When the speed hits 0, turn off the emitter so that you can watch
            // the particles dissipate before disappearing.
            particleSys.enableEmission = false;   
            // The 1.8 s delay leaves time for the remaining particles to fade before the object
            // goes.
            Destroy(particleSys.gameObject, 1.8f); // Destroy game object when finished cleaning object     
        }
    }

} // End of class
