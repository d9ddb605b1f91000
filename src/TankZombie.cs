/*
 * Zombie with one punch attack. Think runs only while typeAttack is none and sets punch when the
 * default weapon is in range. The setter halts movement and fires the "Punch" trigger, and
 * EndAnimationAttack returns to walking after 0.3 s.
 */
using System.Collections;
using UnityEngine;

public class TankZombie : Enemy
{
    public enum TypeAttack
    {
        none,
        punch
    }

    public float speedAnim = 1;

    public override void Start()
    {
        base.Start();
        // SpeedMove is written once, after base start-up, so later changes to speedAnim do not
        // reach the animator here.
        anim.SetFloat("SpeedMove", speedAnim);
    }

    public int typeAttack
    {
        get
        {
            return _typeAttack;
        }
        set
        {
            switch ((TypeAttack)value)
            {
                case TypeAttack.none:
                    AnimSetBool("Walk", true);
                    FolowingTarget(true);
                    break;

                case TypeAttack.punch:
                    AnimSetBool("Walk", false);
                    FolowingTarget(false);
                    AnimSetTrigget("Punch");
                    break;
            }
            _typeAttack = value;
        }
    }

    public override void Think()
    {
        if (typeAttack != (int)TypeAttack.none)
            return;
        typeAttack = (int)TypeAttack.none;
        agent.SetDestination(target.position);
        var distance = (transform.position - target.position).magnitude;

        if (defoltWeapon.MayAttack(distance))
            typeAttack = (int)TypeAttack.punch;

        // The target is dropped beyond radiusExitTarget, after any punch for this call has already
        // been chosen.
        if (distance > radiusExitTarget)
            target = null;
    }

    public override void StartAnimationAttack()
    {
        base.StartAnimationAttack();
    }

    public override void EndAnimationAttack()
    {
        base.EndAnimationAttack();
        NextMove();
    }

    public void NextMove()
    {
        // This clears any pending reset, so only the newest 0.3 s delay sets none.
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }

    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(0.3f);
        typeAttack = (int)TypeAttack.none;
    }
}
