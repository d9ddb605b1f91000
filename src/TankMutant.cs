/*
 * Enemy with punch and jump attacks plus a spray weapon. The typeAttack setter halts movement and
 * fires the matching trigger, or resumes walking for none. Think picks punch or jump while idle,
 * and EndAnimationAttack sets none again after 0.3 s. Jump damage is dealt by JumpAttack.
 */
using System.Collections;
using UnityEngine;

public class TankMutant : Enemy
{
    public enum TypeAttack
    {
        none,
        jump,
        punch
    }
    public Enemy.AttackSetting spray;
    public Enemy.ParticleSettingAttack jumpAttack;

    public override void Start()
    {
        // Spray is initialised after base.Start and switched off at once.
        base.Start();
        spray.InitWeapon(this);
        spray.EndAnimationAttack();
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
            }
            _typeAttack = value;
        }
    }

    public override void Think()
    {
        if (typeAttack != (int)TypeAttack.none)
            return;
        typeAttack = (int)TypeAttack.none;
        // Spray is started each time Think passes the idle check; this class ends it only in
        // Start.
        spray.StartAnimationAttack();

        agent.SetDestination(target.position);
        float distance = (transform.position - target.position).magnitude;
        bool forvard = SphereForward(10);
        // Only the default weapon range is checked. In range, forvard from SphereForward(10) gives
        // punch, otherwise jump; out of range the state stays none.
        if (defoltWeapon.MayAttack(distance))
        {
            if (forvard)
                typeAttack = (int)TypeAttack.punch;
            else
                typeAttack = (int)TypeAttack.jump;
        }

        if (distance > radiusExitTarget)
            target = null;
    }

    public void JumpAttack()
    {
        Instantiate(jumpAttack.particle, transform.position, Quaternion.identity);
        jumpAttack.AudioPlay();
        if (target != null)
        {
            var distance = (transform.position - target.position).magnitude;
            // The effect and sound play regardless, but damage needs the target still in jump
            // range.
            if (jumpAttack.MayAttack(distance))
            {
                target.GetComponent<IDamage>().DamageMessage(jumpAttack.damage.GetCount(), this, false);
            }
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
        // Restarting rather than adding the coroutine keeps a single pending reset.
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }

    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(0.3f);
        typeAttack = (int)TypeAttack.none;
    }
}
