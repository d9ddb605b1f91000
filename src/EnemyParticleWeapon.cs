/*
 * Continuous particle attack for an enemy: the particle emitter carries the damage, and a looping
 * sound plays muted between attacks. StartAnimationAttack starts both and EndAnimationAttack stops
 * them, with onAttacked making repeated calls do nothing. Update ends an open attack once the
 * owner is missing or dead.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class EnemyParticleWeapon : MonoBehaviour, IEnemyWeapon
{
    [HideInInspector]
    public Enemy nps { get; set; }
    [HideInInspector]
    public Collider col { get; set; }
    [SerializeField]
    int _idWeapon = -1;
    public int idWeapon { get { return _idWeapon; } set { _idWeapon = value; } }
    public bool onAttacked;
    public ParticleDamage particle;
    public Count damage = new Count(5f, 10f);
    public Count typeAnimation = new Count(0f, 2f);
    [HideInInspector]
    public AudioSource audioSource { get; set; }
    public AudioMix audioMix = new AudioMix();

    public void StartWeapon(Enemy _nps)
    {
        nps = _nps;
        // Start reads audioSource, so StartWeapon has to run before it.
        audioSource = GetComponent<AudioSource>();
        col = GetComponent<Collider>();
        particle.SetParticleDamage(damage, nps);
        audioSource.loop = true;
        audioSource.clip = audioMix.GetClip();
        // This turns the emitter off, because EndAnimationAttack stops the particle even when no
        // attack is open.
        EndAnimationAttack();
    }

    public void Start()
    {
        audioSource.mute = true;
        onAttacked = false;
    }

    public void UpdateWeapon()
    {
    }

    public void Update()
    {
        if (nps == null || nps.die)
        {
            if(onAttacked)
                EndAnimationAttack();
        }
        // Volume follows the global sound setting every frame.
        audioSource.volume = Core.sound.soundVolume;
    }

    public void StartAnimation()
    {
        if (onAttacked)
            return;
        nps.AnimSetInt("Attack_type", typeAnimation.GetInt());
    }

    public void StartAnimationAttack()
    {
        if (onAttacked)
            return;
        onAttacked = true;
        audioSource.mute = false;
        // The loop keeps running while muted, so later attacks only unmute it.
        if (!audioSource.isPlaying)
            audioSource.Play();
        particle.Play();
    }

    public void EndAnimationAttack()
    {
        particle.Stop();
        if (!onAttacked)
            return;
        onAttacked = false;
        audioSource.mute = true;
    }

    public void AudioAttack()
    {
        if(audioMix.Length != 0)
            audioSource.PlayOneShot(audioMix.GetClip());
    }

    public void Shoot()
    {
    }
}
