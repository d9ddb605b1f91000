/*
 * Particle system that applies a random roll from the damage range to any Player-tagged object its
 * particles hit, passing no attacker.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageParticles : MonoBehaviour
{
    private ParticleSystem ps;
    //Damage
    public Count damage = new Count(5f, 10f);

    //collision
    public List<ParticleCollisionEvent> enter = new List<ParticleCollisionEvent>();
    // Start is called before the first frame update
    private void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    private void OnParticleCollision(GameObject other)
    {
        ps.GetCollisionEvents(other, enter);
        if (other.tag == "Player")
        {
            // One roll is applied per collision callback for that object, however many particles
            // touched it.
            other.GetComponent<IDamage>().DamageMessage(damage.GetCount(), null);
        }
    }
}
