/*
 * Melee hitbox of a tutorial enemy: a trigger collider that deals damage only between
 * StartAnimationAttack and EndAnimationAttack, which also enable and disable the collider.
 * StartWeapon must run first to bind the owner and the collider.
 */
using UnityEngine;

public class TutorialWeapon : MonoBehaviour
{
    [HideInInspector] public TutorialEnemy enemy { get; set; }
    [HideInInspector] public Collider col { get; set; }
    public bool onAttacked;
    public Count damage = new Count(2, 3);
    public Count typeAnimation = new Count(0, 2);
    public float speedAttack = 1;
    public AudioMix audioMix = new AudioMix();

    public void StartWeapon(TutorialEnemy _enemy)
    {
        enemy = _enemy;
        col = GetComponent<Collider>();
        col.isTrigger = true;
    }

    public void UpdateWeapon()
    {
        if (enemy != null)
            if (enemy.die)
                EndAnimationAttack();
    }

    public void StartAnimation()
    {
        // Picks the attack animation from typeAnimation and applies speedAttack to the animator.
        enemy.anim.SetInteger("Attack_type", typeAnimation.GetInt());
        enemy.anim.SetTrigger("Attack");
        enemy.anim.SetFloat("SpeedAttack", speedAttack);
    }

    public void StartAnimationAttack()
    {
        if (onAttacked) return;
        onAttacked = true;
        if (col != null)
            col.enabled = onAttacked;
    }

    public void EndAnimationAttack()
    {
        // Both window methods return early when already in the requested state, so repeat calls
        // change nothing.
        if (!onAttacked) return;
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
        if (!onAttacked) return;
        if (other.tag == "Player")
        {
            AudioAttack();
            // Damage is credited to the owning enemy, whose Killed only logs.
            other.GetComponent<IDamage>().DamageMessage(damage.GetCount(), enemy);
            return;
        }
    }
}
