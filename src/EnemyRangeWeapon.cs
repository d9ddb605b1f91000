/*
 * Contact hitbox for an enemy: a trigger collider is enabled only between StartAnimationAttack and
 * EndAnimationAttack. While it is on, each Player-tagged collider entering it takes damage and
 * plays the hit sound. The window also closes once the owner dies.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(AudioSource))]
public class EnemyRangeWeapon : MonoBehaviour, IEnemyWeapon
{
    [HideInInspector]
    public Enemy nps { get; set; }
    [HideInInspector]
    public Collider col { get; set; }
    [SerializeField]
    int _idWeapon = -1;
    public int idWeapon { get { return _idWeapon; } set { _idWeapon = value; } }
    public bool onAttacked;
    public Count damage = new Count(5f, 10f);
    public Count typeAnimation = new Count(0f, 2f);
    public float speedAttack = 1;
    public AudioMix audioMix = new AudioMix();

    public void StartWeapon(Enemy _nps)
    {
        nps = _nps;
        col = GetComponent<Collider>();
        // The collider must be a trigger so that OnTriggerEnter fires instead of a physical
        // collision.
        col.isTrigger = true;
    }

    public void UpdateWeapon()
    {
        if(nps != null && nps.die)
        {
            EndAnimationAttack();
        }
    }
    public void Update()
    {
        if (nps != null && nps.die)
        {
            EndAnimationAttack();
        }
    }

    public void StartAnimation()
    {
        nps.AnimSetInt("Attack_type", typeAnimation.GetInt());
        // The attack type from typeAnimation, the "Attack" trigger and the playback speed start
        // the swing. The hitbox opens later, through StartAnimationAttack.
        nps.AnimSetTrigget("Attack");
        nps.AnimSetFloat("SpeedAttack", speedAttack);

    }

    public void StartAnimationAttack()
    {
        if (onAttacked)
            return;
        onAttacked = true;
        if(col != null)
            col.enabled = onAttacked;
    }

    public void EndAnimationAttack()
    {
        if (!onAttacked)
            return;
        onAttacked = false;
        if (col != null)
            col.enabled = onAttacked;
    }

    public void AudioAttack()
    {
        Core.sound.PlayOneShot(audioMix);
    }

    public void Shoot()
    {

    }

    public void OnTriggerEnter(Collider other)
    {
        if (!onAttacked)
            return;
        if(other.tag == "Player")
        {
            AudioAttack();
            // Damage goes through IDamage on the entered object and credits the owner nps.
            other.GetComponent<IDamage>().DamageMessage(damage.GetCount(), nps, false);
        }
    }
}
