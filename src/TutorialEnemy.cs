/*
 * Base behaviour for tutorial enemies. Each frame Update creates the health bar if needed,
 * highlights the enemy when the player aims at it, drops a dead or distant target, searches for
 * the local player, and, while alive, turns toward the target and calls Think, which subclasses
 * override to choose attacks. A TutorialRoom assigns room, and searching stays off until that room
 * is opened. Damage arrives through DamageMessage, and death turns the body into a lootable case,
 * removes it from its room so the room can unlock, and credits the killer.
 */
using UnityEngine;
using UnityEngine.AI;

public class TutorialEnemy : MonoBehaviour, IHealth, IDamage
{
    public float radiusFindTarget = 10;
    public float radiusExitTarget = 15;
    [SerializeField] private float _maxHealth = 100;
    [HideInInspector] private float _health;
    [SerializeField] private bool _individualHP;
    public float speedMove = 1;
    public float speedRot = 2f;
    public Transform target;
    /// <summary>
    /// Replaced in Start by maxHealth / 5, taken before the online health scaling.
    /// </summary>
    private int score = 200;
    [HideInInspector] public NavMeshAgent agent;
    protected bool LookAtTarget = true;
    [HideInInspector] public TutorialRoom room;
    /// <summary>
    /// Attack state shared with the subclasses' typeAttack properties; 0 means idle.
    /// </summary>
    public int _typeAttack;
    Color aimColor;
    Color colorOutline;
    [HideInInspector] protected HealthBar hpBar;
    [HideInInspector] public ObjectInventory inventory;
    public bool die;
    [HideInInspector] public Animator anim;
    public Transform rayPoint;
    public TutorialWeapon defoltWeapon;
    public Count distation;

    public AudioMix death;
    public AudioMix hurt;
    [HideInInspector] public RagdollHelper ragdoll;

    public float health
    {
        get { return _health; }

        set { _health = value; }
    }

    public float maxHealth
    {
        get { return _maxHealth; }

        set { _maxHealth = value; }
    }

    public bool individualHP
    {
        get { return _individualHP; }

        set { _individualHP = value; }
    }

    [HideInInspector] public Transform _transform
    {
        get { return transform; }
    }

    public virtual void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        anim.SetFloat("SpeedMove", speedMove);
        ragdoll = GetComponent<RagdollHelper>();
        inventory = GetComponent<ObjectInventory>();
        inventory.visible = false;
        inventory.use = true;

        defoltWeapon.StartWeapon(this);
        // Example: maxHealth 100 gives a score of 20; in an online room with 3 players health
        // becomes 300 but the score stays 20.
        score = (int)(maxHealth / 5);
        maxHealth = maxHealth * (PhotonNetwork.offlineMode ? 1 : PhotonNetwork.room.PlayerCount);
        health = maxHealth;
        agent.speed = speedMove;
        agent.Warp(transform.position);
        aimColor = Core.gameManager.red;
        colorOutline = Core.gameManager.blue;

        // Random starting yaw.
        transform.Rotate(Vector3.up, Random.Range(0, 360));
    }

    /// <summary>
    /// Runs every frame from Update, so the bar is created once, as soon as the HUD exists; a dead
    /// enemy never gets one.
    /// </summary>
    public void InitHpBar()
    {
        if (Core.hud == null) return;
        if (hpBar == null && !die)
            hpBar = Core.hud.otherHealthBar.AddBar(inventory.nameShow, this, agent.height, Core.hud.red);
    }

    public void Update()
    {
        InitHpBar();
        if (Core.player != null)
        {
            GetComponent<Outline>().enabled = Core.player.targetNPS == transform;
            if (GetComponent<Outline>().enabled)
                GetComponent<Outline>().OutlineColor = aimColor;
        }

        // Assumes the target carries a Player component.
        if (target != null && target.GetComponent<Player>().health <= 0) target = null;

        // Если цели нет - ищем.
        if (target == null)
        {
            FolowingTarget(false);
            anim.SetBool("Walk", false);
            FindTarget(radiusFindTarget);
        }

        // In an online room the search keeps running even with a target, reassigning it to the
        // local player whenever they are within range.
        if (target != null) if (PhotonNetwork.inRoom) FindTarget(radiusFindTarget);

        // Если умер - остановится.
        if (health <= 0 && die == false)
            Dead();

        if (!die)
            if (target != null)
            {
                if (LookAtTarget) this.Rotation(target.position - transform.position, speedRot);
                Think();
            }
    }

    /// <summary>
    /// After Dead disables the agent this does nothing.
    /// </summary>
    public void FolowingTarget(bool value)
    {
        if (agent.enabled) agent.isStopped = !value;
    }

    public void FindTarget(float radius)
    {
        // Enemies belonging to a room stay passive until the player has entered it.
        if (room != null) if (room.isOpened == false) return;
        if (Core.player != null)
        {
            var dist = (transform.position - Core.player.transform.position).magnitude;
            if (radius >= dist && !Core.player.die)
                target = Core.player.transform;
        }
    }

    public void Rotation(Vector3 vector, float speed = 2f)
    {
        var rot = Quaternion.LookRotation(vector);
        // Eases a fraction of the remaining turn each frame: at speed 2 and 60 frames per second
        // about 3% of the angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * speed);
    }

    public virtual void Dead()
    {
        Core.sound.PlayOneShot(death);
        die = true;
        Core.hud.otherHealthBar.RemoveBar(hpBar);
        FolowingTarget(false);
        agent.enabled = false;
        anim.SetBool("Walk", false);
        anim.SetInteger("Attack_type", 0);
        anim.SetLayerWeight(1, 0);
        if (ragdoll != null) ragdoll.SetActive(true);
        else anim.SetTrigger("Dead");
        // Moves the body to Unity's built-in Ignore Raycast layer, so the RayForward and
        // SphereForward casts of other enemies pass through it.
        gameObject.layer = 2;
        inventory.visible = true;
        inventory.use = false;
        // Removing itself from the room's list is what lets TutorialRoom.Update see zero enemies
        // and reopen the doors.
        if (room != null) room.tutorialEnemies.Remove(this);
        gameObject.tag = "Case";
        if (Core.player != null)
            if (Core.player.targetNPS == transform)
                Core.player.targetNPS = null;

        if (target != null)
        {
            var player = target.GetComponent<Player>();
            // Hands the body to the player's nearObjects so it can be looted.
            if (player) player.nearObjects.Add(gameObject);
        }

        // Closes any open attack window so the weapon collider stops dealing damage.
        EndAnimationAttack();
        GetComponent<Outline>().OutlineColor = colorOutline;
    }

    public virtual void StartAnimationAttack()
    {
        if (defoltWeapon != null)
            defoltWeapon.StartAnimationAttack();
    }

    public virtual void EndAnimationAttack()
    {
        if (defoltWeapon != null)
            defoltWeapon.EndAnimationAttack();
    }

    public virtual void Think()
    {
    }

    public void DamageMessage(float damage, IDamage killer, bool boom = false)
    {
        Core.sound.PlayOneShot(hurt);
        if (hpBar != null) hpBar.ShowDamage((int)damage);
        if (target == null)
            FindTarget(radiusFindTarget);
        // The damage is truncated to an integer, so 2.7 removes 2.
        health -= (int)damage;
        // Если умер - остановится.
        if (health <= 0 && die == false)
        {
            // Only the hit that takes health to zero reaches Killed; later hits find die set and
            // skip this block.
            Dead();
            killer.Killed(score);
        }
    }

    public void Killed(int score)
    {
        Debug.Log(name + " killed player");
    }

    public bool RayForward(float dist)
    {
        // A missing rayPoint falls back to the enemy's own transform and stays set that way.
        if (rayPoint == null) rayPoint = transform;
        RaycastHit hit;
        if (Physics.Raycast(rayPoint.position, transform.forward, out hit, dist))
        {
            if (hit.transform.root == target) return true;
            else return false;
        }
        else return false;
    }

    public bool SphereForward(float dist)
    {
        if (rayPoint == null) rayPoint = transform;
        RaycastHit hit;
        // Uses a sphere twice the agent radius wide, up to dist, on every layer but Ignore Raycast (layer 2)
        // as Unity's default mask does, with the same root test as RayForward.
        if (Physics.SphereCast(rayPoint.position, agent.radius * 2, transform.forward, out hit, dist, ~(1 << 2)))
        {
            if (hit.transform.root == target) return true;
            else return false;
        }
        else return false;
    }

    public void ShowBar()
    {
        Core.hud.otherHealthBar.ShowBar(hpBar);
    }

    /// <summary>
    /// Both ends are inclusive: with min 1 and max 3, distances of exactly 1 and 3 both allow an
    /// attack.
    /// </summary>
    public bool MayAttack(float magn)
    {
        if (magn >= distation.min && magn <= distation.max)
        {
            return true;
        }
        return false;
    }
}
