using UnityEngine;

 //This script is directly attached to the Particle system to destroy itself it it's not alive

public class ParticleSystemDestroyer : MonoBehaviour
{
    private ParticleSystem ps;

    public void Start()
    {
        //Get the particle system
        ps = GetComponent<ParticleSystem>();
    }

    public void Update()
    {
        // IsAlive turns false once emission has stopped and no particles remain; without a
        // ParticleSystem the object is never destroyed.
        if (ps && !ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
