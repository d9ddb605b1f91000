/*
 * Runs a boss that walks after its target and picks an attack each time it is idle. It swipes when
 * SphereForward(10) finds something and the default weapon reaches. It spins and spits when
 * nothing is ahead and the spitter reaches, and otherwise throws a hook. Attacks lasting several
 * ticks store a per-tick handler in attackState, which Think calls while the state is not none.
 * Attacks end through NextMove, which after 0.2 s restores facing and walking.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;

public class BossMutant : Enemy
{
    /// <summary>
    /// типи атакии мутанта
    /// </summary>
    public enum TypeAttack { none, hook, spitter, swiping}

    /// <summary>
    /// змінює тип атаки босса та запускає анімацію атаки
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
                        attackState = null;
                        break;
                    }
                case TypeAttack.hook:
                    {
                        AnimSetBool("Walk", false);
                        FolowingTarget(false);
                        AnimSetTrigget("Hook");
                        break;
                    }
                case TypeAttack.spitter:
                    {
                        AnimSetBool("Walk", false);
                        FolowingTarget(false);
                        attackState = SpitterAround;
                        spitterAttack.StartAnimationAttack();
                        timer = Time.time + timeSpitter;
                        break;
                    }
                case TypeAttack.swiping:
                    {
                        AnimSetBool("Walk", false);
                        FolowingTarget(false);
                        AnimSetTrigget("Swiping");
                        attackState = null;
                        break;
                    }
            }
            _typeAttack = value;
        }

    }

    public Enemy.AttackSetting spitterAttack;
    public float timeSpitter = 5;
    /// <summary>
    /// Absolute Time.time at which the spinning spit stops.
    /// </summary>
    float timer;

    public HookWeapon hookWeapon;
    public EnemyParticleWeapon spray;

    delegate void AttackStates();
    private event AttackStates attackState;
    private AnalyticsTracker analyticsTracker;

    /// <summary>
    /// The spray weapon is started and at once given its end-of-attack call, all before base.Start
    /// runs. Think then calls its StartAnimationAttack on each tick.
    /// </summary>
    public override void Start()
    {
        spitterAttack.InitWeapon(this);
        spray.StartWeapon(this);
        spray.EndAnimationAttack();
        analyticsTracker = GetComponent<AnalyticsTracker>();
        base.Start();
    }

    /// <summary>
    /// перевіряє чи треба атакувати та вибирає тип атаки
    /// </summary>
    public override void Think()
    {
        // This runs on every tick, before the idle check, so the spray is restarted whether or not
        // an attack is underway.
        spray.StartAnimationAttack();
        if (typeAttack != (int)TypeAttack.none)
        {
            if (attackState != null)
            {
                attackState();
            }
            return;
        }
        typeAttack = (int)TypeAttack.none;
        agent.SetDestination(target.position);
        float distance = (transform.position - target.position).magnitude;
        bool fw = SphereForward(10);

        // The order sets priority: with something in front, a swipe wins over a hook when both are
        // in range. The spitter is tried only when nothing is ahead.
        if (fw && defoltWeapon.MayAttack(distance))
        {
            typeAttack = (int)TypeAttack.swiping;
        }
        else if (!fw && spitterAttack.MayAttack(distance))
        {
            typeAttack = (int)TypeAttack.spitter;
        }
        else if (fw && hookWeapon.MayAttack(distance))
        {
            typeAttack = (int)TypeAttack.hook;
        }
    }

    /// <summary>
    /// The boss turns 10 degrees around the vertical axis per call. With the default timeSpitter of
    /// 5, it spins for five seconds of game time, then ends the spitter animation and returns to
    /// walking.
    /// </summary>
    private void SpitterAround()
    {
        LookAtTarget = false;
        transform.Rotate(Vector3.up * 10);
        if(timer < Time.time)
        {
            attackState = null;
            spitterAttack.EndAnimationAttack();
            NextMove();
        }
    }

    /// <summary>
    /// метод для запуска атаки гаками
    /// </summary>
    private void ThrowHook()
    {
        Vector3 direction = (target.position - transform.position).normalized;
        hookWeapon.StartHook(target.position + new Vector3(0, 1.5f, 0) + direction, this);
        attackState = Hooking;
    }

    /// <summary>
    /// запускає слідування за ціллю після атаки
    /// </summary>
    private void Hooking()
    {
        LookAtTarget = false;
        if (!hookWeapon.onAttack)
        {
            attackState = null;
            NextMove();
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

    /// <summary>
    /// метод запускає слідування за ціллю 
    /// </summary>
    public void NextMove()
    {
        StopAllCoroutines();
        StartCoroutine(StartFollow());  
    }

    /// <summary>
    /// курутина з запуском слідування а цілі через 0.2 сек
    /// </summary>
    /// <returns></returns>
    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(0.2f);
        LookAtTarget = true;
        typeAttack = (int)TypeAttack.none;
    }

    /// <summary>
    /// Sets a shelter flag, unlocks the boss achievement, shows the bunker exit button and fires
    /// the analytics event before base.Dead runs.
    /// </summary>
    public override void Dead()
    {
        Core.pis.SetDictionaryShelters("shelter489", true);
        TORVOROSocialPlatforms.UnlickAchievments("ACHIEVEMENT_ID_BOSS_MUTANT");
        Core.hud.ExitBunkerBtn.SetActive(true);
        analyticsTracker.TriggerEvent();
        base.Dead();
    }
}
