/*
 * Damage-dealing particle effect. SetParticleDamage stores a damage range and attacker, then stops
 * emission; Play and Stop drive the particle system. Each collision event against a Player-tagged
 * object deals a fresh roll from the range, unless that object is the attacker.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleDamage : MonoBehaviour
{

    private ParticleSystem particle;
    private Count damage;
    private IDamage killer;
    public List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent>();

    // Start is called before the first frame update
    public void Start()
    {
        particle = GetComponent<ParticleSystem>();
        Stop();
    }

    public void SetParticleDamage(Count _damage, IDamage killer)
    {
        // The system is fetched here too, so this works even if called before Start.
        particle = GetComponent<ParticleSystem>();
        damage = _damage;
        this.killer = killer;
        Stop();
    }

    public void Play()
    {
        particle.Play();
    }

    public void Stop()
    {
        particle.Stop();
    }

    private void OnParticleCollision(GameObject other)
    {
        if (other.tag == "Player")
        {
            // One roll per collision event, so three particles hitting in one callback deal three
            // separate rolls.
            int numColl = particle.GetCollisionEvents(other, collisionEvents);
            for (int i = 0; i < numColl; i++)
            {
                if (other.GetComponent<IDamage>() != null)
                {
                    // Skips the attacker itself, so the emitter never damages its own owner.
                    if (other.GetComponent<IDamage>() != killer)
                    {
                        other.GetComponent<IDamage>().DamageMessage(damage.GetCount(), killer);
                    }
                }
            }
        }
    }
}
