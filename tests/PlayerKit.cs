/*
 * Builds test fixtures in code: a player wired the way its prefab holds it, extra HUD parts added
 * onto InventoryKit's HUD, and enemies of a given Enemy subtype with a weapon for each attack.
 * Scene chains them: it boots through InventoryKit, sets GameUI's static status and pause flags,
 * builds the player and the HUD, then advances the engine two steps. Objects with many components
 * are built inactive and switched on only once every field is assigned, so Unity's Awake and
 * OnEnable on the added components run after their references are filled. Run turns a span of
 * seconds into a count of fixed dt steps.
 */
using UnityEngine;
using UnityEngine.UI;

// The player as its prefab holds it, the HUD parts the play jobs use (on InventoryKit's HUD), enemies.
public static class PlayerKit
{
    /// <summary>
    /// Fixed step of 0.1 s shared by Scene and Run, so one second of play is 10 engine steps.
    /// </summary>
    public const float dt = 0.1f;

    /// <summary>
    /// The RectTransform lets the object sit in a UI hierarchy; passing active false creates hidden
    /// menus that the game shows later.
    /// </summary>
    public static GameObject Go(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the new component rather than its object, so callers reach the object through
    /// .gameObject or .transform.
    /// </summary>
    public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    public static Player NewPlayer(Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject("Player");
        // Kept inactive until the end so Player, WeaponManager, IKAIM and FindEnemy start only
        // after every reference below is set.
        go.SetActive(false);
        go.tag = "Player";
        go.transform.position = position;
        go.AddComponent<Animator>();
        // No collisions here: held on the floor as the ground would.
        go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
        go.AddComponent<CapsuleCollider>().height = 2;
        go.AddComponent<AudioSource>();
        go.AddComponent<PhotonView>();
        WeaponManager wm = go.AddComponent<WeaponManager>();
        Player p = go.AddComponent<Player>();
        wm.point = new GameObject("Point").transform;
        wm.point.SetParent(go.transform);
        wm.blood = new GameObject("Blood").AddComponent<ParticleSystem>();
        wm.blood.transform.SetParent(go.transform);
        wm.other = new GameObject("Other").AddComponent<ParticleSystem>();
        wm.other.transform.SetParent(go.transform);
        // Fills the two WeaponManager hand slots, each with a MeleeWeapon whose type is Count(1,
        // 1) and whose mask of -1 sets every layer bit.
        for (int i = 0; i < 2; i++)
        {
            // The hand carries a container item, an outline, physics and a collider, and sound
            // beside the melee weapon added next.
            GameObject hand = new GameObject("Hand" + i, typeof(ContainerItem), typeof(Outline), typeof(Rigidbody),
                typeof(BoxCollider), typeof(AudioSource));
            hand.transform.SetParent(go.transform);
            wm.hand[i] = hand.AddComponent<MeleeWeapon>();
            wm.hand[i].setting.type = new Count(1, 1);
            ((MeleeWeapon)wm.hand[i]).mask = -1;
        }
        // The MainCamera tag lets Camera.main find it; it sits 10 up and 6 behind the player,
        // pitched 55 degrees down toward it.
        p.mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
        p.mainCamera.tag = "MainCamera";
        p.mainCamera.transform.SetParent(go.transform);
        p.mainCamera.transform.localPosition = new Vector3(0, 10, -6);
        p.mainCamera.transform.localRotation = Quaternion.Euler(55, 0, 0);
        // SetParent keeps world rotation, so the pivot's world rotation is reset to identity
        // explicitly after parenting.
        p.pivotCam = new GameObject("PivotCam").transform;
        p.pivotCam.SetParent(p.mainCamera.transform);
        p.pivotCam.rotation = Quaternion.identity;
        p.cameraInv = new GameObject("CameraInventory").AddComponent<Camera>();
        p.cameraInv.transform.SetParent(go.transform);
        p.cameraInv.gameObject.AddComponent<CameraInventory>();
        // The inventory camera exists but stays off until something activates it.
        p.cameraInv.gameObject.SetActive(false);
        // Sixteen clothing slots, all hidden.
        p.clothesAll = new GameObject[16];
        for (int i = 0; i < 16; i++)
        {
            p.clothesAll[i] = new GameObject("Clothes" + i);
            p.clothesAll[i].transform.SetParent(go.transform);
            p.clothesAll[i].SetActive(false);
        }
        // The aim IK targets the player's own transform with a hand speed of 5.
        IKAIM ik = go.AddComponent<IKAIM>();
        ik.handSpeed = 5;
        ik.targetPos = go.transform;
        // A child sphere trigger area whose FindEnemy points back at this player.
        GameObject finder = new GameObject("FindEnemy", typeof(SphereCollider));
        finder.transform.SetParent(go.transform);
        finder.AddComponent<FindEnemy>().player = p;
        go.SetActive(true);
        return p;
    }

    // The HUD parts the play jobs use, added to InventoryKit's HUD.
    public static GameUI Hud()
    {
        // Starts from InventoryKit's HUD and hangs the play menus on it, most of them created
        // hidden.
        GameUI ui = InventoryKit.Hud();
        Transform t = ui.transform;
        ui.Revival = Add<DefibrillatorMenu>("Revival", t, false);
        ui.Revival.use = Add<Text>("Use", ui.Revival.transform);
        ui.Revival.BtnADS = Go("ADS", ui.Revival.transform);
        Add<Text>("Text", Go("Under", ui.Revival.transform).transform);
        DeadMenu dead = Add<DeadMenu>("DeadMenu", t, false);
        ui.DeadMenu = dead.gameObject;
        dead.CountKills = Add<Text>("Kills", dead.transform);
        dead.TimeAlive = Add<Text>("Time", dead.transform);
        dead.CountItems = Add<Text>("Items", dead.transform);
        dead.CountScore = Add<Text>("Score", dead.transform);
        dead.AchivmentsGO = Go("Achivments", dead.transform);
        dead.LeaderboardsGO = Go("Leaderboards", dead.transform);
        ui.TutorialDead = Go("TutorialDead", t, false);
        ui.LevelUpMenu = Go("LevelUp", t, false);
        Add<Text>("Text", Go("Text", ui.LevelUpMenu.transform).transform);
        ui.nextFloorMenu = Add<NextFloorMenu>("NextFloor", t, false);
        // The exit button sits under the in-game HUD panel, not the root, and starts hidden.
        ui.ExitBunkerBtn = Go("ExitBunker", ui.HUD.transform, false);
        ui.otherHealthBar = Add<OtherHealthBar>("HealthBars", ui.HUD.transform);
        // The bar is built as a prefab template, and its text and image parts are added onto that
        // template.
        ui.otherHealthBar.barPref = Engine.Prefab("HealthBar", typeof(RectTransform), typeof(HealthBar));
        HealthBar bar = ui.otherHealthBar.barPref.GetComponent<HealthBar>();
        bar.textHealth = Add<Text>("Health", bar.transform);
        bar.Name = Add<Text>("Name", bar.transform);
        bar.slider = Add<Image>("Slider", bar.transform);
        bar.damageText = Add<Text>("Damage", bar.transform, false);
        bar.info = Add<Image>("Info", bar.transform);
        ui.prefabPointHUD = Engine.Prefab("PointHUD", typeof(RectTransform), typeof(Text));
        // Built inactive and switched on at the end, once its container and message template are
        // set.
        MessageBox box = Add<MessageBox>("MessageBox", t, false);
        box.container = box.transform;
        box.messagePref = Engine.Prefab("Message", typeof(RectTransform), typeof(Message));
        box.messagePref.GetComponent<Message>().image = Add<Image>("Image", box.messagePref.transform);
        box.messagePref.GetComponent<Message>().text = Add<Text>("Text", box.messagePref.transform);
        box.gameObject.SetActive(true);
        return ui;
    }

    // Boot as the program does, then the player and the HUD, started.
    public static Player Scene(Vector3 position = default(Vector3))
    {
        // Order matters: the boot comes first, then the static HUD state, then the player, then
        // the HUD.
        InventoryKit.Boot();
        GameUI.statusHUD = GameUI.StatusHUD.hud;
        GameUI.pause = false;
        Player p = NewPlayer(position);
        Hud();
        // Advances 2 steps of dt, 0.2 s in all, before handing back the player.
        Engine.Run(2, dt);
        return p;
    }

    // An enemy as its prefab holds it: a weapon for each attack, a raider's gun, a boss mutant's spray and hook.
    public static T Enemy<T>(Vector3 position, float maxHealth = 100) where T : Enemy
    {
        // Typed wrapper: builds through the Type overload and casts the result to T.
        return (T)Enemy(typeof(T), position, maxHealth);
    }

    /// <summary>
    /// Uses reflection so any Enemy subtype gets a weapon in each of its public AttackSetting
    /// fields without a case per type.
    /// </summary>
    public static Enemy Enemy(System.Type kind, Vector3 position, float maxHealth = 100)
    {
        GameObject go = new GameObject(kind.Name);
        go.SetActive(false);
        go.tag = "Enemy";
        go.transform.position = position;
        go.AddComponent<Animator>();
        go.AddComponent<UnityEngine.AI.NavMeshAgent>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<PhotonView>();
        go.AddComponent<Outline>();
        go.AddComponent<UnityEngine.Analytics.AnalyticsTracker>();
        ObjectInventory inv = go.AddComponent<ObjectInventory>();
        inv.nameShow = "Zombie";
        // Each enemy's inventory starts with fast item 11, and initGenerate is turned on.
        inv.items.Add(Core.inventory.GetFastItem(11));
        inv.initGenerate = true;
        Enemy e = (Enemy)go.AddComponent(kind);
        e.maxHealth = maxHealth;
        // Example: a field named spray gets a particle Spray, while a plain attack field gets a
        // Hand; on a SpitterZombie every attack field gets a Spray.
        foreach (System.Reflection.FieldInfo f in kind.GetFields())
        {
            if (f.FieldType == typeof(Enemy.AttackSetting))
            {
                // A spitter's scream, a mutant's spray: particles; the rest: melee triggers.
                bool spits = f.Name == "spray" || f.Name == "screemAttack" || f.Name == "spitterAttack" || e is SpitterZombie;
                GameObject weapon = spits ? Spray(go.transform).gameObject : Hand(go.transform);
                // Each setting binds this enemy, a single weapon and a Count of 0 to 2.
                f.SetValue(e, new Enemy.AttackSetting(e, new[] { weapon }, new Count(0f, 2f)));
            }
        }
        if (e is SimpleRaider raider)
        {
            // A raider's gun shoots bullets of 12.
            GameObject gun = new GameObject("Gun", typeof(AudioSource));
            gun.transform.SetParent(go.transform);
            // Weapon id 5, fired from the gun's own transform, with a Shot particle template and a
            // Bullet template whose mask covers every layer.
            EnemyDistanceWeapon w = gun.AddComponent<EnemyDistanceWeapon>();
            w.idWeapon = 5;
            w.pointShot = gun.transform;
            w.weaponSetting.damage = new Count(12f, 12f);
            w.weaponSetting.particle = Engine.Prefab("Shot", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            w.weaponSetting.bullet = Engine.Prefab("Bullet", typeof(Rigidbody), typeof(SphereCollider), typeof(Bullet));
            w.weaponSetting.bullet.GetComponent<Bullet>().mask = -1;
            raider.weapons = new[] { gun };
        }
        if (e is BossMutant boss)
        {
            // The boss's own spray is set apart from the attack fields filled above, so a boss can
            // hold two Spray children.
            boss.spray = Spray(go.transform);
            GameObject hook = new GameObject("Hook", typeof(LineRenderer), typeof(BoxCollider));
            hook.transform.SetParent(go.transform);
            boss.hookWeapon = hook.AddComponent<HookWeapon>();
            boss.hookWeapon.hand = go.transform;
            // The hook reaches from 3 to 8 and deals 6 a hit, swung from the enemy's root
            // transform.
            boss.hookWeapon.distanceAttack = new Count(3f, 8f);
            boss.hookWeapon.damage = new Count(6f, 6f);
        }
        go.SetActive(true);
        return e;
    }

    // Particles of 7 a hit.
    static EnemyParticleWeapon Spray(Transform parent)
    {
        GameObject spray = new GameObject("Spray", typeof(ParticleSystem), typeof(ParticleDamage), typeof(AudioSource));
        spray.transform.SetParent(parent);
        EnemyParticleWeapon w = spray.AddComponent<EnemyParticleWeapon>();
        // The weapon's particle reference is the ParticleDamage on the same object.
        w.particle = spray.GetComponent<ParticleDamage>();
        w.damage = new Count(7f, 7f);
        return w;
    }

    static GameObject Hand(Transform parent)
    {
        // A melee weapon of 10 a hit with a box collider as its hit area.
        GameObject hand = new GameObject("Hand", typeof(BoxCollider), typeof(AudioSource));
        hand.transform.SetParent(parent);
        hand.AddComponent<EnemyRangeWeapon>().damage = new Count(10f, 10f);
        return hand;
    }

    public static void Run(float seconds)
    {
        // Example: Run(1) is 10 steps; Run(0.25f) rounds 2.5 to 2 steps, so it plays 0.2 s rather
        // than 0.25.
        Engine.Run(Mathf.RoundToInt(seconds / dt), dt);
    }
}
