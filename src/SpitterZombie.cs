/*
 * Zombie with a single scream attack. Think runs only while typeAttack is none, and starts a
 * scream when the target is within weapon range and also passes SphereForward at the weapon's
 * maximum distance. The setter halts movement and fires the "Scream" trigger, and
 * EndAnimationAttack returns to walking after 0.3 s.
 */
using System.Collections;
using UnityEngine;

public class SpitterZombie : Enemy
{
    public enum TypeAttack
    {
        none,
        scream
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

                case TypeAttack.scream:
                    AnimSetBool("Walk", false);
                    FolowingTarget(false);
                    AnimSetTrigget("Scream");
                    break;
            }
            _typeAttack = value;
        }
    }

    public override void Think ()
    {
        if (typeAttack != (int)TypeAttack.none)
            return;
        typeAttack = (int)TypeAttack.none;
        agent.SetDestination(target.position);
        var distance = (transform.position - target.position).magnitude;

        // Both checks must pass, and SphereForward is given the weapon's max distance rather than
        // a fixed value.
        if (SphereForward(defoltWeapon.distanceAttack.max) && defoltWeapon.MayAttack(distance))
            typeAttack = (int)TypeAttack.scream;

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
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }

    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(0.3f);
        typeAttack = (int)TypeAttack.none;
    }

    public override void Dead()
    {
        // Closing the attack on death also schedules the return to none.
        EndAnimationAttack();
        base.Dead();
    }
}
