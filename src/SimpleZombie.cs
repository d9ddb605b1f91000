/*
 * Zombie driven by typeAttack. Think runs only while typeAttack is none, and when the weapon is in
 * range it sets punch, whose setter starts the weapon animation. EndAnimationAttack starts a 0.3 s
 * timer that sets it back to none, letting Think run again.
 */
using System.Collections;
using UnityEngine;

public class SimpleZombie : Enemy
{
    public enum TypeAttack
    {
        none,
        punch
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
                    break;

                case TypeAttack.punch:
                    defoltWeapon.StartAnimation();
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

        if (defoltWeapon.MayAttack(distance))
            typeAttack = (int)TypeAttack.punch;

        // Past radiusExitTarget the target is dropped, though the rest of this call still uses the
        // distance already measured.
        if (distance > radiusExitTarget)
            target = null;

        FolowingTarget(isStoppingAgent(distance));
        if (isStoppingAgent(distance))
        {
            AnimSetBool("Walk", true);
        }
        else
        {
            AnimSetBool("Walk", false);
        }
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
        // Stopping all coroutines first means repeated calls restart the 0.3 s delay instead of
        // stacking resets.
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }

    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(0.3f);
        typeAttack = (int)TypeAttack.none;
    }
}
