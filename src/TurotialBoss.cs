/*
 * Drives the tutorial boss on top of the shared enemy loop. While idle it walks toward its target,
 * and once the target is within attack range it punches if the target is straight ahead or jumps
 * otherwise. An attack locks the state until the animation's end hook waits 0.3 seconds and
 * returns it to idle. The boss's death also reveals the bunker exit button.
 */
using System.Collections;
using UnityEngine;

public class TurotialBoss : TutorialEnemy
{
    public enum TypeAttack
    {
        none = 0,
        jump = 1,
        punch = 2,
    }

    public Enemy.ParticleSettingAttack jumpAttack;

    /// <summary>
    /// The setter drives both the animator and the nav agent: idle turns on walking and following,
    /// while either attack stops the agent and fires a one-shot trigger.
    /// </summary>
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

                case TypeAttack.jump:
                    anim.SetBool("Walk", false);
                    FolowingTarget(false);
                    anim.SetTrigger("JumpAttack");
                    break;

                case TypeAttack.punch:
                    anim.SetBool("Walk", false);
                    FolowingTarget(false);
                    anim.SetTrigger("Punch");
                    break;
            }

            _typeAttack = value;
        }
    }

    public override void Think()
    {
        // An attack in progress blocks new decisions, and only StartFollow puts the state back to
        // none; the assignment below reapplies walking and following every idle frame.
        if (typeAttack != (int)TypeAttack.none) return;
        typeAttack = (int)TypeAttack.none;

        agent.SetDestination(target.position);
        float dist = (transform.position - target.position).magnitude;

        // True only when the first collider hit along the boss's facing belongs to the target's
        // root object.
        bool targetAhead = RayForward(5);

        if (MayAttack(dist))
            if (targetAhead) typeAttack = (int)TypeAttack.punch;
            else typeAttack = (int)TypeAttack.jump;

        // Past radiusExitTarget the target is dropped, and Update then searches again within the
        // smaller radiusFindTarget.
        if (dist > radiusExitTarget) target = null;
    }

    public void JumpAttack()
    {
        Instantiate(jumpAttack.particle, transform.position, Quaternion.identity);
        jumpAttack.AudioPlay();
        if (target != null)
        {
            float dist = (transform.position - target.position).magnitude;
            // Damage is applied only if jumpAttack accepts the distance measured at this moment,
            // so a target that moved away during the jump takes none.
            if (jumpAttack.MayAttack(dist))
                target.GetComponent<IDamage>().DamageMessage(jumpAttack.damage.GetCount(), this);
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
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }

    IEnumerator StartFollow()
    {
        // WaitForSeconds uses scaled time, so this delay stalls while a tutorial panel holds the
        // time scale at 0.
        yield return new WaitForSeconds(0.3f);
        typeAttack = (int)TypeAttack.none;
    }

    public override void Dead()
    {
        base.Dead();
        Core.hud.ExitBunkerBtn.SetActive(true);
    }
}
