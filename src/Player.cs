/*
 * Drives one player character, which is either the locally controlled owner or a network copy of
 * another client's player. Start sets typeNetwork once. The owner branch reads joystick input each
 * FixedUpdate, and the PlayerStates setter picks which movement routine the movementStates
 * delegate calls (walk, attack, roll, use, walk-to-target, hook, dead). The other branch smooths
 * the rigidbody toward values received in OnPhotonSerializeView. Animator changes, layer weights,
 * clothes and weapon changes go through wrapper methods: in a Photon room they are sent as RPCs,
 * offline they apply directly. Health, abilities, inventory and HUD state live in the shared Core
 * singletons, which this class reads and writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TORVORO.Localization;

public class Player : Photon.MonoBehaviour, IHealth, IDamage
{
    /// <summary>
    /// Per-frame movement handler signature. It receives the move stick's x and y, with y used as
    /// world z.
    /// </summary>
    private delegate void MovementStates(float x, float z);

    #region Fields

    private Animator anim;
    private Rigidbody controller;
    [HideInInspector]
    public WeaponManager weapon;
    public enum States { Defolt, Rolling, Attack, MoveTarget, Using, Hooking, Dead }
    public delegate void UseObject();
    States _playerStates;
    public Camera mainCamera;
    Vector3 offsetCamera;
    Vector3 directionCamera;
    /// <summary>
    /// Stays -1 from Awake until Start decides ownership. FixedUpdate, AnimSet*, DamageMessage and
    /// Killed all branch on it.
    /// </summary>
    public int typeNetwork = -1;//0 - OwnerNetwork, 1 - OtherNetwork
    /// <summary>
    /// The speed currently applied to movement. It is assigned only in SetSpeed, which only the
    /// owner's Move path calls, so on network copies it keeps its initial 6.
    /// </summary>
    private float speed = 6f;
    [SerializeField]
    private float speedMove = 6f;
    [SerializeField]
    private float speedRolling = 10f;
    public float speedRot = 2f;
    [Header("Rolling")]
    [HideInInspector]
    public bool controlRolling;
    public float distLookTarget = 15f;
    float timeLastRolling;
    Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Roll stamina, kept in 0..100. Each roll costs _rollingOffset, and FixedUpdate regains 5 per
    /// second.
    /// </summary>
    public float statusRolling = 100f;
    [SerializeField]
    private float rollingOffset = 10f;
    /// <summary>
    /// Stop radius for the MoveTarget state, replaced on every SetMoveTarget call.
    /// </summary>
    private float minDistTargetStop = 2f;

    Transform moveTragetTr;
    /// <summary>
    /// Callback for the current Using or MoveTarget action. It is invoked only on success and
    /// cleared on every stop.
    /// </summary>
    private event UseObject useObject;
    /// <summary>
    /// Holds the handler that matches _playerStates. Only the PlayerStates setter and Start assign
    /// it.
    /// </summary>
    private event MovementStates movementStates;

    Vector2 directionWeapon = Vector3.zero;
    [Header("Targets lookAt")]
    public LayerMask targetMask;
    public Transform targetNPS;

    #region NPS
    /// <summary>
    /// Candidate enemies for auto-aim. In procedural missions Start replaces it with the mission
    /// preset's list object.
    /// </summary>
    public List<Transform> targets = new List<Transform>();
    public float timeUpdateFindTarget = .5f;
    #endregion

    #region Objects
    public List<GameObject> nearObjects = new List<GameObject>();
    #endregion
    #region Clothes
    /// <summary>
    /// Currently shown clothing object per equipment slot id (0..4), taken from clothesAll by
    /// _ChangeClothes.
    /// </summary>
    GameObject[] clothes = new GameObject[5];
    #endregion
    #region Variables

    [HideInInspector]
    public Quaternion startRot;
    Vector3 lastMove;
    float time;
    Vector3 moveAnim;

    float timeFind;
    #endregion

    public bool die;
    public bool waitPlayer;

    public Camera cameraInv;
    public Transform pivotCam;
    public GameObject[] clothesAll;
    #region Delegate

    public bool onMovingTarget = false;
    #endregion
    #endregion

    float height;

    public ProceduralRoom curentRoom;
    private AudioSource source;
    private HealthBar hpBar;

    public bool wait = false;
    /// <summary>
    /// Для отключения DEBUG_HP (внешний код не вносить изменений!)
    /// </summary>
    [HideInInspector]
    public bool unbreakable = false;

    #region Speeds
    public float _speedMove
    {
        get
        {
            // The base values below are passed through the player's ability modifiers, so upgrades
            // change the effective speed, roll speed and roll cost without touching the serialized
            // fields.
            return Core.pis.speedUpAbility.GetValue(speedMove);
        }
    }
    public float _speedRolling
    {
        get
        {
            return Core.pis.rollingUpAbility.GetValue(speedRolling);
        }
    }
    public float _rollingOffset
    {
        get
        {
            return Core.pis.enduranceUpAbility.GetValue(rollingOffset);
        }
    }
    #endregion

    public float health { get; set; }
    public float maxHealth { get; set; }

    public Transform _transform { get { return transform; } }

    [HideInInspector]
    public bool individualHP { get; set; } 

    Vector2 move;
    float timeWait;
    Transform hookTarget;
    float speedHooking;
    float timeUpdateUsing = 0f;

    public float GetSpeed()
    {
        return speed;
    }
    /// <summary>
    /// Setting the state also swaps the per-frame handler. Move then calls the new handler with
    /// stick input on the next owner FixedUpdate.
    /// </summary>
    public States PlayerStates
    {
        get { return _playerStates; }
        set
        {
            switch (value)
            {
                case States.Defolt:
                    movementStates = Movement;
                    break;
                case States.Attack:
                    movementStates = Attack;
                    break;
                case States.Rolling:
                    movementStates = Rolling;
                    break;
                case States.MoveTarget:
                    movementStates = MoveTarget;
                    break;
                case States.Using:
                    movementStates = UpdateUsing;
                    break;
                case States.Hooking:
                    movementStates = UpdateHooking;
                    break;
                case States.Dead:
                    movementStates = WaitOtherPlayer;
                    // A dead body stops reacting to physics. AnimWakeUp turns this off again, but
                    // only for the owner.
                    controller.isKinematic = true;
                    break;
                default:
                    break;
            }
            _playerStates = value;
        }
    }

    [NonSerialized]
    public float lastUpdateTime = 0;
    /// <summary>
    /// Network target pose for copies. Until the first packet arrives, this far-off point exceeds
    /// the snap distance, so FixedUpdate moves the copy straight to it.
    /// </summary>
    Vector3 correctPlayerPos = new Vector3(-10000, -10000, 0f);
    Quaternion correctPlayerRot = Quaternion.identity;
    Vector3 coorectVelocity = Vector3.zero;
    Vector3 coorectAngularVelocity = Vector3.zero;

    #region UNITY_LIFE_CIRCLE_METHODS
    public AudioMix step;

    /// <summary>
    /// Caches components that later code uses without null checks. typeNetwork is reset so nothing
    /// acts as owner before Start.
    /// </summary>
    void Awake()
    {
        typeNetwork = -1;
        anim = GetComponent<Animator>();
        weapon = GetComponent<WeaponManager>();
        controller = GetComponent<Rigidbody>();
        height = GetComponent<CapsuleCollider>().height;
        source = GetComponent<AudioSource>();
    }
    void Start()
    {
        // Offline play counts as ownership, so a single-player session uses the same owner path.
        if (PhotonNetwork.offlineMode || photonView.isMine) //is my player
        {
            typeNetwork = 0;
            Core.player = this;
            if (Core.tutorial != null)
            {
                Core.pis.Reset();
            }

            if (mainCamera != null)
            {
                if (Core.proseduralGenerateMission != null)
                {
                    // In procedural missions the camera is pulled back 2 units along its view axis
                    // before the offset is captured.
                    mainCamera.transform.position += mainCamera.transform.forward * -2;
                }
                // Detached so the camera no longer inherits the player's rotation. SetCamera then
                // follows position only, using the offset measured just after detaching.
                mainCamera.transform.SetParent(null);
                offsetCamera = mainCamera.transform.position - transform.position;
            }
            movementStates = Movement;

            Core.pis.inventory.UpdateEquipment();
            transform.rotation = startRot;
            health = Core.pis.health;
            maxHealth = Core.pis.maxHealth.Value;
            if (Core.proseduralGenerateMission != null)
            {
                // This shares the preset's list object, so enemies that code adds to or removes
                // from it are seen by FindTargetForAttack.
                targets = Core.proseduralGenerateMission.missionPreset.enemiesWord;
            }
        }
        else //OtherNetwork
        {
            typeNetwork = 1;
            // Copies of other players are moved to layer 17, including inactive clothing from
            // clothesAll. Their cameras and FindEnemy child are removed so only the local player's
            // instances render and search.
            Transform[] transforms = transform.GetComponentsInChildren<Transform>();
            foreach (var item in transforms) 
            {
                item.gameObject.layer = 17;
            }
            foreach (var item in clothesAll)
            {
                item.layer = 17;
            }
            Destroy(mainCamera.gameObject);
            Destroy(cameraInv.gameObject);
            Destroy(transform.GetComponentInChildren<FindEnemy>().gameObject);

            return;
        }
    }
    /// <summary>
    /// Creates the floating health bar once and caches it. FixedUpdate calls it on copies every
    /// step, so it retries until Core.hud exists.
    /// </summary>
    public void HpBarInit()
    {
        if (Core.hud == null)
        {
            return;
        }
        if (hpBar == null)
            hpBar = Core.hud.otherHealthBar.AddBar(photonView.owner.NickName, this, height, Core.hud.green);
    }
    void FixedUpdate()
    {
        if (typeNetwork == 0)//My player
        {
            Move();
            SetCamera();
            // Regains stamina at 5 per second. For example, from 60 it takes 8 seconds to reach
            // 100, and the clamp stops any overshoot past 100.
            if (statusRolling < 100f)
            {
                statusRolling += Time.deltaTime * 5f;
            }
            if (statusRolling > 100f)
            {
                statusRolling = 100f;
            }
        }
        else
        {
            HpBarInit();
            Vector3 offset = correctPlayerPos - transform.position;
            Vector3 newPosition;
            // Snaps instead of interpolating when the copy lags too far. With a send rate of 10
            // and speed 6, any gap over 60 units jumps straight to the received position.
            if (offset.magnitude > PhotonNetwork.sendRateOnSerialize * speed)
                newPosition = correctPlayerPos;
            else
                newPosition = Vector3.Lerp(controller.position, correctPlayerPos, Time.deltaTime * PhotonNetwork.sendRateOnSerialize);

            controller.position = newPosition;
            controller.rotation = Quaternion.Lerp(controller.rotation, correctPlayerRot, Time.deltaTime * PhotonNetwork.sendRateOnSerialize);
            controller.angularVelocity = Vector3.Lerp(controller.angularVelocity, coorectAngularVelocity, Time.deltaTime * PhotonNetwork.sendRateOnSerialize);
            controller.velocity = Vector3.Lerp(controller.velocity, coorectVelocity, Time.deltaTime * PhotonNetwork.sendRateOnSerialize);
        }
    }
    #endregion
    public void SetPosintin(Vector3 pos)
    {
        transform.position = pos;
    }
    /// <summary>
    /// The weight-0 blend is requested before the state becomes Dead. Peers that run
    /// _SetLayersWeight later see the Dead state and zero the layer at once.
    /// </summary>
    public void Dead()
    {
        weapon.EndAnimationAttack();
        AnimSetBool("Shoot", false);
        AnimSetTrigget("Dead");
        SetLayersWeight(0);
        PlayerStates = States.Dead;
        die = true;
        // Offline the death screen shows at once. In a room only other clients mark this player as
        // waiting, and WaitOtherPlayer decides when to show the screen.
        if (!PhotonNetwork.inRoom)
            Core.hud.ShowDead();
        else
            photonView.RPC("_WaitPlayers", PhotonTargets.Others);
    }
    /// <summary>
    /// Runs as the Dead state's movement handler every owner FixedUpdate. It polls how many room
    /// players are waiting until everyone but one is down.
    /// </summary>
    public void WaitOtherPlayer(float x, float z)
    {
        if (Core.onlineGame == null)
            return;
        if (Core.hud.dead)
            return;
        PlayerInfo[] playersInfo = Core.onlineGame.playersInfo;
        int count = 0;
        // Dead sends _WaitPlayers only to Others, so on this client the dying player's own wait
        // flag is not set by it. The count covers the other players marked down.
        foreach (var item in playersInfo)
        {
            if (item.player.wait)
                count++;
        }
        // For example, with 3 players, when both others are waiting the count is 2 = 3 - 1 and the
        // death screen shows.
        if (playersInfo.Length - 1 == count)
            Core.hud.ShowDead();

        if (playersInfo.Length == 1)
            Core.hud.ShowDead();
    }
    [PunRPC]
    public void _WaitPlayers()
    {
        gameObject.AddComponent<WaitOtherPlayer>();
        wait = true;
    }
    public void WakeUp()
    {
        if (PhotonNetwork.inRoom)
            photonView.RPC("_WakeUp", PhotonTargets.All);
        else
            _WakeUp();
    }
    [PunRPC]
    public void _WakeUp()
    {
        // The owner restores health through the shared player info. A copy updates its own health
        // bar, which relies on HpBarInit having created hpBar already.
        if (typeNetwork == 0)
        {
            AnimSetTrigget("WakeUp");
            Core.pis.health = 31f;
            health = Core.pis.health;
        }
        else
        {
            health = 31f;
            hpBar.SetHealth(health);
        }
        wait = false;
        if (gameObject.GetComponent<WaitOtherPlayer>())
            Destroy(gameObject.GetComponent<WaitOtherPlayer>());
    }
    /// <summary>
    /// Ends the dead state, restoring layer weight, the default handler and, for the owner, physics
    /// and the Core.player reference.
    /// </summary>
    public void AnimWakeUp()
    {
        SetLayersWeight(1);
        PlayerStates = States.Defolt;
        if (typeNetwork == 0)//My player
        {
            controller.isKinematic = false;
            Core.player = this;
        }
        die = false;
    }
    /// <summary>
    /// Reset Data Player PersonalInfoScript;
    /// </summary>
    public void ResetPlayer()
    {
        Core.pis.Reset();
    }

    /// <summary>
    /// Owner camera follow. It leads toward the current target, or toward the move direction when
    /// there is no target, on top of the fixed offset from Start.
    /// </summary>
    void SetCamera()
    {
        if (mainCamera == null)
            return;
        Vector3 target;
        if (targetNPS != null)
        {
            // Half of the horizontal (x,z) vector to the target, held in x,y. An enemy 8 units
            // along x and 4 along z shifts the camera by up to (4, 0, 2).
            target = new Vector2(targetNPS.position.x - transform.position.x, targetNPS.position.z - transform.position.z) / 2f;
        }
        else
        {
            target = mainCamera.transform.TransformDirection(move) * 4f;
        }
        // Both the lead vector and the camera position are eased, at rates of 5 and 2.5 per
        // second, so target changes pan smoothly instead of jumping.
        directionCamera = Vector2.Lerp(directionCamera, target, Time.deltaTime * 5);

        mainCamera.transform.position =
            Vector3.Lerp(mainCamera.transform.position, transform.position + offsetCamera + new Vector3(directionCamera.x, 0, directionCamera.y), 2.5f * Time.deltaTime);
    }
    /// <summary>
    /// Owner input step. It settles height, blocks input while menus or pause are up, then
    /// refreshes speed, reads the roll button and move stick, and calls the current state handler.
    /// </summary>
    void Move()
    {
        if (Core.hud == null)
            return;

        Vector3 currentPos = transform.position;
        // Above 0.5 height the body is eased back to y = 0 at speedMove per second, independent of
        // the physics step.
        if (currentPos.y > 0.5f)
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 0f, transform.position.z), speedMove * Time.deltaTime);

        // Outside the gameplay HUD or while paused, the animator is zeroed and velocity set to
        // straight down, so the character stands still.
        if (GameUI.statusHUD != GameUI.StatusHUD.hud || GameUI.pause)
        {
            AnimSetFloat("_x", 0);
            AnimSetFloat("_y", 0);
            AnimSetFloat("Direction", 0);
            ControllerMove(Vector3.zero);
            return;
        }
        // прогружаем скорость из характеристик игрока.
        SetSpeed();
        // јнимаци€ перекат.
        controlRolling = JoystickManager.GetPressDown("Rolling");
        move = JoystickManager.GetAxis("Move");
        //Set States
        movementStates(move.x, move.y);
    }
    /// <summary>
    /// Shared walk step for Defolt and Attack. It turns stick input into camera-relative velocity,
    /// chooses the auto-aim target and drives the locomotion blend parameters.
    /// </summary>
    void MoveWithBtnAttack(float x, float z)
    {
        // While another script moves the player, velocity is left as it is and targetNPS is not
        // refreshed.
        if (onMovingTarget)
            return;
        moveDirection = new Vector3(x, 0, z);
        AnimSetFloat("Direction", moveDirection.magnitude);
        moveDirection = pivotCam.TransformDirection(moveDirection);

        targetNPS = FindTargetForAttack(moveDirection.normalized);
        if (targetNPS != null)
        {
            // With a target the character strafes, so the blend uses the move direction in the
            // player's local space. Without one it uses forward speed only.
            Vector3 localDirection = transform.InverseTransformDirection(moveDirection.normalized);
            moveAnim = Vector3.Lerp(moveAnim, localDirection, Time.deltaTime * 3);
            AnimSetFloat("_x", moveAnim.x);
            AnimSetFloat("_y", moveAnim.z);
        }
        else
        {
            moveAnim = Vector3.Lerp(moveAnim, moveDirection.normalized, Time.deltaTime * 5);
            AnimSetFloat("_x", 0);
            AnimSetFloat("_y", moveAnim.magnitude);
        }
        
        moveDirection *= speed; // speed from characteristic.
        // ControllerMove subtracts Vector3.up again, so this path ends with a downward component
        // of 2.
        Vector3 dirGravit = moveDirection - Vector3.up; // Add Gravity.

        ControllerMove(dirGravit);
    }

    void Movement(float x, float z)
    {
        MoveWithBtnAttack(x, z);
        if (targetNPS != null)
        {
            Rotation(GetDirectionToTarget(), 3f);
        }
        else
        {
            Rotation(moveDirection, 3f);
        }
        // A roll can start only from the default state. Attack runs the same movement without this
        // call.
        Rolling();
    }
    void Rolling()
    {
        // Needs the button, the 0.5 s cooldown set by StopRolling, and stamina above the cost.
        // With 100 stamina and a cost of 10, 9 rolls in a row are possible, because at 10 the
        // remainder is 0.
        if (controlRolling && timeLastRolling < Time.time && statusRolling - _rollingOffset > 0)
        {
            // play audio by movement
            Core.sound.SetAudio(GetComponent<AudioSource>(), Core.sound.audioRolling, true);

            // Standing still rolls forward. Only the direction of lastMove matters because
            // Rolling(x,z) normalizes it.
            if (!moveDirection.Equals(Vector3.zero))
                lastMove = moveDirection;
            else
                lastMove = transform.forward;
            statusRolling -= _rollingOffset;
            PlayerStates = States.Rolling;
            AnimSetBool("Roll", true);
            SetLayersWeight(0);
        }
    }
    void Attack(float x, float z)
    {
        MoveWithBtnAttack(x, z);
        if (targetNPS != null)
        {
            Rotation(GetDirectionToTarget(), 3f);
        }
        else
        {
            Rotation(moveDirection, 3f);
        }
    }
    /// <summary>
    /// Roll state handler. It ignores the stick and keeps moving along the direction fixed when the
    /// roll began until StopRolling resets the state.
    /// </summary>
    void Rolling(float x, float z)
    {
        Rotation(lastMove.normalized, 3f);
        ControllerMove(lastMove.normalized * _speedRolling);
    }

    /// <summary>
    /// Starts a timed interaction. A second call during Using is ignored, so the first callback and
    /// duration stay.
    /// </summary>
    public void StartUsing(UseObject useObject, float timeWait, Transform obj)
    {
        if (PlayerStates == States.Using)
        {
            return;
        }

        this.timeWait = timeWait;
        this.useObject = useObject;

        Core.hud.usingHUD.SetUsing(obj, timeWait);
        PlayerStates = States.Using;

        AnimSetFloat("_x", 0);
        AnimSetFloat("_y", 0);
        AnimSetFloat("Direction", 0);
        ControllerMove(Vector3.zero);
    }
    void UpdateUsing(float x, float z)
    {
        // Any stick input cancels without running the callback.
        if (x != 0 || z != 0)
        {
            StopUsing(false);
            return;
        }

        timeUpdateUsing += Time.deltaTime;
        // Time accumulates only while standing still. With timeWait 2, about 2 s of idle steps
        // completes the action.
        if (timeUpdateUsing >= timeWait)
        {
            StopUsing(true);
        }
    }
    /// <summary>
    /// The state goes back to Defolt before the callback runs, so the callback may start a new
    /// state. The timer is reset for the next use.
    /// </summary>
    public void StopUsing(bool value)
    {
        PlayerStates = States.Defolt;
        timeUpdateUsing = 0;
        if (value)
            useObject();
        useObject = null;
        Core.hud.usingHUD.StopUsing();
    }
    /// <summary>
    /// Walks toward a transform and runs the callback on arrival. The step is applied before the
    /// cancel check, so the step that sees input still moves once.
    /// </summary>
    void MoveTarget(float x, float z)
    {
        if (moveTragetTr == null)
        {
            StopMoveTarget(false);
            return;
        }
        moveDirection = moveTragetTr.position - transform.position;
        moveDirection = moveDirection.normalized;
        moveDirection *= speed; // speed from characteristic.

        ControllerMove(moveDirection);

        moveAnim = Vector3.Lerp(moveAnim, moveDirection.normalized, Time.deltaTime * 5);
        AnimSetFloat("Direction", speed);
        AnimSetFloat("_x", 0);
        AnimSetFloat("_y", moveAnim.magnitude);

        Rotation(moveDirection, 3f);

        if (x != 0 || z != 0)
        {
            StopMoveTarget(false);
            return;
        }
        float dist = (transform.position - moveTragetTr.position).magnitude;
        // Inside minDistTargetStop the callback fires, then StopMoveTarget(true) plays the Grab
        // animation and clears the callback.
        if (dist < minDistTargetStop)
        {
            useObject();
            StopMoveTarget(true);
        }
    }
    /// <summary>
    /// Velocity is proportional to the remaining distance: 5 units away with speedHooking 2 gives
    /// 10 units/s, slowing on approach. hookTarget must stay set until StopHooking.
    /// </summary>
    void UpdateHooking(float x, float z)
    {
        moveDirection = hookTarget.position - transform.position;
        controller.velocity = (moveDirection * speedHooking);
        AnimSetFloat("Direction", 0);
        AnimSetFloat("_x", 0);
        AnimSetFloat("_y", 0);
    }

    /// <summary>
    /// Ignored while already walking to a target, so the first destination and callback win.
    /// </summary>
    public void SetMoveTarget(Transform target, float minDist, UseObject useObject)
    {
        if (PlayerStates == States.MoveTarget)
        {
            return;
        }

        moveTragetTr = target;
        this.useObject = useObject;
        minDistTargetStop = minDist;
        PlayerStates = States.MoveTarget;
    }
    public void StopMoveTarget(bool value)
    {
        PlayerStates = States.Defolt;
        if (value)
        {
            AnimSetTrigget("Grab");
            SetLayersWeight(0);
        }
        moveTragetTr = null;
        useObject = null;
    }


    /// <summary>
    /// Picks the auto-aim target. A ray along the move direction can lock onto a living Enemy at
    /// once; otherwise the nearest living enemy within distLookTarget is searched at most every
    /// timeUpdateFindTarget seconds.
    /// </summary>
    Transform FindTargetForAttack(Vector3 direction)
    {
        RaycastHit hit;
        bool raycast = Physics.Raycast(transform.position + Vector3.up, direction * distLookTarget, out hit);
        if (raycast)
        {
            if (hit.transform.GetComponent<Enemy>() && !hit.transform.GetComponent<Enemy>().die)
            {
                targetNPS = hit.transform;
            }
        }
        // During the throttle window the current target is returned without scanning the list.
        if (timeFind > Time.time)
        {
            if (targetNPS != null)
                return targetNPS;
        }
        Transform target = null;
        // Starting at distLookTarget and comparing strictly keeps only enemies closer than that
        // radius. Ties keep the earlier list entry.
        float dist = distLookTarget;
        foreach (Transform item in targets)
        {
            if (item == null)
                continue;

            float tempDist;
            tempDist = (item.position - transform.position).magnitude;

            if (item.GetComponent<Enemy>())
            {
                if (!item.GetComponent<Enemy>().die)
                {
                    if (dist > tempDist)
                    {
                        dist = tempDist;
                        target = item.transform;
                    }
                }
            }
            else if (item.GetComponent<TutorialEnemy>())
            {
                if (!item.GetComponent<TutorialEnemy>().die)
                {
                    if (dist > tempDist)
                    {
                        dist = tempDist;
                        target = item.transform;
                    }
                }
            }
        }

        // With no candidate in range, the previous target is kept, then dropped below if it has
        // moved beyond distLookTarget.
        if (target == null)
        {
            target = targetNPS;
        }

        if (target != null)
        {
            float tempDist = (transform.position - target.position).magnitude;
            if (tempDist > distLookTarget)
            {
                target = null;
            }
        }

        // Scanning resumes after the interval, 0.5 s by default.
        timeFind = Time.time + timeUpdateFindTarget;
        return target;
    }
    /// <summary>
    /// True when the target lies within about 78° of the facing direction, since acos(0.2) ≈ 78.5°.
    /// </summary>
    bool DotWithTarget(Transform target)
    {
        Vector3 forward = transform.forward;
        Vector3 toOther = (target.position - transform.position).normalized;

        float dot = Vector3.Dot(forward, toOther);
        float minDot = 0.2f;
        float maxDot = 1.6f;
        if (dot >= minDot && dot <= maxDot)
            return true;
        else
            return false;
    }
    /// <summary>
    /// Reports whether the first collider hit toward the target has a layer inside targetMask.
    /// </summary>
    bool RaycastTarget(Transform target)
    {
        if (target == null)
        {
            return false;
        }
        bool raycast = false;
        RaycastHit hit;
        Vector3 direction = (target.position - transform.position).normalized;
        Physics.Raycast(transform.position, direction, out hit, (int)targetMask);
        int hitLayer = 1 << hit.transform.gameObject.layer;
        if (((int)targetMask & hitLayer) == hitLayer)
            raycast = true;
        return raycast;
    }
    /// <summary>
    /// Blends animator layer 1 on every client in a room, or locally offline. Weight 0 during
    /// rolls, grabs and death lets the base layer play alone.
    /// </summary>
    void SetLayersWeight(int weight)
    {
        if (PhotonNetwork.inRoom)
            photonView.RPC("_SetLayersWeight", PhotonTargets.All, weight);
        else
            _SetLayersWeight(weight);
    }
    [PunRPC]
    public void _SetLayersWeight(int weight)
    {
        if (PlayerStates == States.Dead)
        {
            anim.SetLayerWeight(1, 0);
            return;
        }
        // Stops a running blend so two coroutines never fight over the weight.
        StopAllCoroutines();
        StartCoroutine(layersWeight(weight));
    }
    private IEnumerator layersWeight(float _weight)
    {
        float weight = anim.GetLayerWeight(1);
        while (weight != _weight)
        {
            yield return new WaitForSeconds(0.02f);
            // Moves 10% of the remaining gap every 0.02 s. From 0 toward 1 the weight goes 0.1,
            // 0.19, 0.271 and so on.
            weight = Mathf.Lerp(weight, _weight, .1f);
            anim.SetLayerWeight(1, weight);
        }
    }
    /// <summary>
    /// Horizontal unit vector to the target, or zero without one. Rotation ignores zero vectors.
    /// </summary>
    Vector3 GetDirectionToTarget()
    {
        Vector3 directionToTarget = default(Vector3);
        if (targetNPS)
        {
            directionToTarget = targetNPS.transform.position - transform.position;
            directionToTarget = new Vector3(directionToTarget.x, 0, directionToTarget.z);
        }
        return directionToTarget.normalized;
    }
    /// <summary>
    /// Twin-stick variant. The left stick moves, and in Attack the right "Attack" stick sets
    /// facing. Its roll check uses only stamina and skips the cooldown and layer blend.
    /// </summary>
    void MoveWithJoystickAttack(float x, float z)
    {
        // By default, the character moves when attacking and when there is no action. (LeftStick)
        if (PlayerStates == States.Defolt || PlayerStates == States.Attack)
        {
            moveDirection = new Vector3(x, 0, z);
            AnimSetFloat("Direction", moveDirection.magnitude);
            moveDirection = pivotCam.TransformDirection(moveDirection);
           
            // Not move if script PlayerMove start in NPC or other game object.
            if (onMovingTarget)
            {
                return;
            }
            if (PlayerStates == States.Attack)
            {
                Vector3 localDirection = transform.InverseTransformDirection(moveDirection);
                AnimSetFloat("_x", localDirection.x);
                AnimSetFloat("_y", localDirection.z);
            }
            else
            {
                AnimSetFloat("_x", 0);
                AnimSetFloat("_y", moveDirection.magnitude);
            }

            moveDirection *= speed; // speed from characteristic.
            Vector3 dirGravit = moveDirection - Vector3.up; // Add Gravity.

            ControllerMove(dirGravit);
        }
        // Rotation by default, when movement and free times (player states - default -). Target - joystick of movement.
        if (PlayerStates == States.Defolt)
        {
            Rotation(moveDirection, 3f);
            if (controlRolling && statusRolling - _rollingOffset > 0)
            {
                lastMove = moveDirection;
                statusRolling -= _rollingOffset;
                PlayerStates = States.Rolling;
                AnimSetBool("Roll", true);
            }
        }
        // Rotation when attacking. Target - joystick of attack.
        if (PlayerStates == States.Attack)
        {
            directionWeapon = JoystickManager.GetAxis("Attack");
            if (directionWeapon != Vector2.zero)
            {
                Vector3 temp = new Vector3(directionWeapon.x, 0, directionWeapon.y);
                Vector3 aimDirection = pivotCam.transform.TransformDirection(temp.normalized);
                Rotation(aimDirection, 3f);
            }
        }
    }
    /// <summary>
    /// Set player speed.
    /// </summary>
    public void SetSpeed()
    {
        // Only Rolling uses the roll speed. Every other state, including hooking and
        // walk-to-target, uses the move speed.
        switch (PlayerStates)
        {
            case States.Rolling:
                speed = _speedRolling;
                break;
            default:
                speed = _speedMove;
                break;
        }
    }
    /// <summary>
    /// Player rotation.
    /// </summary>
    public void Rotation(Vector3 vector, float factor = 3f)
    {
        // A zero vector has no look rotation, so the current facing is kept.
        if (vector == Vector3.zero)
            return;
        Quaternion quat = Quaternion.LookRotation(vector);
        // With speedRot 2 and factor 3 the rate is 6 per second. At a 0.02 s step that covers 12%
        // of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, quat, Time.deltaTime * speedRot * factor);
    }

    /// <summary>
    /// Keeps the list free of duplicates so a single RemoveObjects call clears an object.
    /// </summary>
    public void AddObjects(GameObject obj)
    {
        if (!nearObjects.Contains(obj))
        {
            nearObjects.Add(obj);
        }
    }
    public void RemoveObjects(GameObject obj)
    {
        if (nearObjects.Contains(obj))
        {
            nearObjects.Remove(obj);
        }
    }
    public void GradItem()
    {
        AnimSetTrigget("Grab");
    }
    public void StopGrab()
    {
        SetLayersWeight(1);
    }
    public void StopRolling()
    {
        AnimSetBool("Roll", false);
        PlayerStates = States.Defolt;

        lastMove = Vector3.zero;
        SetLayersWeight(1);
        timeLastRolling = Time.time + .5f;
    }
    /// <summary>
    /// Only ranged weapons reload. Any other weapon type, or no weapon, does nothing.
    /// </summary>
    public void Reload()
    {
        if (weapon.weaponObj == null)
            return;
        if ((weapon.weaponObj as RangedWeapons) == null)
            return;
        (weapon.weaponObj as RangedWeapons).Reload();
    }

    /// <summary>
    /// Only the owner applies damage. Copies get health from the network stream instead.
    /// </summary>
    public void DamageMessage(float damage, IDamage killer, bool boom = false)
    {
        if (typeNetwork == 1)
        {
            return;
        }

        if (unbreakable)
            return;

        if (PlayerStates == States.Dead)
        {
            return;
        }

        // Rolling makes the player immune. Otherwise armor reduces the hit before it is taken from
        // the shared health.
        if (PlayerStates != States.Rolling)
        {
            damage = GetArmorDamage(damage);
            Core.hud.DamagePlayer(damage);
            Core.pis.health -= damage;
            health = Core.pis.health;
            if (Core.pis.health <= 0)
            {
                Dead();
            }
        }
        // Being hit cancels a timed interaction without running its callback.
        if (PlayerStates == States.Using)
        {
            StopUsing(false);
        }
    }
    /// <summary>
    /// Kills and score are credited only on the owning client.
    /// </summary>
    public void Killed(int score)
    {
        if (typeNetwork == 1)
        {
            return;
        }
        Core.pis.countKills++;
        Core.pis.PlusScore(score);
    }
    /// <summary>
    /// Unlike DamageMessage, this takes health directly with no armor, roll check or HUD hit, and
    /// leaves the synced health property unchanged.
    /// </summary>
    public void MinusHealth(float damage)
    {
        if (PlayerStates == States.Dead)
        {
            return;
        }
        Core.pis.health -= damage;
        if (Core.pis.health <= 0)
        {
            Dead();
        }
    }
    public void ChangeWeapon(FastItem item)
    {
        if (PhotonNetwork.inRoom)
        {
            // Buffered so players who join later also see the current weapon. The owner applies it
            // locally because the RPC goes only to others.
            byte[] buffer = Core.ToByteArray(item);
            photonView.RPC("_ChangeWeapon", PhotonTargets.OthersBuffered, buffer);
        }
        weapon.setChoose(item);
    }
    [PunRPC]
    public void _ChangeWeapon(byte[] bytes)
    {
        FastItem item = Core.FromByteArray<FastItem>(bytes);
        weapon.setChoose(item);
    }
    public void ChangeClothes(int id, FastItem item)
    {
        byte[] bytes = Core.ToByteArray(item);
        if (PhotonNetwork.inRoom)
        {
            // AllBuffered includes this client and replays for late joiners, so the offline branch
            // is the only direct call.
            photonView.RPC("_ChangeClothes", PhotonTargets.AllBuffered, id, bytes);
        }
        else
        {
            _ChangeClothes(id, bytes);
        }
    }
    [PunRPC]
    public void _ChangeClothes(int id, byte[] bytes)
    {
        FastItem item = Core.FromByteArray<FastItem>(bytes);
        // An empty item hides that slot. For the owner, emptying slot 0 also restores default
        // carry weight.
        if (item.Equals(FastItem.none))
        {
            if (clothes[id] != null)
                clothes[id].SetActive(false);
            if (id == 0 && typeNetwork == 0)
                Core.pis.inventory.maxWeigth = Core.pis.inventory._defoltWeight;
            return;
        }
        // The previous piece in this slot is hidden before the new object from clothesAll is
        // shown.
        if (clothes[id] != null && clothes[id].activeSelf)
            clothes[id].SetActive(false);
        clothes[id] = clothesAll[item.GetItem().indexClothes];
        clothes[id].SetActive(true);
        // Slot 0 sets carry capacity from the item's maxWeight, passed through the weight ability.
        if (id == 0 && typeNetwork == 0)
            Core.pis.inventory.maxWeigth = Core.pis.weightUpAbility.GetValue(item.GetItem().maxWeight);
    }

    /// <summary>
    /// Each equipped piece from index 2 up removes its armor value as a percentage of the damage
    /// left. With 100 damage and armor 20 then 10, this gives 80 and then 72.
    /// </summary>
    float GetArmorDamage(float _damage)
    {
        float returnDamage = _damage;
        FastItem[] equipment = Core.pis.inventory.equipment;
        for (int i = 2; i < equipment.Length; i++)
        {
            FastItem temp = equipment[i];
            if (temp.Equals(FastItem.none))
                continue;

            float damageOffset = (returnDamage / 100) * temp.GetItem().getArmor();
            returnDamage = returnDamage - damageOffset;

            // Wear grows with the damage absorbed times the item's strength factor, scaled by the
            // armor-break ability. At zero or below, the piece is announced, unequipped and
            // removed from the inventory.
            temp.status -= Core.pis.armorBrokerUpAbility.GetValue((damageOffset) * temp.GetItem().strengthFactor);
            if (temp.status <= 0)
            {
                ItemObject item = temp.GetItem();
                if (GameUI.messageBox != null)
                    GameUI.messageBox.Show(item.Name + " " + LocalizationManager.Localize("Hud.Break"), item.sprite);
                Core.pis.inventory.DeleteEquipment(temp);
                Core.pis.inventory.DeleteItem(temp);
            }
        }
        return returnDamage;
    }
    /// <summary>
    /// Always adds one unit per second downward so the body stays pressed to the ground.
    /// </summary>
    public void ControllerMove(Vector3 direction)
    {
        controller.velocity = direction - Vector3.up;
    }
    #region setValues
    public void SetCameraInventory(bool value)
    {
        cameraInv.gameObject.SetActive(value);
    }
    public void StartHook(Transform hook, float speedHooking)
    {
        hookTarget = hook;
        this.speedHooking = speedHooking;
        PlayerStates = States.Hooking;
    }
    public void StopHooking()
    {
        PlayerStates = States.Defolt;
        hookTarget = null;
    }
    #region ANIMATION
    public void AnimSetFloat(string key, float value)
    {
        // Unchanged values are skipped, so setting the same parameter every frame does not flood
        // the room with RPCs.
        if (anim.GetFloat(key) == value)
            return;
        // Copies apply changes only locally. The owner's RPCs already reach every client.
        if (typeNetwork == 1)
        {
            _AnimSetFloat(key, value);
            return;
        }
        if (PhotonNetwork.inRoom)
            photonView.RPC("_AnimSetFloat", PhotonTargets.All, key, value);
        else
            _AnimSetFloat(key, value);
    }
    [PunRPC]
    public void _AnimSetFloat(string key, float value)
    {
        anim.SetFloat(key, value);
    }
    public void AnimSetBool(string key, bool value)
    {
        if (anim.GetBool(key) == value)
            return;
        if (typeNetwork == 1)
        {
            _AnimSetBool(key, value);
            return;
        }
        if (PhotonNetwork.inRoom)
            photonView.RPC("_AnimSetBool", PhotonTargets.All, key, value);
        else
            _AnimSetBool(key, value);
    }
    [PunRPC]
    public void _AnimSetBool(string key, bool value)
    {
        anim.SetBool(key, value);
    }
    /// <summary>
    /// Triggers have no value to compare, so every call is sent.
    /// </summary>
    public void AnimSetTrigget(string key)
    {
        if (typeNetwork == 1)
        {
            _AnimSetTrigget(key);
            return;
        }
        if (PhotonNetwork.inRoom)
            photonView.RPC("_AnimSetTrigget", PhotonTargets.All, key);
        else
            _AnimSetTrigget(key);
    }
    [PunRPC]
    public void _AnimSetTrigget(string key)
    {
        anim.SetTrigger(key);
    }
    public void AnimSetInt(string key, int value)
    {
        if (anim.GetInteger(key) == value)
            return;
        if (typeNetwork == 1)
        {
            _AnimSetInt(key, value);
            return;
        }
        if (PhotonNetwork.inRoom)
            photonView.RPC("_AnimSetInt", PhotonTargets.All, key, value);
        else
            _AnimSetInt(key, value);
    }
    [PunRPC]
    public void _AnimSetInt(string key, int value)
    {
        anim.SetInteger(key, value);
    }
    #endregion
    #endregion


    #region Unity_Network
    /// <summary>
    /// Write and read order must match exactly: position, rotation, velocity, angular velocity,
    /// health and max health. Received health also updates the floating bar.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (PhotonNetwork.connected)
        {
            if (stream.isWriting)
            {
                stream.SendNext(controller.position);
                stream.SendNext(controller.rotation);
                stream.SendNext(controller.velocity);
                stream.SendNext(controller.angularVelocity);
                stream.SendNext(health);
                stream.SendNext(maxHealth);

            }
            else
            {
                correctPlayerPos = (Vector3)stream.ReceiveNext();
                correctPlayerRot = (Quaternion)stream.ReceiveNext();
                coorectVelocity = (Vector3)stream.ReceiveNext();
                coorectAngularVelocity = (Vector3)stream.ReceiveNext();
                health = (float)stream.ReceiveNext();
                maxHealth = (float)stream.ReceiveNext();
                if (hpBar != null)
                    hpBar.SetHealth(health);
            }
        }
    }
    #endregion
    /// <summary>
    /// Removes the floating health bar this object added to the shared HUD list.
    /// </summary>
    public void OnDestroy()
    {
        if (hpBar != null)
            Core.hud.otherHealthBar.RemoveBar(hpBar);
    }

    /// <summary>
    /// Plays a footstep only while the move stick is off centre.
    /// </summary>
    public void Step()
    {
        var moveAxis = JoystickManager.GetAxis("Move");
        if (moveAxis.x == 0 && moveAxis.y == 0)
            return;
        Core.sound.SetOneShotPlay(source, step);
    }
}
