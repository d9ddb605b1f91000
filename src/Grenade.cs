/*
 * Thrown grenade. ThrowGranade detaches it from its holder, makes the Rigidbody dynamic and the
 * collider solid, then applies an upward-biased impulse and spin. The first collision spawns an
 * explosion, plays the sound and destroys the grenade.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
    public Explode boom;
    public float damage;

    public float speed = 2f;

    public AudioMix explodeSound;

    private Rigidbody rb;

    IDamage killer;
    bool exploded;

    public void ThrowGranade(Vector3 direcrion, float damage, IDamage killer)
    {
        transform.SetParent(null);
        this.killer = killer;
        rb = GetComponent<Rigidbody>();
        rb.isKinematic = false;
        this.damage = damage;
        // Adding Vector3.up lifts the arc: direction (1,0,0) with speed 2 gives an impulse of
        // (2,2,0).
        rb.AddForce((direcrion + Vector3.up) * speed, ForceMode.Impulse);
        rb.AddTorque(direcrion * speed, ForceMode.Impulse);
        GetComponent<Collider>().isTrigger = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (exploded)
            return;
        exploded = true;
        // The explosion is placed at y = 0 below the grenade, not at its actual height.
        Explode ex = Instantiate<Explode>(boom, new Vector3(transform.position.x, 0, transform.position.z), boom.transform.rotation);
        ex.OnExplode(damage, killer);
        Core.sound.PlayOneShot(explodeSound);
        Destroy(gameObject);
    }
}
