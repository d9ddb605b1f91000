/*
 * Runs a ranged boss as a timed cycle of phases. It shoots for timeShooting seconds, then spins
 * while throwing a grenade for timeThrow seconds, then returns to shooting after a one second
 * pause. Every timeCalling seconds, unless a throw is underway, it cries and spawns the next wave
 * of helpers at the room's exits. Each state installs a per-tick handler in attackState that Think
 * invokes, and timer holds the absolute time the current phase ends. Grenade creation, throwing
 * and the end of calling come in through the public methods InstantiateGranade, Throw and
 * EndCalling.
 */
using System;
using System.Collections;
using UnityEngine;

public class BossRaider : SimpleRaider
{
    /// <summary>
    /// типи атаки рейдера
    /// </summary>
    public enum TypeAttack { none, shooting, throwing, callFrieds}

    /// <summary>
    /// змінює тип атаки босса
    /// не виконується інший тип атаки поки ця не перестане рендиниться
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
                        LookAtTarget = true;
                        break;
                    }
                case TypeAttack.shooting:
                    {
                        defoltWeapon.SetActive(true);
                        attackState = Shooting;
                        timer = Time.time + timeShooting;
                        LookAtTarget = true;
                        break;
                    }
                case TypeAttack.throwing:
                    {
                        StartThrowGranads();
                        attackState = ThrowingGrenade;
                        LookAtTarget = false;
                        break;
                    }
                case TypeAttack.callFrieds:
                    {
                        defoltWeapon.SetActive(false);
                        AnimSetTrigget("Cry");
                        StartCoroutine(waveFriends.IInstantiate(curentRoom.GetPointsExit(), target));
                        attackState = Calling;
                        curentRoom.OpenFakeDoors();
                        LookAtTarget = true;
                        break;
                    }
            }
            _typeAttack = value;
        }
    }

    public Enemy.AttackSetting handAttack;
    public GameObject granadePref;
    Grenade granade;
    public float timeShooting = 10;

    public float timeThrow = 5;
    public float timeCalling = 30;

    public float speedRotTrhrow = 5;


    /// <summary>
    /// Agent stopping distances: index 0 is used while attacking from range, index 1 while closing
    /// in.
    /// </summary>
    public float[] stopDist = { 10, 2 };
    /// <summary>
    /// Absolute time when the current shooting or throwing phase ends.
    /// </summary>
    float timer;
    /// <summary>
    /// Absolute time of the next helper call.
    /// </summary>
    float timerCalling;

    public CallFriends waveFriends;

    public AudioMix throwingGranadeClip;

    delegate void AttackStates();
    private event AttackStates attackState;

    [Serializable]
    public class CallFriends
    {
        /// <summary>
        /// Index of the wave spawned on the next call; it wraps to 0 after the last wave.
        /// </summary>
        public int curentWave = 0;
        public Friend[] friends;

        [Serializable]
        public class Friend
        {
            public GameObject[] friends;

            public GameObject this[int i]
            {
                get
                {
                    return friends[i];
                }
            }

            public int Length
            {
                get
                {
                    return friends.Length;
                }
            }
        }

        /// <summary>
        /// Spawns each prefab of the current wave one second apart at a random exit point and sets
        /// its target. Inside a network room the master client creates a network scene object by
        /// the prefab's name under Enemy/; otherwise the prefab is instantiated locally. With three
        /// waves, successive calls spawn waves 0, 1, 2, 0 and so on.
        /// </summary>
        public IEnumerator IInstantiate(Vector3[] point, Transform target)
        {
            for (int i = 0; i < friends[curentWave].Length; i++)
            {
                Enemy enemy;
                if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient)
                {
                    enemy = PhotonNetwork.InstantiateSceneObject("Enemy/" + friends[curentWave][i].name, point[UnityEngine.Random.Range(0, point.Length)], Quaternion.identity, 0, null).GetComponent<Enemy>();
                }
                else
                {
                    enemy = Instantiate(friends[curentWave][i], point[UnityEngine.Random.Range(0, point.Length)], Quaternion.identity).GetComponent<Enemy>();
                }
                enemy.target = target;
                yield return new WaitForSeconds(1);
            }
            curentWave++;
            if (curentWave == friends.Length)
            {
                curentWave = 0;
            }
        }
    }

    /// <summary>
    /// передає ціль та вибирає тип атаки
    /// </summary>
    public override void Think()
    {
        if (typeAttack == (int)TypeAttack.none)
        {
            typeAttack = (int)TypeAttack.shooting;
            timerCalling = Time.time + timeCalling;
        }
        if (timerCalling < Time.time && typeAttack != (int)TypeAttack.throwing)
        {
            typeAttack = (int)TypeAttack.callFrieds;
            timerCalling = Time.time + timeCalling;
        }
        attackState();
    }

    /// <summary>
    /// метод для атаки пістолетом
    /// </summary>
    private void Shooting()
    {
        var dir = target.position - transform.position;
        float magnitude = dir.magnitude;

        agent.SetDestination(target.position);
        // When SphereForward finds something within the weapon's maximum range the boss attacks.
        // Otherwise it walks closer using the short stopping distance.
        if (SphereForward(defoltWeapon.distanceAttack.max))
        {
            AttackTarget(magnitude);
        }
        else
        {
            FollowTraget();
        }
        FolowingTarget(isStoppingAgent(magnitude));

        // Direction eases toward 1 or 0 by 2·deltaTime of the remaining gap each frame, so at 60
        // fps it covers about a thirtieth of the gap per frame.
        if (isStoppingAgent(magnitude))
        {
            move = Mathf.Lerp(move, 1, Time.deltaTime * 2);
            AnimSetFloat("Direction", (move));
        }
        else
        {
            move = Mathf.Lerp(move, 0, Time.deltaTime * 2);
            AnimSetFloat("Direction", (move));
        }

        // After timeShooting seconds of shooting, the boss switches to the grenade throw.
        if (timer < Time.time)
        {
            typeAttack = (int)TypeAttack.throwing;
        }
    }
    float move;

    /// <summary>
    /// Does nothing while the hand attack is running. Within hand range the boss stops shooting and
    /// starts a hand attack; otherwise it fires through Attack and keeps the Shoot flag on.
    /// </summary>
    private void AttackTarget(float magnitude)
    {
        if (handAttack.onAttacked)
        {
            return;
        }
        agent.stoppingDistance = stopDist[0];
        if (handAttack.MayAttack(magnitude))
        {
            AnimSetFloat("Direction", 0);
            AnimSetBool("Shoot", false);
            AnimSetSpeed(1);
            handAttack.StartAnimation();
            defoltWeapon.EndAnimationAttack();
        }
        else
        {
            Attack();
            AnimSetBool("Shoot", true);
        }
    }

    private void FollowTraget()
    {
        AnimSetFloat("Direction", 1);
        AnimSetBool("Shoot", false);
        agent.stoppingDistance = stopDist[1];
        AnimSetSpeed(1);
    }

    /// <summary>
    /// метод для вибору гранати яку треба кинути
    /// </summary>
    public void StartThrowGranads()
    {
        timer = Time.time + timeThrow;
        AnimSetBool("Throw", true);
        AnimSetTrigget("Attack");
        defoltWeapon.SetActive(false);
        AnimSetFloat("Direction", 0);
        AnimSetBool("Shoot", false);
        agent.isStopped = true;
        AnimSetFloat("SpeedThrow", speedRotTrhrow);
    }

    private void ThrowingGrenade()
    {
        // Rotates speedRotTrhrow degrees per tick until the throw timer passes. The spin continues
        // through the one second wait after EndThrowGranads until shooting takes over.
        transform.Rotate(Vector3.up * speedRotTrhrow);
        if (timer < Time.time)
        {
            EndThrowGranads();
        }
    }

    public void Throw()
    {
        Core.sound.PlayOneShot(throwingGranadeClip);
        granade.ThrowGranade(transform.forward * 0.35f, 10, this);
    }

    /// <summary>
    /// метод для створення гранати яку треба кинути
    /// </summary>
    public void InstantiateGranade()
    {
        var hand = anim.GetBoneTransform(HumanBodyBones.RightHand);
        granade = Instantiate(granadePref, hand.position, hand.rotation).GetComponent<Grenade>();
        granade.transform.SetParent(handAttack.weaponsGO[0].transform);
    }

    /// <summary>
    /// метод який кине гранату і   почне стріляти зі своеї зброї
    /// </summary>
    public void EndThrowGranads()
    {
        if (granade != null)
        {
            Throw();
        }
        AnimSetBool("Throw", false);
        timer = Time.time + timeShooting;
        StartCoroutine(waitNextEvent(TypeAttack.shooting));
    }

    /// <summary>
    /// Empty per-tick handler: the calling phase changes only through EndCalling or when the call
    /// timer triggers another call.
    /// </summary>
    private void Calling()
    {

    }

    /// <summary>
    /// Restarts both timers, so the next call comes timeCalling seconds after this one ends.
    /// </summary>
    public void EndCalling()
    {
        timer = Time.time + timeShooting;
        timerCalling = Time.time + timeCalling;
        StartCoroutine(waitNextEvent(TypeAttack.shooting));
    }

    /// <summary>
    /// курутини для запуска некст івента
    /// </summary>
    IEnumerator waitNextEvent(TypeAttack type, float time = 1)
    {
        yield return new WaitForSeconds(time);
        typeAttack = (int)type;
    }

    /// <summary>
    /// Here base.Dead runs before the exit button is shown.
    /// </summary>
    public override void Dead()
    {
        Core.pis.SetDictionaryShelters("shelter334", true);
        TORVOROSocialPlatforms.UnlickAchievments("ACHIEVEMENT_ID_BOSS_RAIDER");
        base.Dead();
        Core.hud.ExitBunkerBtn.SetActive(true);
    }

    /// <summary>
    /// Attack animation callbacks go to the hand attack, not to the base weapon handling.
    /// </summary>
    public override void StartAnimationAttack()
    {
        handAttack.StartAnimationAttack();
    }
    public override void EndAnimationAttack()
    {
        handAttack.EndAnimationAttack();
    }

    public void Shoot()
    {
        defoltWeapon.Shoot();
    }
}
