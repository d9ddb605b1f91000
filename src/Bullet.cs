/*
 * Projectile whose flight starts when ActiveBullet stores its direction, damage and attacker.
 * Update then drives its Rigidbody at that velocity each frame and destroys it after ten seconds.
 * On the first collision it either spawns a launcher explosion or damages an IDamage on a layer in
 * mask, spawning blood or impact effects taken from the local player's WeaponManager. ActiveBullet
 * must run before the first Update, since _r is only assigned there.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [Header("Bullet")]
    public Vector3 direction;//direction
    public WeaponManager manager;
    private int damage;

    public AudioMix clipWall;
    public AudioMix clipEnemy;
    public AudioMix clipLaunch;
    private bool hasHit = false;
    private float timeOffset = 0;

    public LayerMask mask;
    private Rigidbody _r;


    public bool launcher;
    public ParticleSystem launcherParticle;
    IDamage killer;
    // Start is called before the first frame update
    public void Start()
    {

    }

    public void ActiveBullet(Vector3 direction, int damage, IDamage killer)
    {
        _r = GetComponent<Rigidbody>();
        this.direction = direction;
        transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
        manager = Core.player.weapon;
        this.damage = damage;
        this.killer = killer;

        //gravity
        if (_r.useGravity)
        {
            // Gravity is folded into the fixed velocity once, not accumulated over time. A mass of
            // 2 adds -19.6 to y, so the bullet flies a straight, downward-tilted line.
            this.direction += new Vector3(0, -9.8f * _r.mass, 0);
        }
    }

    void Update()
    {
        // Overwriting velocity every frame keeps the speed constant regardless of drag or
        // contacts.
        _r.velocity = direction;
        timeOffset += Time.deltaTime;

        if (timeOffset >= 10)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!hasHit)
        {
            // Set first so further contacts before Destroy takes effect are ignored.
            hasHit = true;
            Explode ex;
            if (launcher)
            {
                ex = Instantiate(launcherParticle, transform.position, Quaternion.identity).GetComponent<Explode>();
                ex.OnExplode(damage, killer);

                Core.sound.PlayOneShot(clipLaunch);
                Destroy(gameObject);
                return;
            }
            Transform tr = collision.transform;
            // Layer test: an object on layer 8 needs bit 1 << 8 = 256 set in mask.value to take
            // damage.
            if (((mask.value & (1 << tr.gameObject.layer)) == (1 << tr.gameObject.layer)))
            {
                if (tr.gameObject.GetComponent<IDamage>() != null)
                {
                    tr.gameObject.GetComponent<IDamage>().DamageMessage(damage, killer);
                    Instantiate(manager.blood, transform.position, Quaternion.identity);
                    Core.sound.PlayOneShot(clipEnemy);
                }
                else
                {
                    Instantiate(manager.other, transform.position, Quaternion.identity);
                }
                Destroy(gameObject);
            }
            else
            {
                Instantiate(manager.other, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // Trigger volumes tagged BulletStopped end the bullet without damaging anything, apart
        // from a launcher's own explosion.
        if (other.tag == "BulletStopped")
        {
            if (launcher)
            {
                Explode ex = Instantiate(launcherParticle, transform.position, Quaternion.identity).GetComponent<Explode>();
                ex.OnExplode(damage, killer);

                Core.sound.PlayOneShot(clipLaunch);
                Destroy(gameObject);
                return;
            }


            Instantiate(manager.other, transform.position, Quaternion.identity);

            Destroy(gameObject);
        }
    }

}
