/*
 * Tests that drive the player scene from PlayerKit through movement, vitals, death and revival,
 * kills and levelling, use and pick-up, doors, weapons, enemies and loot. Every test starts from
 * PlayerKit.Scene(), feeds input through JoystickManager.SetAxis, advances time with Engine.Frame
 * or PlayerKit.Run, and asserts on the shared state in Core.pis, Core.hud and GameUI. Physics
 * contacts and animation events are raised by hand with SendMessage (OnTriggerEnter,
 * OnCollisionEnter, OnParticleCollision, Shoot, JumpAttack), so each check depends only on the
 * order of calls written in the test. Store and platform reports are read from PlayGamesPlatform's
 * recorded lists after clearing them.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The player in play (issue 6): move, vitals, use, fight, enemies, death, levels.
[Collection("Engine")]
public class PlayerJobsTests
{
    /// <summary>
    /// Same step as the kit's own frames, so PlayerKit.Run and Engine.Frame(dt) advance time alike.
    /// </summary>
    const float dt = PlayerKit.dt;

    [Fact]
    public void MoveRunsAtAbilitySpeedTurnsAndRollsOnEndurance()
    {
        Player p = PlayerKit.Scene();
        Rigidbody rb = p.GetComponent<Rigidbody>();
        // With the speed-up ability at 2, the test expects a run speed of 6.6 along x; after one
        // second the body is past x = 5.
        Core.pis.speedUpAbility.curent = 2;
        float camera = p.mainCamera.transform.position.x;

        JoystickManager.SetAxis("Move", new Vector2(1, 0), true);
        PlayerKit.Run(1);

        Assert.Equal(6.6f, rb.velocity.x, 3);
        Assert.True(p.transform.position.x > 5);
        Assert.True(p.transform.forward.x > 0.9f);
        // The camera must follow: it moves more than one unit in the same direction.
        Assert.True(p.mainCamera.transform.position.x > camera + 1);

        // Rolling needs endurance: the roll sets x speed to 10 and takes the stored statusRolling
        // down to about 90, and one second of normal play brings it back to about 95 or 96.
        JoystickManager.SetAxis("Rolling", true);
        Engine.Frame(dt);
        Assert.Equal(Player.States.Rolling, p.PlayerStates);
        Assert.Equal(10f, rb.velocity.x, 3);
        Assert.InRange(p.statusRolling, 90f, 91f);
        p.StopRolling();
        Assert.Equal(Player.States.Defolt, p.PlayerStates);
        PlayerKit.Run(1);
        Assert.InRange(p.statusRolling, 95f, 96f);

        // At 5 endurance the roll is refused and the state stays Defolt.
        p.statusRolling = 5;
        JoystickManager.SetAxis("Rolling", true);
        Engine.Frame(dt);
        Assert.Equal(Player.States.Defolt, p.PlayerStates);

        // Opening the inventory halts the body even though the Move axis is still held.
        Core.hud.ShowInventory();
        Engine.Frame(dt);
        Assert.Equal(0f, rb.velocity.x);
    }

    [Fact]
    public void VitalsDrainHurtWhenEmptyShowRedAndGodModeRefills()
    {
        PlayerKit.Scene();
        Transform hud = Core.hud.HUD.transform;
        // The HP bar and information bar are not part of the kit's HUD, so they are built here and
        // wired by hand before the ten seconds run.
        HPBar hp = PlayerKit.Add<HPBar>("HP", hud);
        hp.text = PlayerKit.Add<Text>("Text", hud);
        hp.slider = PlayerKit.Add<Image>("Slider", hud);
        hp.up_text = PlayerKit.Add<Image>("Up", hud);
        hp.abilityShow = new GameObject("Ability");
        hp.foodShow = new GameObject("Food");
        hp.waterShow = new GameObject("Water");
        InformationBar bar = PlayerKit.Add<InformationBar>("Info", hud);
        bar.food = PlayerKit.Add<Text>("Food", hud);
        bar.water = PlayerKit.Add<Text>("Water", hud);
        Information other = new GameObject("Other").AddComponent<Information>();
        // A second Information with food forced to -100 shows that an empty stomach costs health
        // for any holder: its health falls from 100 to about 99 over ten seconds.
        other.setFood(-100);
        // Food starts at 0.5, so it empties inside the ten seconds; water at 50.5 drains to a
        // displayed 49 and health from 20.4 to between 19.8 and 20, shown as "19".
        Core.pis.food = new SafeFloat(0.5f);
        Core.pis.water = new SafeFloat(50.5f);
        Core.pis.health = 20.4f;

        PlayerKit.Run(10);

        Assert.Equal(0f, Core.pis.food.Value);
        Assert.InRange(Core.pis.health, 19.8f, 20f);
        Assert.InRange(other.health, 98.9f, 99.1f);
        Assert.Equal("19", hp.text.text);
        // An empty vital turns the HP slider and the food text to their red colours and shows the
        // food warning.
        Assert.Equal(hp.red, hp.slider.color);
        Assert.True(hp.foodShow.activeSelf);
        Assert.Equal("0", bar.food.text);
        Assert.Equal(bar.red, bar.food.color);
        Assert.Equal("49", bar.water.text);

        // God mode refills the vitals within two frames, so the colours go back to green and
        // white.
        Core.pis.isGod = true;
        Engine.Run(2, dt);
        Assert.Equal(hp.green, hp.slider.color);
        Assert.Equal(Color.white, bar.food.color);
    }

    [Fact]
    public void DeathOffersRevivalByDefibrillatorThenDeadMenuResetsAndContinues()
    {
        Player p = PlayerKit.Scene();
        DefibrillatorMenu revival = Core.hud.Revival;
        // One defibrillator charge: the revival panel's button text ends with the count "( 1 )".
        Core.pis.defibrillator = 1;

        p.DamageMessage(500, null);
        Assert.Equal(Player.States.Dead, p.PlayerStates);
        Assert.True(revival.gameObject.activeSelf);
        Assert.EndsWith("( 1 )", revival.use.text);

        // Using it spends the charge, hides the panel and brings health back to 31; the player
        // only returns to Defolt after the wake-up animation event.
        revival.Use();
        Assert.Equal(0, Core.pis.defibrillator);
        Assert.False(revival.gameObject.activeSelf);
        Assert.Equal(31f, p.health);
        p.AnimWakeUp();
        Assert.Equal(Player.States.Defolt, p.PlayerStates);

        p.DamageMessage(500, null);
        // With no charges left, Use plays the alarm sound and keeps the panel open.
        revival.Use();
        Assert.Same(InventoryKit.alarm, InventoryKit.LastSound());
        Assert.True(revival.gameObject.activeSelf);

        Core.pis.countKills = 3;
        Core.pis.countItems = 2;
        Core.pis.countScore = 40;
        // 3725 seconds is 1 hour, 2 minutes and 5 seconds, which the dead menu writes as
        // "01:02:05".
        Core.pis.timeAlive = 3725;
        // Dying for good fills the dead menu from the counters, then resets them: kills back to 0
        // and health to 100.
        revival.Die();
        DeadMenu dead = Core.hud.DeadMenu.GetComponent<DeadMenu>();
        Assert.Equal("3", dead.CountKills.text);
        Assert.Equal("01:02:05", dead.TimeAlive.text);
        Assert.Equal("2", dead.CountItems.text);
        Assert.Equal("40", dead.CountScore.text);
        Assert.Equal(0, Core.pis.countKills);
        Assert.Equal(100f, Core.pis.health);

        // Continuing loads the ShelterHome scene on the next frame.
        Core.hud.ContinueGame();
        Engine.Frame(dt);
        Assert.Equal("ShelterHome", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void KillCreditsBoostedScoreAndLevelsUpOnceKeepingTheRest()
    {
        Player p = PlayerKit.Scene();
        SimpleZombie zombie = PlayerKit.Enemy<SimpleZombie>(new Vector3(0, 0, 40));
        Engine.Frame(dt);
        PlayGamesPlatform.ScoreReports.Clear();
        // Score is 190 of 200 needed, with a boost running for an hour past TimeManager.DataNet;
        // the kill is expected to add 40 while it lasts.
        Core.pis.scoreNextLevel = 200;
        Core.pis.score = new SafeInt(190);
        Core.pis.SetBoostTime(TimeManager.DataNet.AddHours(1));
        LevelBar bar = PlayerKit.Add<LevelBar>("Level", Core.hud.HUD.transform);
        bar.text = PlayerKit.Add<Text>("Text", bar.transform);
        bar.slider = PlayerKit.Add<Image>("Slider", bar.transform);

        // 190 + 40 = 230 passes 200 once: level becomes 2, 230 - 200 = 30 carries over, and the
        // next threshold becomes 230, so the bar fill is 30 / 230.
        zombie.DamageMessage(100, p);

        Assert.Equal(1, Core.pis.countKills);
        Assert.Equal(40, Core.pis.countScore);
        Assert.Equal(2, Core.pis.level.Value);
        Assert.Equal(30, Core.pis.score.Value);
        Assert.Equal(230, Core.pis.scoreNextLevel);
        // The new level is reported to the leaderboard as 2.
        Assert.Contains(new KeyValuePair<string, long>("YOUR_LEADERBOARD_ID", 2), PlayGamesPlatform.ScoreReports);
        Assert.True(Core.hud.LevelUpMenu.activeSelf);
        // The level-up menu shows at once and has closed after six seconds.
        PlayerKit.Run(6);
        Assert.Equal("2", bar.text.text);
        Assert.Equal(30f / 230f, bar.slider.fillAmount, 4);
        Assert.False(Core.hud.LevelUpMenu.activeSelf);
    }

    [Fact]
    public void DroppedItemIsWalkedToAndGrabbedTimedUseOpensUnlessMoved()
    {
        Player p = PlayerKit.Scene();
        // Item 11 dropped 2.5 units along x; after two frames the take button shows the HUD
        // colour, and pressing Use walks the player there and picks it up within two seconds.
        InventoryScript.Instantiate(Core.inventory.GetFastItem(11), new Vector3(2.5f, 0, 0), Quaternion.identity);
        Engine.Run(2, dt);
        Assert.Equal(Core.hud.color, Core.hud.take.color);
        JoystickManager.SetAxis("Use", true);
        PlayerKit.Run(2);
        Assert.Contains(Core.pis.inventory.items, i => i.index == 11);
        Assert.Equal(1, Core.pis.countItems);
        // After the grab, the player's nearObjects keeps no live entry for it.
        Assert.Empty(p.nearObjects.FindAll(o => o != null));

        // A press-up Use button, released: the walk starts; moving the stick stops it cleanly.
        InventoryScript.Instantiate(Core.inventory.GetFastItem(11), p.transform.position + new Vector3(0, 0, -2.5f), Quaternion.identity);
        ButtonArea use = new GameObject("UseBtn").AddComponent<ButtonArea>();
        use.typeButton = ButtonArea.TypeButton.pressUp;
        use.axis = "Use";
        Engine.Run(2, dt);
        // A pressUp button acts on pointer up; this one targets the Use axis, so releasing it
        // starts the walk towards the second item.
        use.GetComponent<UnityEngine.EventSystems.EventTrigger>().OnPointerUp(null);
        Engine.Frame(dt);
        Assert.Equal(Player.States.MoveTarget, p.PlayerStates);
        JoystickManager.SetAxis("Move", new Vector2(0, 1), true);
        // The log is captured for the one frame in which the stick cancels the walk, to prove the
        // switch back to Defolt throws nothing.
        string log = InventoryKit.Logged(() => Engine.Frame(dt));
        JoystickManager.SetAxis("Move", Vector2.zero, false);
        Assert.DoesNotContain("[Exception]", log);
        Assert.Equal(Player.States.Defolt, p.PlayerStates);
        Object.Destroy(use.gameObject);

        // A box right in front of the player, with coin generation off; Use on it starts a timed
        // use with the using HUD shown.
        ObjectInventory box = new GameObject("Box", typeof(Outline)).AddComponent<ObjectInventory>();
        box.transform.position = p.transform.position + Vector3.forward;
        box.generateCoins = false;
        Engine.Frame(dt);
        JoystickManager.SetAxis("Use", true);
        Engine.Frame(dt);
        Assert.Equal(Player.States.Using, p.PlayerStates);
        Assert.True(Core.hud.usingHUD.gameObject.activeSelf);
        // Any stick input during a timed use cancels it and hides the using HUD.
        JoystickManager.SetAxis("Move", new Vector2(0, 1), true);
        Engine.Frame(dt);
        JoystickManager.SetAxis("Move", Vector2.zero, false);
        Assert.Equal(Player.States.Defolt, p.PlayerStates);
        Assert.False(Core.hud.usingHUD.gameObject.activeSelf);

        JoystickManager.SetAxis("Use", true);
        PlayerKit.Run(0.5f);
        // Half a second into a fresh use the fill sits between 0.3 and 0.8; one more second
        // finishes it and opens the inventory.
        Assert.InRange(Core.hud.usingHUD.usingInfo.fillAmount, 0.3f, 0.8f);
        PlayerKit.Run(1);
        Assert.Equal(GameUI.StatusHUD.inventoru, GameUI.statusHUD);
        Assert.False(Core.hud.usingHUD.gameObject.activeSelf);
    }

    [Fact]
    public void DoorOpensNearTheExitAndTheExitAsksBeforeTheNextFloor()
    {
        Player p = PlayerKit.Scene();
        // A loft door linked to the exit at z = 5; with the player at the origin, one frame opens
        // it and makes its collider a trigger.
        ProceduralDoor door = new GameObject("Door", typeof(Animator), typeof(BoxCollider)).AddComponent<ProceduralDoor>();
        door.loftDoor = true;
        door.curentStatus = ProceduralDoor.StatusDoor.close;
        Teleport exit = new GameObject("Exit", typeof(BoxCollider)).AddComponent<Teleport>();
        exit.transform.position = new Vector3(0, 0, 5);
        exit.door = door;
        exit.nameLevel = "Map";
        exit.ask = true;
        Engine.Frame(dt);
        Assert.Equal(ProceduralDoor.StatusDoor.open, door.curentStatus);
        Assert.True(door.GetComponent<Collider>().isTrigger);
        // At z = 30 the player is out of range, so the door closes and its collider becomes solid
        // again.
        p.transform.position = new Vector3(0, 0, 30);
        Engine.Frame(dt);
        Assert.Equal(ProceduralDoor.StatusDoor.close, door.curentStatus);
        Assert.False(door.GetComponent<Collider>().isTrigger);

        p.transform.position = new Vector3(0, 0, 4);
        // Entering the exit trigger and pressing Use opens the next-floor menu and hides the HUD
        // because ask is set; Move then loads the exit's level, "Map".
        exit.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
        Engine.Frame(dt);
        JoystickManager.SetAxis("Use", true);
        Engine.Frame(dt);
        Assert.True(Core.hud.nextFloorMenu.gameObject.activeSelf);
        Assert.False(Core.hud.HUD.activeSelf);
        Core.hud.nextFloorMenu.Move();
        Engine.Frame(dt);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AttackTurnsToNearestEnemyHitsBareHandedThenShootsAndWearsOutTheGun()
    {
        Player p = PlayerKit.Scene();
        // Both zombies get 1000 health so no hit kills them; the far one is reported to the finder
        // first, yet the attack still turns to the nearer one at x = 4.
        SimpleZombie near = PlayerKit.Enemy<SimpleZombie>(new Vector3(4, 0, 0), 1000);
        SimpleZombie far = PlayerKit.Enemy<SimpleZombie>(new Vector3(0, 0, 8), 1000);
        GameObject finder = p.GetComponentInChildren<FindEnemy>().gameObject;
        finder.SendMessage("OnTriggerEnter", far.GetComponent<Collider>());
        finder.SendMessage("OnTriggerEnter", near.GetComponent<Collider>());
        JoystickManager.SetAxis("Attack", true);
        PlayerKit.Run(1);
        Assert.Equal(Player.States.Attack, p.PlayerStates);
        Assert.Same(near.transform, p.targetNPS);
        Assert.True(p.transform.forward.x > 0.9f);
        // The hand hit only counts between the start and end of the attack animation, so the
        // collision is sent inside that window; bare hands take 1 to 5 health.
        p.weapon.StartAnimationAttack();
        p.weapon.hand[0].SendMessage("OnCollisionEnter", new Collision(near.GetComponent<Collider>()));
        p.weapon.EndAnimationAttack();
        Assert.InRange(near.health, 995f, 999f);
        Engine.Frame(dt);
        HealthBar bar = Core.hud.otherHealthBar.hPBars.Find(b => b.hp == (IHealth)near);
        // The floating text shows the damage as a minus sign and 1000 minus the health left.
        Assert.Equal("-" + (1000 - near.health), bar.damageText.text);

        ItemObject pistol = Core.inventory.allItems[5];
        RangedWeapons gun = pistol.prefab.GetComponent<RangedWeapons>();
        gun.pointShot = new GameObject("PointShot").transform;
        gun.pointShot.SetParent(pistol.prefab.transform);
        // The pistol item (index 5) gets a two-round magazine and the parts it needs to fire; its
        // status 3 is the wear left.
        pistol.settingWeapon.maxCountAmmo = 2;
        pistol.settingWeapon.particle = Engine.Prefab("Shot", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        pistol.settingWeapon.bullet = Engine.Prefab("Bullet", typeof(Rigidbody), typeof(SphereCollider), typeof(Bullet));
        pistol.settingWeapon.bullet.GetComponent<Bullet>().mask = -1;
        FastItem item = pistol.GetFastItem();
        item.status = 3;
        Core.pis.inventory.AddItem(item, false);
        Core.pis.inventory.UseItem(item, false);
        PlayerKit.Run(1);
        // Once equipped, the aim IK weight rises above 0.9 within a second.
        Assert.True(p.GetComponent<IKAIM>().lookIKWeight > 0.9f);

        float health = near.health;
        // The first bullet hits for 10 to 15 and goes away on collision; the second flies on; the
        // third finds the two rounds spent, so one bullet is left in the scene.
        p.weapon.Shoot();
        Object.FindObjectOfType<Bullet>().SendMessage("OnCollisionEnter", new Collision(near.GetComponent<Collider>()));
        Assert.InRange(health - near.health, 10f, 15f);
        p.weapon.Shoot();
        Engine.Frame(dt);
        p.weapon.Shoot();
        Assert.Single(Object.FindObjectsOfType<Bullet>());
        // Its rigidbody uses gravity: the shot drops as it flies.
        Assert.Equal(-9.8f, Object.FindObjectOfType<Bullet>().GetComponent<Rigidbody>().velocity.y, 3);
        // Two shots took the status from 3 to 1; after a reload one more shot wears it out, the
        // gun leaves equipment slot 0 and a message box entry appears, gone after 3.5 seconds.
        Assert.Equal(1f, p.weapon.weaponObj.item.status);
        p.Reload();
        p.weapon.Shoot();
        Engine.Frame(dt);
        Assert.Equal(FastItem.none, Core.pis.inventory.equipment[0]);
        Assert.True(p.weapon.weaponObj == null);
        Assert.Equal(1, GameUI.messageBox.container.childCount);
        PlayerKit.Run(3.5f);
        Assert.Equal(0, GameUI.messageBox.container.childCount);

        // Behind the camera, turned level, a zombie shows no bar.
        p.mainCamera.transform.rotation = Quaternion.identity;
        // Twenty units behind a level camera, the far zombie's health bar is hidden.
        far.transform.position = p.transform.position + Vector3.back * 20;
        Engine.Frame(dt);
        Assert.False(Core.hud.otherHealthBar.hPBars.Find(b => b.hp == (IHealth)far).gameObject.activeSelf);
    }

    [Fact]
    public void ZombieHitIsCutByArmorWhichWearsAndBreaks()
    {
        Player p = PlayerKit.Scene();
        // Item 25 is put on as armour at half status; it ends up in equipment slot 3, which is
        // empty after the hit that breaks it.
        FastItem helmet = Core.inventory.GetFastItem(25);
        helmet.status = 0.5f;
        Core.pis.inventory.AddItem(helmet, false);
        Core.pis.inventory.UseItem(helmet, false);
        Core.pis.health = 100;
        SimpleZombie zombie = PlayerKit.Enemy<SimpleZombie>(new Vector3(0, 0, 6));
        // Five seconds let the zombie find the player, come within 2 units and pick attack type 1.
        PlayerKit.Run(5);
        Assert.Same(p.transform, zombie.target);
        Assert.True((zombie.transform.position - p.transform.position).magnitude <= 2);
        Assert.Equal(1, zombie.typeAttack);

        zombie.StartAnimationAttack();
        // The weapon trigger is sent between the attack animation events; the armour cuts the hit
        // so health ends at 90.8, and its breaking posts one message.
        zombie.GetComponentInChildren<EnemyRangeWeapon>().SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
        zombie.EndAnimationAttack();
        Assert.Equal(90.8f, Core.pis.health, 3);
        Assert.Equal(FastItem.none, Core.pis.inventory.equipment[3]);
        Assert.Equal(1, GameUI.messageBox.container.childCount);
    }

    [Theory]
    [InlineData(typeof(SimpleZombie), null)]
    [InlineData(typeof(BoomerZombie), null)]
    [InlineData(typeof(SpitterZombie), null)]
    [InlineData(typeof(SpitterBoomerZombie), null)]
    [InlineData(typeof(TankZombie), null)]
    [InlineData(typeof(JumperMutant), null)]
    [InlineData(typeof(TankMutant), null)]
    [InlineData(typeof(SimpleRaider), null)]
    [InlineData(typeof(LowRaider), null)]
    [InlineData(typeof(HighRaider), null)]
    [InlineData(typeof(BossZombie), "shelter236")]
    [InlineData(typeof(BossRaider), "shelter334")]
    [InlineData(typeof(BossMutant), "shelter489")]
    public void EachEnemyFindsFollowsAndDiesIntoALootableBody(System.Type kind, string boss)
    {
        Player p = PlayerKit.Scene();
        // Achievement reports are cleared so only this kill's reports are checked.
        PlayGamesPlatform.AchievementReports.Clear();
        Enemy enemy = PlayerKit.Enemy(kind, new Vector3(0, 0, 6));
        PlayerKit.Run(3);
        Assert.Same(p.transform, enemy.target);
        Assert.True(enemy.transform.position.z < 4);

        // The body takes the "Case" tag; standing behind it and pressing Use opens the inventory
        // on it.
        enemy.DamageMessage(100000, p);
        p.transform.position = enemy.transform.position + Vector3.back;
        Engine.Frame(dt);
        Assert.True(enemy.die);
        Assert.Equal("Case", enemy.tag);
        JoystickManager.SetAxis("Use", true);
        Engine.Frame(dt);
        Assert.Equal(GameUI.StatusHUD.inventoru, GameUI.statusHUD);
        // Only a SimpleRaider's body is expected to hold item 5.
        Assert.Equal(enemy is SimpleRaider, System.Array.Exists(Object.FindObjectsOfType<ContainerItem>(), c => c.item.index == 5));
        // A boss kill shows the exit-bunker button; any other enemy leaves it hidden.
        Assert.Equal(boss != null, Core.hud.ExitBunkerBtn.activeSelf);
        if (boss != null)
        {
            // On a fresh save, the won shelter alone opens.
            string[] shelters = { "shelter236", "shelter334", "shelter489" };
            Assert.All(shelters, s => Assert.Equal(s == boss, Core.pis.GetDictionaryShelters(s)));
            // The achievement id is the type name in capitals with "_" after four letters:
            // "BossZombie" gives "ACHIEVEMENT_ID_BOSS_ZOMBIE", reported at 100.
            Assert.Contains(new KeyValuePair<string, double>("ACHIEVEMENT_ID_" + kind.Name.ToUpper().Insert(4, "_"), 100), PlayGamesPlatform.AchievementReports);
        }
    }

    [Fact]
    public void BarrelExplodesOnceDamagingThePlayerAndAnEnemyThroughItsHitBox()
    {
        Player p = PlayerKit.Scene();
        SimpleZombie zombie = PlayerKit.Enemy<SimpleZombie>(new Vector3(0, 0, 30));
        // The zombie is hit through a child bone whose HitBox is marked main, with the root HitBox
        // pointing back at the zombie.
        GameObject bone = new GameObject("Spine", typeof(BoxCollider), typeof(Rigidbody));
        bone.transform.SetParent(zombie.transform);
        bone.AddComponent<HitBox>().main = true;
        zombie.gameObject.AddComponent<HitBox>().root = zombie.gameObject;
        Barrel barrel = new GameObject("Barrel", typeof(BoxCollider), typeof(PhotonView)).AddComponent<Barrel>();
        barrel.damage = 30;
        barrel.boom = Engine.Prefab("Boom", typeof(SphereCollider), typeof(Explode)).GetComponent<Explode>();
        Engine.Frame(dt);

        // Two hits of 25 set the barrel off, and only one Explode exists after the second.
        barrel.DamageMessage(25, p);
        barrel.DamageMessage(25, p);
        Explode boom = Assert.Single(Object.FindObjectsOfType<Explode>());
        boom.SendMessage("OnTriggerEnter", bone.GetComponent<Collider>());
        boom.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
        // The blast does its 30 damage to both, leaving 70 each, and the barrel is destroyed by
        // the next frame.
        Assert.Equal(70f, zombie.health);
        Assert.Equal(70f, Core.pis.health);
        Engine.Frame(dt);
        Assert.True(barrel == null);
    }

    [Theory]
    [InlineData(typeof(LowRaider))]
    [InlineData(typeof(HighRaider))]
    [InlineData(typeof(BossRaider))]
    public void RaiderShootsBulletsThatHurtThePlayerOnlyWhileAimed(System.Type kind)
    {
        Player p = PlayerKit.Scene();
        Core.pis.health = 100;
        Enemy raider = PlayerKit.Enemy(kind, new Vector3(0, 0, 6));
        // A mask of -1 lets the raider's cast hit every layer, so it sees the player.
        raider.layerMask = -1;
        PlayerKit.Run(0.5f);
        // Its cast sees the player: it aims; then the shot's animation event.
        Assert.True(raider.anim.GetBool("Shoot"));
        raider.SendMessage("Shoot");
        Bullet bullet = Assert.Single(Object.FindObjectsOfType<Bullet>());
        bullet.SendMessage("OnCollisionEnter", new Collision(p.GetComponent<Collider>()));
        // One bullet takes the player from 100 to 88.
        Assert.Equal(88f, Core.pis.health);
        // A crate between them: it no longer sees the player and lowers its gun.
        new GameObject("Crate", typeof(BoxCollider)).transform.position = new Vector3(0, 1, 3);
        Engine.Frame(dt);
        raider.SendMessage("Shoot");
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void BossRaiderEndsItsSecondThrowWhenItsCallForFriendsFallsDue()
    {
        Player p = PlayerKit.Scene();
        BossRaider boss = PlayerKit.Enemy<BossRaider>(new Vector3(0, 0, 6));
        new GameObject("RightHand").transform.SetParent(boss.transform);
        boss.granadePref = Engine.Prefab("Grenade", typeof(Rigidbody), typeof(SphereCollider), typeof(Grenade));
        // Default timings: shoot 10 s, throw 5 s, shoot, throw again till the call at 30 s.
        PlayerKit.Run(26.5f);
        Assert.Equal((int)BossRaider.TypeAttack.throwing, boss.typeAttack);
        boss.InstantiateGranade();
        PlayerKit.Run(5);
        // Five more seconds pass the 30-second call; the throw animation is off and the grenade
        // has been released from the hand.
        Assert.False(boss.anim.GetBool("Throw"));
        Assert.Null(Object.FindObjectOfType<Grenade>().transform.parent);
    }

    [Theory]
    [InlineData(typeof(SpitterZombie), 1)]
    [InlineData(typeof(SpitterBoomerZombie), 1)]
    [InlineData(typeof(TankMutant), 1)]
    [InlineData(typeof(BossMutant), 2)]
    [InlineData(typeof(BossZombie), 1)]
    public void SpraysHurtThePlayerPerParticleHitAndStopWhenTheEnemyDies(System.Type kind, int sprays)
    {
        Player p = PlayerKit.Scene();
        Core.pis.health = 100;
        // Spawned 1.5 units away so the spray attack is in reach after half a second.
        Enemy enemy = PlayerKit.Enemy(kind, new Vector3(0, 0, 1.5f));
        if (enemy is SpitterBoomerZombie)
        {
            // Facing the player beyond its punch: it screams when its cast sees him.
            enemy.layerMask = -1;
            enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
            // Its punch reach shrinks to 0 to 1 units so, at 1.5, it uses the scream instead.
            enemy.defoltWeapon.distanceAttack = new Count(0f, 1f);
        }
        PlayerKit.Run(0.5f);
        enemy.StartAnimationAttack();
        if (enemy is BossZombie boss)
        {
            // The swipe, chosen when its cast sees the player; its animation event spawns the spray.
            GameObject swipe = Engine.Prefab("Swipe", typeof(ParticleSystem), typeof(ParticleDamage), typeof(AudioSource));
            EnemyParticleWeapon w = swipe.AddComponent<EnemyParticleWeapon>();
            w.particle = swipe.GetComponent<ParticleDamage>();
            w.damage = new Count(7f, 7f);
            boss.swimpAttack.particle = swipe;
            boss.SendMessage("Swiping");
        }
        // Only the sprays that are playing count: one for most kinds, two for the boss mutant.
        List<ParticleDamage> on = new List<ParticleDamage>(Object.FindObjectsOfType<ParticleDamage>())
            .FindAll(d => d.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(sprays, on.Count);
        on.ForEach(d => d.SendMessage("OnParticleCollision", p.gameObject));
        // Each spray hits for 7, so 100 - 7 × 2 = 86 for the boss mutant and 93 for the rest.
        Assert.Equal(100f - 7 * sprays, Core.pis.health);

        enemy.DamageMessage(100000, p);
        Engine.Frame(dt);
        // After the kill no particle system under the enemy is still playing.
        Assert.DoesNotContain(enemy.GetComponentsInChildren<ParticleSystem>(), s => s.isPlaying);
    }

    [Fact]
    public void DamageParticlesHurtThePlayerTheyHit()
    {
        Player p = PlayerKit.Scene();
        Core.pis.health = 100;
        DamageParticles spit = new GameObject("Spit", typeof(ParticleSystem)).AddComponent<DamageParticles>();
        spit.damage = new Count(7f, 7f);
        Engine.Frame(dt);
        // One particle hit of 7 damage takes 100 to 93.
        spit.SendMessage("OnParticleCollision", p.gameObject);
        Assert.Equal(93f, Core.pis.health);
    }

    [Fact]
    public void BossMutantHooksThePlayerAndPullsItIn()
    {
        Player p = PlayerKit.Scene();
        Core.pis.health = 100;
        BossMutant boss = PlayerKit.Enemy<BossMutant>(new Vector3(0, 0, 6));
        boss.layerMask = -1;
        PlayerKit.Run(0.5f);
        // The hook, chosen when its cast sees the player; its animation event throws it.
        Assert.Equal(1, boss.typeAttack);
        // The hook is thrown on the animation event and one frame later reaches the player,
        // costing 6 health and putting the player in Hooking.
        boss.SendMessage("ThrowHook");
        Engine.Frame(dt);
        boss.hookWeapon.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
        Assert.Equal(94f, Core.pis.health);
        Assert.Equal(Player.States.Hooking, p.PlayerStates);
        // Three seconds later the pull is over: the player is back in Defolt within 2 units of the
        // boss and the hook is no longer attacking.
        PlayerKit.Run(3);
        Assert.Equal(Player.States.Defolt, p.PlayerStates);
        Assert.True((boss.transform.position - p.transform.position).magnitude < 2);
        Assert.False(boss.hookWeapon.onAttack);
        Assert.Equal(3, boss.typeAttack); // near and seen now: swipes
    }

    [Theory]
    [InlineData(typeof(BoomerZombie))]
    [InlineData(typeof(BossZombie))]
    [InlineData(typeof(TankMutant))]
    [InlineData(typeof(SpitterBoomerZombie))]
    public void JumpIsChosenNearAndItsLandingHurtsThePlayerInReach(System.Type kind)
    {
        Player p = PlayerKit.Scene();
        Core.pis.health = 100;
        Enemy enemy = PlayerKit.Enemy(kind, new Vector3(0, 0, 3));
        // Each kind keeps its jump in a public field named jumpAttack, read by reflection so one
        // test serves all four.
        Enemy.ParticleSettingAttack jump = (Enemy.ParticleSettingAttack)kind.GetField("jumpAttack").GetValue(enemy);
        // Jump reach 0 to 4 units covers the spawn distance of 3; the landing hits for 9.
        jump.distanceAttack = new Count(0f, 4f);
        jump.damage = new Count(9f, 9f);
        jump.particle = Engine.Prefab("Dust", typeof(ParticleSystem));
        // A crate between them hides the player from the enemy's cast.
        new GameObject("Crate", typeof(BoxCollider)).transform.position = new Vector3(0, 0, 1);
        PlayerKit.Run(2);
        // With the player hidden at that range, attack type 1, the jump, is chosen.
        Assert.Equal(1, enemy._typeAttack);
        if (enemy is BossZombie boss)
        {
            // The boss has to close in first: after the jump move it lands 0.9 to 1.5 units from
            // the player.
            boss.SetMoveJump(0);
            PlayerKit.Run(4);
            Assert.InRange((boss.transform.position - p.transform.position).magnitude, 0.9f, 1.5f);
        }
        enemy.SendMessage("JumpAttack");
        Assert.Equal(91f, Core.pis.health);
        // At z = -20 the player is out of reach, so a second landing leaves health at 91.
        p.transform.position = new Vector3(0, 0, -20);
        enemy.SendMessage("JumpAttack");
        Assert.Equal(91f, Core.pis.health);
    }

    [Fact]
    public void DeadEnemyInARoomLeftAndReenteredLeavesALootBagOrNothingWhenEmpty()
    {
        Player p = PlayerKit.Scene();
        foreach (string bag in new[] { "Loot/Loot_Bag_1", "Loot/Loot_Bag_2" })
        {
            // Both loot bag paths are registered so the spawn finds whichever bag it asks for.
            Engine.RegisterPrefab(bag, new GameObject("Bag", typeof(Outline), typeof(ObjectInventory)));
        }
        ProceduralRoom room = new GameObject("Room").AddComponent<ProceduralRoom>();
        room.isOpened = true;
        room.GenerateEnemyinActive();
        SimpleZombie full = PlayerKit.Enemy<SimpleZombie>(new Vector3(0, 0, 30));
        SimpleZombie empty = PlayerKit.Enemy<SimpleZombie>(new Vector3(9, 0, 30));
        // This zombie's items are cleared so it dies with nothing to drop.
        empty.GetComponent<ObjectInventory>().items.Clear();
        foreach (Enemy e in new Enemy[] { full, empty })
        {
            room.SendMessage("OnTriggerEnter", e.GetComponent<Collider>());
            e.DamageMessage(100000, p);
        }
        // Killing enemies that entered the room takes them off the room's list.
        Assert.Empty(room.enemyOnRoom);
        // The player goes two rooms away and back: the floor hides the room, then shows it.
        room.gameObject.SetActive(false);
        room.gameObject.SetActive(true);
        Engine.Frame(dt);
        // Re-enabling the room removes both bodies; only the full one leaves a bag, at its death
        // spot z = 30, holding one item 11.
        Assert.True(full == null && empty == null);
        ObjectInventory loot = Assert.Single(room.GetComponentsInChildren<ObjectInventory>());
        Assert.Equal(new Vector3(0, 0, 30), loot.transform.position);
        Assert.Equal(11, Assert.Single(loot.items).index);

        // One that died in no room leaves its bag all the same.
        SimpleZombie loose = PlayerKit.Enemy<SimpleZombie>(new Vector3(-9, 0, 30));
        // A zombie outside any room is disabled and re-enabled by itself, and still leaves its bag
        // where it died.
        loose.DamageMessage(100000, p);
        loose.gameObject.SetActive(false);
        loose.gameObject.SetActive(true);
        Engine.Frame(dt);
        Assert.True(loose == null);
        Assert.Contains(Object.FindObjectsOfType<ObjectInventory>(), i => i.transform.position == new Vector3(-9, 0, 30));
    }
}
