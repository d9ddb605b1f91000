/*
 * Destructible barrel that takes integer damage and, once health falls to zero, spawns an
 * explosion with no attacker at its position. Online this happens on every client through an RPC;
 * offline it runs directly. Only the master client then removes the networked object.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Barrel : Photon.MonoBehaviour, IDamage
{
    public float damage;
    public int health = 20;
    public AudioMix clipLaunch;

    public Explode boom;

    public void DamageMessage(float damage, IDamage killer, bool boom = false)
    {
        // Only the first drop to zero or below triggers Explode, because later hits fail this
        // check.
        if (health > 0)
        {
            // Damage is truncated before subtracting, so 20 health hit by 7.9 drops to 13.
            health -= (int)damage;
            if (health <= 0) Explode();
        }
    }

    public void Killed(int score) { }

    public void Explode()
    {

        if (!PhotonNetwork.offlineMode)
        {
            photonView.RPC("_Explode", PhotonTargets.All);
        }
        else
        {
            _Explode();
        }
    }

    [PunRPC]
    public void _Explode()
    {
        Explode ex = Instantiate(boom, transform.position, Quaternion.identity);
        ex.OnExplode(damage, null);

        Core.sound.PlayOneShot(clipLaunch);
        if (PhotonNetwork.isMasterClient)
            PhotonNetwork.Destroy(gameObject);
    }

}
