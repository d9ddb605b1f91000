/*
 * Runs a melee boss that picks one of three attacks whenever it is idle. It punches whenever the
 * default weapon reaches. Otherwise it swipes if SphereForward(10) finds something and the swipe
 * reaches, and jumps toward the target if nothing is ahead and the jump reaches. During a jump it
 * slides toward a landing point set by SetMoveJump, while JumpAttack and Swiping create the
 * effects and damage. Ending an attack animation calls NextMove, which after 0.3 s sets the state
 * back to none so walking resumes.
 */
using System.Collections;
using UnityEngine;

public class BossZombie : Enemy
{
    /// <summary>
    /// типи атакии мутанта
    /// </summary>
    public enum TypeAttack {none, jump, punch, swiping}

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
                case TypeAttack.swiping:
                    {
                        AnimSetBool("Walk", false);
                        FolowingTarget(false);
                        AnimSetTrigget("Swiping");
                        break;
                    }
            }
            _typeAttack = value;
        }
    }

    public ParticleSettingAttack jumpAttack;
    public ParticleSettingAttack swimpAttack;

    private Vector3 lastPointTarget;

    private bool moveJump;


    /// <summary>
    /// An argument of 0 turns the slide on and any other value turns it off. The landing point lies
    /// one unit short of the target on the line from the boss: a boss at (0,0,0) with its target at
    /// (5,0,0) gets (4,0,0).
    /// </summary>
    public void SetMoveJump(int value)
    {
        moveJump = value == 0 ? true : false;
        lastPointTarget = target.position - (target.position - transform.position).normalized;
    }

    /// <summary>
    /// перевіряє чи треба атакувати цілі і вибирає тип атаки
    /// </summary>
    public override void Think()
    {
        // Runs before the idle check, so the slide continues while the jump state holds. Each tick
        // covers speedMove/2·deltaTime of the remaining gap, so the boss eases in rather than
        // moving at a fixed speed.
        if (moveJump && typeAttack == (int)TypeAttack.jump)
        {
            transform.position = Vector3.Lerp(transform.position, lastPointTarget, speedMove/2 * Time.deltaTime);
        }


        if (typeAttack != (int)TypeAttack.none)
            return;
        typeAttack = (int)TypeAttack.none;
        agent.SetDestination(target.position);
        float distance = (transform.position - target.position).magnitude;
        bool fw = SphereForward(10);

        // Punch is checked first and needs no forward hit, so it wins over the swipe and the jump
        // whenever it is in range.
        if (defoltWeapon.MayAttack(distance))
        {
            typeAttack = (int)TypeAttack.punch;
        }
        else if (fw && swimpAttack.MayAttack(distance))
        {
            typeAttack = (int)TypeAttack.swiping;
        }
        else if (!fw && jumpAttack.MayAttack(distance))
        {
            typeAttack = (int)TypeAttack.jump;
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

    /// <summary>
    /// метод запускає атаку по зоні, створює партикл чи саунд ефект
    /// </summary>
    public void Swiping()
    {
        var particle = Instantiate(swimpAttack.particle, transform.position, transform.rotation).GetComponent<EnemyParticleWeapon>();
        swimpAttack.AudioPlay();
        particle.StartWeapon(this);
        particle.StartAnimationAttack();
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

    /// <summary>
    /// Sets its shelter flag, unlocks the boss achievement and shows the exit button before
    /// base.Dead runs.
    /// </summary>
    public override void Dead()
    {
        Core.pis.SetDictionaryShelters("shelter236", true);
        TORVOROSocialPlatforms.UnlickAchievments("ACHIEVEMENT_ID_BOSS_ZOMBIE");
        Core.hud.ExitBunkerBtn.SetActive(true);
        base.Dead();
    }
}
