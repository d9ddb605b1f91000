/*
 * A ranged weapon that tracks a magazine count and spawns bullets along the weapon's forward
 * direction with random spread. UpdateWeapon turns the attack button into the Attack player state
 * and the Shoot animator flag. Shoot does the firing, and only one copy spends ammo and starts the
 * reload animation.
 */
using UnityEngine;

public class RangedWeapons : Weapon
{
    public Transform pointShot;
    private int countAmmo;
    public override void StartWeapon(FastItem fitem, Player player)
    {
        base.StartWeapon(fitem, player);
        col.isTrigger =  true;
        Reload();
    }
    public override void UpdateWeapon()
    {
        clickBtnAttack = JoystickManager.GetPress("Attack");
        player.AnimSetBool("Shoot", clickBtnAttack);

        if (clickBtnAttack)
        {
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
    }
    public override void Shoot()
    {
        if(countAmmo <= 0)
        {
            return;
        }
        Instantiate(setting.particle, pointShot.position, Quaternion.identity);
        int curentBullet = setting.curentBullet;
        AudioAttack();
        // Each of the curentBullet bullets gets its own random angle within ±scatter.
        for (int i = 0; i < curentBullet; i++)
        {
            Bullet bullet = Instantiate(setting.bullet.gameObject, pointShot.position, Quaternion.identity).GetComponent<Bullet>();
            Vector3 dir = transform.forward;
            dir = Vector.Rotate(dir, UnityEngine.Random.Range(-setting.scatter, setting.scatter));
            bullet.ActiveBullet(dir * setting.speedBullet, Core.pis.damageRandeUpAbility.GetValue(setting.damage.GetCount()), player);
        }
        // Ammo and status are spent only when typeNetwork is 0; other copies just show the shot.
        if (player.typeNetwork == 0)
        {
            MinusStatus();
            countAmmo--;
            if (countAmmo <= 0)
            {
                player.AnimSetFloat("SpeedReload", setting.reloadSpeed);
                player.AnimSetTrigget("Reload");
            }
        }
    }
    /// <summary>
    /// The magazine is item.status capped at maxCountAmmo: with a max of 30, a status of 12 gives
    /// 12 and a status of 50 gives 30.
    /// </summary>
    public void Reload()
    {
        if (setting.maxCountAmmo >= Mathf.Abs(item.status))
        {
            countAmmo = (int)item.status;
        }
        else
        {
            countAmmo = setting.maxCountAmmo;
        }
    }
}
