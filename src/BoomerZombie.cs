/*
 * Drives a melee enemy that walks after its target and, when its default weapon is in range,
 * either punches or leaps. The typeAttack setter switches the animation and the following. Think
 * chooses a new attack only while the state is none. The end-of-attack animation callback returns
 * control through NextMove, which restores none after a short delay.
 */
using System.Collections;
using UnityEngine;

public class BoomerZombie : Enemy
{
    public ParticleSettingAttack jumpAttack;

    /// <summary>
    /// типи атакии мутанта
    /// </summary>
    public enum TypeAttack { none, jump, punch}

    /// <summary>
    /// змінює тип атаки босса та запускає анімацію прискоку
    /// </summary>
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
                    {
                        AnimSetBool("Walk", true);
                        FolowingTarget(true);
                        break;
                    }
                case TypeAttack.jump:
                    {
                        AnimSetBool("Walk", false);
                        FolowingTarget(false);
                        AnimSetTrigget("JumpAttack");
                        break;
                    }
                case TypeAttack.punch:
                    {
                        AnimSetBool("Walk", false);
                        FolowingTarget(false);
                        AnimSetTrigget("Punch");
                        break;
                    }
            }
            _typeAttack = value;
        }
    }

    /// <summary>
    /// перевіряє чи треба атакувати цілі і вибирає тип атаки
    /// </summary>
    public override void Think()
    {
        // An attack in progress blocks new decisions until StartFollow resets the state to none.
        if (typeAttack != (int)TypeAttack.none)
        {
            return;
        }
        // Reassigning none on each tick re-enables the walk animation and target following.
        typeAttack = (int)TypeAttack.none;
        agent.SetDestination(target.position);
        float distance = (transform.position - target.position).magnitude;
        bool forward = RayForward(5);

        // Both attacks need the default weapon's range check on the same distance. A hit from
        // RayForward(5) picks the punch; otherwise the boss jumps.
        if (defoltWeapon.MayAttack(distance))
        {
            if (forward)
            {
                typeAttack = (int)TypeAttack.punch;
            }
            else
            {
                typeAttack = (int)TypeAttack.jump;
            }
        }
        // The target is dropped after this tick's attack choice has already been made.
        if (distance > radiusExitTarget)
        {
            target = null;
        }
    }

    /// <summary>
    /// метод запускає атаку з землі, створює партикл чи саунд ефект
    /// </summary>
    public void JumpAttack()
    {
        Instantiate(jumpAttack.particle, transform.position, Quaternion.identity);
        jumpAttack.AudioPlay();
        if (target != null)
        {
            var dist = (transform.position - target.position).magnitude;
            if (jumpAttack.MayAttack(dist))
            {
                target.GetComponent<IDamage>().DamageMessage(jumpAttack.damage.GetCount(), this);
            }
        }
    }
    public override void StartAnimationAttack()
    {
        base.StartAnimationAttack();
    }

    /// <summary>
    /// Ending an attack animation is what returns this enemy to walking, through NextMove.
    /// </summary>
    public override void EndAnimationAttack()
    {
        base.EndAnimationAttack();
        NextMove();
    }

    /// <summary>
    /// метод запускає слідування за ціллю
    /// </summary>
    public void NextMove()
    {
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }

    /// <summary>
    /// курутина з запуском слідування а цілі через 0.3 сек
    /// </summary>
    /// <returns></returns>
    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(0.3f);
        typeAttack = (int)TypeAttack.none;
    }
}
