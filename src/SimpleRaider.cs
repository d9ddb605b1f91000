/*
 * Enemy that activates one of its weapon objects at random, chases the target, and halts to attack
 * once the weapon reports the target is in range.
 */
using UnityEngine;

public class SimpleRaider : Enemy 
{
    bool initWeapon;
    public GameObject[] weapons = new GameObject[0];

    public override void Start()
    {
        InitWeapon();
        base.Start();
    }

    public override void OnEnable()
    {
        InitWeapon();
        base.OnEnable();
    }

    public void InitWeapon ()
    {
        // Start and OnEnable both call this, so the flag keeps the pick to a single time.
        if (initWeapon)
            return;
        initWeapon = true;
        // Integer Random.Range excludes the max, so with three weapons i is 0, 1 or 2. The array
        // needs at least one entry.
        int i = Random.Range(0, weapons.Length);
        defoltWeapon.weaponsGO[0] = weapons[i];
        defoltWeapon.dropWeapon = true;
        weapons[i].SetActive(true);
    }

    public override void Think ()
    {
        agent.SetDestination(target.position);
        var distance = (transform.position - target.position).magnitude;

        if (defoltWeapon.MayAttack(distance))
        {
            Attack();
            return;
        }
        else
        {
            AnimSetFloat("Direction", 1);
            FolowingTarget(true);
        }
    }

    public void Attack ()
    {
        AnimSetFloat("Direction", 0);
        FolowingTarget(false);
        defoltWeapon.StartAnimation();
    }

    public override void Dead()
    {
        AnimSetFloat("Direction", 1);
        AnimSetBool("Shoot", false);
        defoltWeapon.EndAnimationAttack();
        // The attack is ended before the weapon is dropped and before the base death handling
        // runs.
        defoltWeapon.DropWeapon();
        base.Dead();
    }
}
