/*
 * Melee weapon. While Attack is held it moves the player from Defolt into Attack state and sets
 * the weapon-type animation value; releasing returns Attack to Defolt. Collisions while onAttacked
 * is set damage IDamage objects on mask layers, with damage scaled by the melee ability, then
 * spawn blood and call MinusStatus.
 */
using UnityEngine;

public class MeleeWeapon : Weapon
{
    public LayerMask mask;

    public override void StartWeapon(FastItem fitem, Player player)
    {
        base.StartWeapon(fitem, player);
        if (rd != null)
        {
            // Freezing every axis on a non-kinematic body stops physics from moving the weapon,
            // while it still produces collision callbacks.
            rd.constraints = RigidbodyConstraints.FreezeAll;
            rd.isKinematic = false;
        }

    }


    public override void UpdateWeapon()
    {
        clickBtnAttack = JoystickManager.GetPress("Attack");
        player.AnimSetBool("Shoot", clickBtnAttack);
        if (clickBtnAttack)
        {
            // Two separate checks let the first pressed frame both enter Attack and attack.
            if (player.PlayerStates == Player.States.Defolt)
            {
                player.PlayerStates = Player.States.Attack;
            }
            if (player.PlayerStates == Player.States.Attack)
            {
                Attack();
            }
        }
        else
        {
            if (player.PlayerStates == Player.States.Attack)
            {
                player.PlayerStates = Player.States.Defolt;
            }
        }
    }


    public override void Attack()
    {
        if (!onAttacked)
        {
            player.AnimSetInt("WeaponType", setting.type.GetInt());
        }
    }

    public void OnCollisionEnter(Collision other)
    {
        // Instances whose player has typeNetwork equal to 1 deal no melee damage here.
        if (player == null || player.typeNetwork == 1) return;
        if (!onAttacked) return;
        Transform tr = other.transform;
        if (((mask.value & (1 << tr.gameObject.layer)) == (1 << tr.gameObject.layer)))
        {
            if (tr.gameObject.GetComponent<IDamage>() != null)
            {
                // A roll from setting.damage is passed through damageMeleeeUpAbility.GetValue
                // before being applied.
                tr.gameObject.GetComponent<IDamage>().DamageMessage(Core.pis.damageMeleeeUpAbility.GetValue(setting.damage.GetCount()), player);
                Instantiate(player.weapon.blood, other.transform.position + Vector3.up, Quaternion.identity);
                MinusStatus();
            }
        }
    }
}
