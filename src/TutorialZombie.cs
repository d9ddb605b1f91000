/*
 * Tutorial zombie that walks toward its target and punches once inside the attack range, keeping
 * pace during the punch. The punch state holds until the animation's end hook waits 0.3 seconds
 * and returns to idle, which lets Think choose again.
 */
using System.Collections;
using UnityEngine;

public class TutorialZombie : TutorialEnemy
{
    public enum TypeAttack
    {
        none = 0,
        punch = 1
    }

    public int typeAttack
    {
        get { return _typeAttack; }

        set
        {
            switch ((TypeAttack)value)
            {
                case TypeAttack.none:
                    anim.SetBool("Walk", true);
                    FolowingTarget(true);
                    break;
                // Unlike the boss, the punch keeps the agent moving and the walk animation on, and
                // it starts the weapon's attack animation instead of an animator trigger.
                case TypeAttack.punch:
                    anim.SetBool("Walk", true);
                    FolowingTarget(true);
                    defoltWeapon.StartAnimation();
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
        var dist = (transform.position - target.position).magnitude;
        // There is no line-of-sight test here; range alone decides.
        if (MayAttack(dist)) typeAttack = (int)TypeAttack.punch;
        if (dist > radiusExitTarget) target = null;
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
}
