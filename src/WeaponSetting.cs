/*
 * Holds the tunable numbers and assets for one weapon type. Weapon.StartWeapon gives each weapon
 * its own Clone of the item's settings.
 */
using UnityEngine;

[System.Serializable]
public class WeaponSetting
{
    public Count damage = new Count(1, 5);
    public Count type;
    public float statusMinus = 5;
    public ParticleSystem particle;
    public float scatter = 0.01f;
    public int curentBullet = 1;
    public float speedBullet = 15;
    public float animSpeed = 1;
    public AudioMix shotAudio;
    public GameObject bullet;
    public int maxCountAmmo = 10;
    public float reloadSpeed = 1;
    public WeaponSetting Clone()
    {
        WeaponSetting setting = new WeaponSetting();
        setting.damage = damage;
        setting.type = type;
        setting.statusMinus = statusMinus;
        setting.particle = particle;
        setting.scatter = scatter;
        setting.curentBullet = curentBullet;
        setting.speedBullet = speedBullet;
        setting.animSpeed = animSpeed;
        // Only shotAudio gets a new wrapper, and it still shares its clip array. Every other field
        // is assigned directly, so particle and bullet point at the same objects.
        setting.shotAudio = shotAudio.Clone();
        setting.bullet = bullet;
        setting.maxCountAmmo = maxCountAmmo;
        setting.reloadSpeed = reloadSpeed;
        return setting;
    }
}
