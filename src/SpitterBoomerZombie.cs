/*
 * Zombie with four attack states held in typeAttack. The setter halts movement and fires the
 * matching animator trigger, or resumes walking for none. Think picks a state only while idle,
 * StartAnimationAttack opens the weapon that matches it, and EndAnimationAttack closes both
 * weapons and returns to none after 0.3 s. The jump attack has no weapon window; its damage comes
 * from JumpAttack.
 */
using System.Collections;
using UnityEngine;

public class SpitterBoomerZombie : Enemy
{
    public enum TypeAttack
    {
        none,
        jump,
        punch,
        scream
    }
    public Enemy.ParticleSettingAttack jumpAttack;
    public Enemy.AttackSetting screemAttack;

    public override void Start()
    {
        // The scream weapon is bound to this enemy before base start-up.
        screemAttack.InitWeapon(this);
        base.Start();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Any scream window left open is closed when the enemy is re-enabled.
        screemAttack.EndAnimationAttack();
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

                case TypeAttack.jump:
                    AnimSetBool("Walk", false);
                    FolowingTarget(false);
                    AnimSetTrigget("JumpAttack");
                    break;

                case TypeAttack.punch:
                    AnimSetBool("Walk", false);
                    FolowingTarget(false);
                    AnimSetTrigget("Punch");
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
        float distance = (transform.position - target.position).magnitude;
        // forvard holds the result of SphereForward(10) and splits each choice below.
        bool forvard = SphereForward(10);
        // Example: inside the default weapon range, forvard true gives punch and false gives jump.
        // Outside it, scream needs forvard and jump needs !forvard, each only within its own
        // range; otherwise the state stays none.
        if (defoltWeapon.MayAttack(distance))
        {
            if (forvard)
                typeAttack = (int)TypeAttack.punch;
            else
                typeAttack = (int)TypeAttack.jump;
        } else if (forvard && screemAttack.MayAttack(distance))
        {
            typeAttack = (int)TypeAttack.scream;
        } else if (!forvard &&  jumpAttack.MayAttack(distance))
        {
            typeAttack = (int)TypeAttack.jump;
        }

        if (distance > radiusExitTarget)
            target = null;
    }

    public override void StartAnimationAttack()
    {
        // Jump and none open nothing here.
        switch ((TypeAttack)typeAttack)
        {
            case TypeAttack.punch:
                defoltWeapon.StartAnimationAttack();
                break;

            case TypeAttack.scream:
                screemAttack.StartAnimationAttack();
                break;
        }
    }

    public override void EndAnimationAttack()
    {
        defoltWeapon.EndAnimationAttack();
        screemAttack.EndAnimationAttack();
        NextMove();
    }

    public void JumpAttack()
    {
        // The effect and sound play on every call. Damage lands only if the target is still inside
        // jump range at that moment.
        Instantiate(jumpAttack.particle, transform.position, Quaternion.identity);
        jumpAttack.AudioPlay();
        if (target != null)
        {
            var distance = (transform.position - target.position).magnitude;
            if (jumpAttack.MayAttack(distance))
            {
                target.GetComponent<IDamage>().DamageMessage(jumpAttack.damage.GetCount(), this, false);
            }
        }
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
        EndAnimationAttack();
        base.Dead();
    }

}
