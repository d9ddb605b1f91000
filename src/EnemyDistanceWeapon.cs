/*
 * Bullet-firing enemy weapon. StartWeapon binds it to an Enemy, sets the animator attack type and
 * speed, and fills the clip. After that, each Shoot spawns a muzzle effect, plays the shot sound
 * and fires a spread of bullets, but only while the owner's "Shoot" animator bool is set.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class EnemyDistanceWeapon : MonoBehaviour, IEnemyWeapon
{
    public WeaponSetting weaponSetting;
    public Transform pointShot;
    [HideInInspector]
    public Enemy nps { get; set; }
    [HideInInspector]
    public Collider col { get; set; }
    [SerializeField]
    int _idWeapon = -1;
    public int idWeapon { get { return _idWeapon; } set { _idWeapon = value; } }
    public int maxClips = 30;
    /// <summary>
    /// Shots left before a reload. One Shoot spends one, however many pellets it fires.
    /// </summary>
    int clips;

    public void StartWeapon(Enemy _nps)
    {
        nps = _nps;
        nps.AnimSetInt("Attack_type", weaponSetting.type.GetInt());
        nps.AnimSetSpeed(weaponSetting.animSpeed);
        Reload();
    }

    public void UpdateWeapon()
    {

    }

    public void StartAnimation()
    {
        nps.AnimSetSpeed(weaponSetting.animSpeed);
        nps.AnimSetInt("Attack_type", weaponSetting.type.GetInt());
    }

    public void StartAnimationAttack()
    {
    }

    public void EndAnimationAttack()
    {

    }

    public void AudioAttack()
    {
        Core.sound.PlayOneShot(weaponSetting.shotAudio);
    }

    public void Shoot()
    {
        if (!nps.anim.GetBool("Shoot"))
            return;
        Instantiate(weaponSetting.particle, pointShot.position, Quaternion.identity);
        AudioAttack();
        // The pellet count is read once. A count of zero fires nothing but still spends a shot.
        for (int i = weaponSetting.curentBullet, j = 0; j < i; j++)
        {
            Bullet bullet = Instantiate(weaponSetting.bullet, pointShot.position, Quaternion.identity).GetComponent<Bullet>();
            Vector3 direction = transform.forward;
            // Each pellet gets its own random angle in [-scatter, scatter]. The damage passed on
            // the next line is truncated, so 7.8 becomes 7.
            direction = Vector.Rotate(direction, Random.Range(-weaponSetting.scatter, weaponSetting.scatter));
            bullet.ActiveBullet(direction * weaponSetting.speedBullet, (int)weaponSetting.damage.GetCount(), nps);
        }
        clips--;
        // With maxClips 30, the 30th Shoot brings clips to 0, starts the owner's reload animation
        // at reloadSpeed and refills at once.
        if(clips == 0)
        {
            nps.ReloadGun();
            nps.AnimSetFloat("ReloadSpeed", weaponSetting.reloadSpeed);
            Reload();
        }
    }

    public void Reload ()
    {
        clips = maxClips;
    }
}
