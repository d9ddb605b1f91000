/*
 * One-shot explosion area. OnExplode stores the damage and attacker, then enables the sphere
 * trigger for 0.05 seconds. Every IDamage entering during that window receives the damage with the
 * explosion flag set, and HitBox targets are also pushed by an explosion force.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class Explode : MonoBehaviour
{
    private bool isExplode = false;
    private float damage;

    private IDamage killer;

    public void OnExplode(float damage, IDamage killer)
    {
        // isExplode makes any later call ignored, so one instance damages only once.
        if (!isExplode)
        {
            isExplode = true;
            this.damage = damage;
            GetComponent<SphereCollider>().enabled = true;
            this.killer = killer;
            StartCoroutine(LifeExplode());
        }
    }

    IEnumerator LifeExplode()
    {
        yield return new WaitForSeconds(.05f);
        GetComponent<SphereCollider>().enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        //Damage
        if (other.GetComponent<IDamage>() != null)
        {
            other.GetComponent<IDamage>().DamageMessage(damage, killer, true);
            if (other.GetComponent<HitBox>())
            {
                // Force of 500 at the centre, falling off over the sphere's radius.
                other.GetComponent<Rigidbody>().AddExplosionForce(500, transform.position, GetComponent<SphereCollider>().radius);
            }
        }
    }
}
