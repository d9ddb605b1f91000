/*
 * Runs one networked enemy under Photon, with two roles. The instance that owns the simulation
 * (offline, or the master client) has typeNetwork 0: it searches for a player, turns toward it,
 * calls Think each frame and handles death. Every other client has typeNetwork 1: its NavMeshAgent
 * is disabled and it eases toward the position and rotation received in OnPhotonSerializeView.
 * Animator changes go through the AnimSet* wrappers, which broadcast by RPC when the owner is in a
 * room. A dead enemy becomes a lootable body, and enabling it again either destroys it or replaces
 * it with a loot bag.
 */
using UnityEngine;

public class Enemy : Photon.MonoBehaviour, IHealth, IDamage
{

    /// <summary>
    /// Current hit points. Init sets them to maxHealth, and on non-owning clients every stream
    /// update overwrites them.
    /// </summary>
    [HideInInspector]
    private float _health;
    [SerializeField]
    private float _maxHealth = 100;

    [SerializeField]
    private bool _individualHP = false;

    /// <summary>
    /// Outline colour used while the local player is aiming at this enemy; colorOutline replaces it
    /// once the enemy is dead.
    /// </summary>
    private Color aimColor;
    private Color colorOutline;

	
    /// <summary>
    /// 0 means this instance runs the AI and 1 means it only mirrors network state; InitNetwork
    /// re-checks it every frame.
    /// </summary>
    public int typeNetwork;
	[HideInInspector]
	public UnityEngine.AI.NavMeshAgent agent;

	[HideInInspector]
	public ProceduralRoom curentRoom;
    [HideInInspector]
    protected HealthBar hpBar;
    [HideInInspector]
    public ObjectInventory inventory;
    [HideInInspector]
    public RagdollHelper ragdoll;
    /// <summary>
    /// The player transform being chased; Update clears it when that Player's health drops to zero
    /// or below.
    /// </summary>
    public Transform target;
	
    public float radiusFindTarget = 10;
    public float radiusExitTarget = 15;
	/// <summary>
	/// Overwritten in Init with maxHealth / 5 before any player-count scaling, so 100 max health
	/// gives 20. The killer receives it on a kill.
	/// </summary>
	private int score = 200;

    public Collider colliderBlockPlayer;
    public bool die;
    [HideInInspector]
    public Animator anim;
    public int _typeAttack;

    /// <summary>
    /// Subclasses can set this false so that Update stops turning the enemy toward its target.
    /// </summary>
    protected bool LookAtTarget = true;

    /// <summary>
    /// Groups the weapon objects with their IEnemyWeapon components and the distance band in which
    /// an attack is allowed.
    /// </summary>
    [System.Serializable][SerializeField]
    public class AttackSetting
    {
        public GameObject[] weaponsGO;
        public IEnemyWeapon[] weapons;

        public Count distanceAttack;
        public bool dropWeapon = false;

        /// <summary>
        /// weaponsGO must be assigned before InitWeapon runs, because InitWeapon sizes its array
        /// from it.
        /// </summary>
        public AttackSetting(Enemy enemy, GameObject[] weaponsGO, Count distanceAttack)
        {
            this.weaponsGO = weaponsGO;
            InitWeapon(enemy);
            this.distanceAttack = distanceAttack;
        }

        /// <summary>
        /// Rebuilt from weaponsGO on every call (Init calls it once). An object without an
        /// IEnemyWeapon component leaves a null entry, and calling StartWeapon on it throws.
        /// </summary>
        public void InitWeapon(Enemy enemy)
        {
            weapons = new  IEnemyWeapon[weaponsGO.Length];
            for (int i = 0; i < weaponsGO.Length; i++)
            {
                weapons[i] = weaponsGO[i].GetComponent< IEnemyWeapon>();
                weapons[i].StartWeapon(enemy);
            }
        }

        public void StartAnimationAttack()
        {
            if (weapons == null)
                return;
            foreach (IEnemyWeapon weapon in weapons)
            {
                weapon.StartAnimationAttack();
            }
        }

        /// <summary>
        /// Unlike the other loops here, this one skips null entries.
        /// </summary>
        public void EndAnimationAttack()
        {
            if (weapons == null)
                return;
            foreach (IEnemyWeapon weapon in weapons)
            {
                if(weapon != null)
                    weapon.EndAnimationAttack();
            }
        }

        public void StartAnimation()
        {
            if (weapons == null)
                return;
            foreach (IEnemyWeapon weapon in weapons)
            {
                weapon.StartAnimation();
            }
        }

        public void Shoot()
        {
            if (weapons == null)
                return;
            foreach (IEnemyWeapon weapon in weapons)
            {
                weapon.Shoot();
            }
        }

        /// <summary>
        /// Both ends are inclusive: with min 1 and max 3, a distance of 3 passes and 3.1 fails.
        /// </summary>
        public bool MayAttack(float magn)
        {
            return magn >= distanceAttack.min && magn <= distanceAttack.max;
        }

        public void SetActive(bool value)
        {
            if (weapons == null)
                return;
            foreach (GameObject weapon in weaponsGO)
            {
                weapon.SetActive(value);
            }
        }
        /// <summary>
        /// Reads only the EnemyRangeWeapon on the first weapon object, and reports false until
        /// InitWeapon has run.
        /// </summary>
        public bool onAttacked
        {
            get
            {
                return weapons != null ? weaponsGO[0].GetComponent<EnemyRangeWeapon>().onAttacked : false;
            }
        }

        /// <summary>
        /// Does nothing unless dropWeapon is set. Only the offline game or the master client spawns
        /// drops, so each weapon appears once across the network.
        /// </summary>
        public void DropWeapon()
        {
            if (!dropWeapon)
                return;
            if (!PhotonNetwork.offlineMode && !PhotonNetwork.isMasterClient)
            {
                return;
            }
            foreach (GameObject weapon in weaponsGO)
            {
                IEnemyWeapon enemyWeapon = weapon.GetComponent<IEnemyWeapon>();
                // Weapons with id -1 are neither hidden nor dropped.
                if(enemyWeapon.idWeapon == -1){
					continue;
				}
                Core.inventory.GetPrefab(enemyWeapon.idWeapon);

                weapon.SetActive(false);

				FastItem wItem	= Core.inventory.GetFastItem(enemyWeapon.idWeapon);

                // Random.Range(5, 15) on ints returns 5 to 14, so with statusCount.max 200 the
                // dropped item gets a status between 10 and 28.
                wItem.status = (int)(wItem.GetItem().statusCount.max / 100f * Random.Range(5, 15));
				InventoryScript.Instantiate(wItem, weapon.transform.position, weapon.transform.rotation);

            }
        }
    }

    /// <summary>
    /// Distance band, particle, sound and damage range for a particle attack; damage defaults to
    /// 5..10.
    /// </summary>
    [System.Serializable][SerializeField]
    public class ParticleSettingAttack
    {
        public Count distanceAttack;
        public GameObject particle;
        public AudioMix audio;
        public Count damage	= new Count(5, 10);

        public ParticleSettingAttack()
        {
            
        }

        public void AudioPlay()
        {
            Core.sound.PlayOneShot(audio);
        }
        public bool MayAttack(float magn)
        {
            return magn >= distanceAttack.min && magn <= distanceAttack.max;
        }
    }

    /// <summary>
    /// Init, OnEnable and both attack-animation forwards below rely on this setting.
    /// </summary>
    public AttackSetting	defoltWeapon;
    public float	speedMove = 1;
    public float	speedRot = 2;
    public Transform rayPoint;
    [System.NonSerialized]
    public float	lastUpdateTime;

    /// <summary>
    /// Only SphereForward uses this mask.
    /// </summary>
    public LayerMask	layerMask;

	public AudioMix	death;
	public AudioMix	hurt;

    public float health
    {
        get
        {
            return _health;
        }
        set
        {
            _health = value;
        }
    }
    public float maxHealth
    {
        get
        {
            return _maxHealth;
        }
        set
        {
            _maxHealth = value;
        }
    }
    public bool individualHP
    { 
        get
        { 
            return _individualHP;
        }
        set
        {
            _individualHP = value;
        }
    }

    [HideInInspector]
    public Transform _transform
    {
        get
        {
            return transform;
        }
    }


    /// <summary>
    /// Unity calls OnEnable before Start, so Init usually runs first from OnEnable; the init flag
    /// stops the second call.
    /// </summary>
    public virtual void Start ()
    {
        Init();
    }
    private bool init;
    /// <summary>
    /// Caches components. NavMeshAgent, Animator and ObjectInventory must be present, while
    /// RagdollHelper is optional because Dead checks it for null.
    /// </summary>
    public void Init()
    {
        if (init)
            return;
        init = true;
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        anim = GetComponent<Animator>();
        ragdoll = GetComponent<RagdollHelper>();
        anim.SetFloat("SpeedMove", speedMove);
        inventory = GetComponent<ObjectInventory>();
		inventory.visible	= false;
		inventory.use		= true;
		defoltWeapon.InitWeapon(this);
		score		= (int)(maxHealth / 5);
		// Scales health by the room's player count: 100 with three players becomes 300. score was
		// taken beforehand and stays 20, and the init guard stops the scaling from repeating.
		maxHealth	= maxHealth * ((!PhotonNetwork.offlineMode && PhotonNetwork.room != null)? PhotonNetwork.room.PlayerCount : 1);
        health		= maxHealth;
        agent.speed = speedMove;

        // Snaps the agent onto the current transform so that navigation starts from where the
        // enemy actually stands.
        agent.Warp(transform.position);

        aimColor = Core.gameManager.red;
        colorOutline = Core.gameManager.blue;

		// Only the owner picks a random facing. Other clients disable the agent because their
		// position comes from the network.
		if(PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient){
			typeNetwork = 0;
			transform.Rotate(Vector3.up, Random.Range(0, 360));
        }
        else
        {
			typeNetwork = 1;
			agent.enabled = false;
		}
	}

	/// <summary>
	/// Called every frame so that roles follow master-client changes: a client that becomes master
	/// switches to 0 and re-enables its agent.
	/// </summary>
	public void InitNetwork(){
        if (PhotonNetwork.offlineMode)
			return;
		if(PhotonNetwork.isMasterClient && typeNetwork == 1)
        {
			typeNetwork = 0;
			agent.enabled = true;
        }
        if (!PhotonNetwork.isMasterClient && typeNetwork == 0)
        {
			typeNetwork = 1;
			agent.enabled = false;
		}
    }
   
    /// <summary>
    /// Called every frame, so the bar is created once Core.hud exists; it is never created for a
    /// dead enemy.
    /// </summary>
    public void InitHpBar()
    {
        if (Core.hud == null)
            return;
        if (hpBar == null && !die)
        {
            hpBar = Core.hud.otherHealthBar.AddBar(inventory.nameShow, this, agent.height, Core.hud.red);
        }
    }

    public void ShowBar()
    {
        Core.hud.otherHealthBar.ShowBar(hpBar);
    }
	
	public void Update ()
	{
        InitNetwork();

        InitHpBar();

        // The outline is enabled only while the player's targetNPS is this enemy.
        if(Core.player != null && GetComponent<Outline>() != null)
        {
            GetComponent<Outline>().enabled = Core.player.targetNPS == transform;
            if (GetComponent<Outline>().enabled)
                GetComponent<Outline>().OutlineColor = aimColor;
        }

		if (typeNetwork == 0){

			// Assumes the target carries a Player component.
			if(target != null && target.GetComponent<Player>().health <= 0){
				target	= null;
			}
			// With no target, the agent is stopped and the walk animation is cleared before a new
			// search.
			if(target == null)
            {
				FolowingTarget(false);
                AnimSetBool("Walk", false);
				FindTarget(radiusFindTarget);
			}
			// In a room, the owner keeps searching even with a target, so it can switch to a
			// nearer living player.
			if(target != null && PhotonNetwork.inRoom){
				FindTarget(radiusFindTarget);
			}
			// Catches health that reached zero without going through DamageMessage, which already
			// calls Dead.
			if(health <= 0 && !die){
				Dead();
			}
			if(!die && target != null){
				if (LookAtTarget)
					Rotation(target.position - transform.position, speedRot);
				Think();
			}
		}
		if (typeNetwork == 1)
		{
            Vector3 correctPlayerPos;
            //Лерпаем кривизну установленую в Ondeserrableble
            if ((correctPos - transform.position).magnitude > PhotonNetwork.sendRateOnSerialize * speedMove)
            {
                correctPlayerPos = correctPos;
            }
            else
                correctPlayerPos = Vector3.Lerp(transform.position, correctPos, UnityEngine.Time.deltaTime * PhotonNetwork.sendRateOnSerialize);

            transform.position	= correctPlayerPos; //Перменная инициализируется в OnPhotonSerialize
			transform.rotation	= Quaternion.Slerp(transform.rotation, correctRot, UnityEngine.Time.deltaTime * PhotonNetwork.sendRateOnSerialize);
        }
    }
    /// <summary>
    /// Per-frame hook for subclasses, run only by the owner while alive and holding a target.
    /// </summary>
    public virtual void Think()
    {

    }
	/// <summary>
	/// Setting die early makes later DamageMessage and _dead calls return. Layer 2 is Unity's
	/// built-in Ignore Raycast layer, and the target player gets the body in nearObjects so it can
	/// be looted.
	/// </summary>
	public virtual void Dead()
	{
        Core.sound.PlayOneShot(death);
        die = true;
        Core.hud.otherHealthBar.RemoveBar(hpBar);
        if (agent.enabled)
        {
			agent.isStopped	= true;
			agent.enabled	= false;
		}
        AnimSetBool("Walk", false);
        AnimSetInt("Attack_type", 0);
        if (anim.layerCount > 1)
        {
            anim.SetLayerWeight(1, 0);
        }
        gameObject.layer	= 2;
		inventory.visible	= true;
		inventory.use		= false;
        if (curentRoom)
        {
			curentRoom.enemyOnRoom.Remove(transform);
        }
        tag = "Case";
        if(Core.player != null && Core.player.targetNPS == transform)
            Core.player.targetNPS = null;
		if(target != null){
			Player player = target.GetComponent<Player>();
			if(player)
				player.nearObjects.Add(gameObject);
		}
		EndAnimationAttack();
		if(GetComponent<Outline>() != null)
			GetComponent<Outline>().OutlineColor = colorOutline;
        if (ragdoll != null)
        {
            ragdoll.SetActive(true);
        }
        else
        {
            AnimSetTrigget("Dead");
        }

        if (colliderBlockPlayer != null)
        {
			colliderBlockPlayer.enabled = false;
		}
        // Only an online master tells the other clients to die; _dead ignores enemies that are
        // already dead.
        if (PhotonNetwork.isMasterClient && !PhotonNetwork.offlineMode)
        {
            photonView.RPC("_dead", PhotonTargets.Others);
        }
    }
    /// <summary>
    /// Damage is truncated before it is subtracted, so 7.9 removes 7. A non-owner applies it
    /// locally and also forwards it to the master, where the stream later replaces the local
    /// health. The owner shows the hit on every client and, with no target, starts searching for
    /// one.
    /// </summary>
    public void DamageMessage(float damage, IDamage killer, bool boom = false) 
	{
	    if(die)
	    	return;
        if (curentRoom != null && !curentRoom.isOpened)
            return;
        Core.sound.PlayOneShot(hurt);
        health -= (int)damage;
	    if(health <= 0 && !die){
	    	Dead();
			// The score is paid only on the instance whose DamageMessage call performed the kill,
			// and the master's forwarded call passes no killer.
			if(killer != null)
				killer.Killed(score);
	    }
        
        if(typeNetwork == 1)
        	photonView.RPC("_DamageMessage", PhotonTargets.MasterClient, damage);
        else
        {
            if(!PhotonNetwork.offlineMode)
                photonView.RPC("_showDamage", PhotonTargets.Others, (int)damage);

            if (hpBar != null)
                hpBar.ShowDamage((int)damage);
			if(target == null)
				FindTarget(radiusFindTarget);
		}
    }
    [PunRPC]
    public void _DamageMessage(float damage){
		DamageMessage(damage, null);
	}
	/// <summary>
	/// Implements IDamage for when this enemy kills a player; it only logs.
	/// </summary>
	public void Killed(int score){
		Debug.Log(name +" killed player");
	}
    [PunRPC]
    public void _showDamage(int damage)
    {
        if (hpBar != null)
            hpBar.ShowDamage(damage);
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
    [PunRPC]
    public void _dead()
    {
        if (!die)
            Dead();
    }

    /// <summary>
    /// True only if the first thing hit within dist is part of the target, so anything closer
    /// blocks the check.
    /// </summary>
    public bool RayForward(float dist)
    {
        if (rayPoint == null)
            rayPoint = transform;
        RaycastHit	hit;
        return Physics.Raycast(rayPoint.position, transform.forward, out hit, dist) && hit.transform.root == target;
    }

    /// <summary>
    /// The cast starts one unit above the enemy's origin, with the agent's radius and the
    /// layerMask. The fixed 30 is the maximum distance.
    /// </summary>
    public bool SphereForward(float dist)
    {
        if (rayPoint == null)
            rayPoint = transform;
        RaycastHit	hit;
        if(Physics.SphereCast(transform.position + Vector3.up, agent.radius, transform.forward * dist, out hit, 30, layerMask))
        {
            Debug.Log(hit.transform.root);
            return hit.transform.root == target;
        }
            
        return false;
    }
    /// <summary>
    /// The vector is not flattened, so a height difference tilts the enemy. With speed 2 at 60 fps,
    /// each frame turns about 0.033 of the remaining angle.
    /// </summary>
    public void Rotation(Vector3 vector, float speed = 2f)
    {
		Quaternion look = Quaternion.LookRotation(vector);
        transform.rotation = Quaternion.Slerp(transform.rotation, look, UnityEngine.Time.deltaTime * speed);
	}
	/// <summary>
	/// Online, minDist shrinks to each accepted distance, so the nearest living player in the same
	/// room wins: with radius 10 and players at 8 and 5, the one at 5 is chosen. If nothing
	/// qualifies, target is left unchanged.
	/// </summary>
	public void FindTarget(float minDist)
	{
        if (curentRoom != null && !curentRoom.isOpened)
            return;
        if (Core.onlineGame)
		{
			foreach (PlayerInfo p in Core.onlineGame.playersInfo)
			{
                if (p.player == null)
                    continue;
                float dist = (transform.position - p.player.transform.position).magnitude;
                if (minDist > dist && p.player.health > 0 && p.player.curentRoom == curentRoom)
				{
					target  = p.player.transform;
					minDist	= dist;
					FolowingTarget(true);
				}
			}
		}
		else
		if((Core.player != null))
		{
			// The offline check uses >= and the player's die flag rather than health.
			float dist = (transform.position - Core.player.transform.position).magnitude;
			if(minDist >= dist && !Core.player.die){
				target = Core.player.transform;
				FolowingTarget(true);
			}
		}
	}
    /// <summary>
    /// Only pauses or resumes the agent. When the agent is disabled, as on remote copies or dead
    /// enemies, it does nothing.
    /// </summary>
    public void FolowingTarget(bool value)
    {
        if (agent.enabled)
        {
            agent.isStopped = !value;
        }
    }

    /// <summary>
    /// Skips unchanged values. A mirroring copy applies the change only locally, while the owner in
    /// a room sends it by RPC to All, itself included.
    /// </summary>
    public void AnimSetFloat(string key, float value)
    {
        if (anim.GetFloat(key) == value)
            return;
        if (typeNetwork == 1)
        {
            _AnimSetFloat(key, value);
            return;
        }
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_AnimSetFloat", PhotonTargets.All, key, value);
        }
        else
        {
            _AnimSetFloat(key, value);
        }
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
        {
            photonView.RPC("_AnimSetBool", PhotonTargets.All, key, value);
        }
        else
        {
            _AnimSetBool(key, value);
        }
    }
    [PunRPC]
    public void _AnimSetBool(string key, bool value)
    {
        anim.SetBool(key, value);
    }

    /// <summary>
    /// Has no unchanged check, since a trigger fires rather than holding a value.
    /// </summary>
    public void AnimSetTrigget(string key)
    {
        if (typeNetwork == 1)
        {
            _AnimSetTrigget(key);
            return;
        }
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_AnimSetTrigget", PhotonTargets.All, key);
        }
        else
        {
            _AnimSetTrigget(key);
        }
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
        {
            photonView.RPC("_AnimSetInt", PhotonTargets.All, key, value);
        }
        else
        {
            _AnimSetInt(key, value);
        }
    }
    [PunRPC]
    public void _AnimSetInt(string key, int value)
    {
        anim.SetInteger(key, value);
    }

    /// <summary>
    /// Drives the "Speed" parameter, which is separate from "SpeedMove" set in Init and OnEnable.
    /// </summary>
    public void AnimSetSpeed(float speed)
    {
        if (anim.GetFloat("Speed") == speed)
            return;
        if (typeNetwork == 1)
        {
            _AnimSetSpeed(speed);
            return;
        }
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_AnimSetSpeed", PhotonTargets.All, speed);
        }
        else
        {
            _AnimSetSpeed(speed);
        }
    }
    [PunRPC]
    public void _AnimSetSpeed(float speed)
    {
        anim.SetFloat("Speed", speed);
    }

    /// <summary>
    /// Latest position and rotation from the owner. Update on mirroring copies moves toward them.
    /// </summary>
    Vector3 correctPos = new Vector3(-10000, -10000, 0);
	Quaternion correctRot = Quaternion.identity;

	/// <summary>
	/// Reads must follow the same order as the writes: position, rotation, health, then maxHealth.
	/// </summary>
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
		if (PhotonNetwork.connected)
        {
			if (stream.isWriting)
			{
				stream.SendNext(transform.position);
				stream.SendNext(transform.rotation);
			    stream.SendNext(health);
				stream.SendNext(maxHealth);
			}
			else
            {
				correctPos	= (Vector3)stream.ReceiveNext();
				correctRot	= (Quaternion)stream.ReceiveNext();
				health		= (float)stream.ReceiveNext();
			    maxHealth	= (float)stream.ReceiveNext();
            }
		}
    }

    /// <summary>
    /// True while the given distance is still beyond the agent's stopping distance: with 2 and 3,
    /// it returns true.
    /// </summary>
    public bool isStoppingAgent(float magnitude)
    {
        return agent.stoppingDistance < magnitude;
    }

    /// <summary>
    /// When a dead enemy is enabled again, the owner removes it. An inventory already generated and
    /// empty just destroys the body; otherwise a loot bag is spawned on every client first. A
    /// living enemy is initialised and its attack animation and move speed are reset.
    /// </summary>
    public virtual void OnEnable()
    {
        if (die)
        {
            if (typeNetwork == 0)
            {
                if (inventory.initGenerate && inventory.items.Count == 0)
                {
                    if (PhotonNetwork.inRoom)
                        PhotonNetwork.Destroy(photonView);
                    else
                        Destroy(gameObject);
                }
                else
				{
					if(PhotonNetwork.inRoom)
					{
						photonView.RPC("_switchOnLoot", PhotonTargets.All);
						PhotonNetwork.Destroy(photonView);
					}
					else
					{
						_switchOnLoot();
						Destroy(gameObject);
					}
                }
            }
		}
		else{
			Init();
			defoltWeapon.EndAnimationAttack();
			anim.SetFloat("SpeedMove", speedMove);
		}
	}

	[PunRPC]
	public void _switchOnLoot()
	{
		// Random.Range(0, 2) on ints picks index 0 or 1, so one of the two bag prefabs is used.
		GameObject	bag = Instantiate((new GameObject[]{
			Resources.Load<GameObject>("Loot/Loot_Bag_1"),
			Resources.Load<GameObject>("Loot/Loot_Bag_2")
			})[Random.Range(0, 2)], transform.position, transform.rotation);
		ObjectInventory	inv = bag.GetComponent<ObjectInventory>();

		inv.initGenerate = inventory.initGenerate;
		// If the enemy's items were not generated yet, they are generated on the enemy's inventory
		// before the list is handed to the bag.
		if (!inv.initGenerate)
		{
			inventory.GenerateItems();
		}
		inv.items = inventory.items;
		inv.nameShow = inventory.nameShow;
		if (curentRoom)
			inv.transform.SetParent(curentRoom.transform);
	}

    public void Step()
    {
    }

    public virtual void ReloadGun()
    {
    }
    public virtual void Reload()
    {
    }
}
