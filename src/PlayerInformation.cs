/*
 * Holds the local player's vitals, progression, abilities and shelter flags, and moves them to and
 * from a saved GameState. Each frame UpdateState drains food and water, and drains health once
 * either is empty. Saving goes SaveLocal → GameState.Update → a fresh PlayerStatic snapshot →
 * JsonController.Save. Loading goes LoadFile → GameState.Load → PlayerStatic.Load, which writes
 * every field back onto Core.pis and then chooses a scene. Item lists for individual containers
 * travel alongside as ObjectsStatic entries and are replaced by id. Both directions build the
 * controller from the same key and password.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInformationStatic : MonoBehaviour {
    public static readonly string key = "GameState";
    public static readonly string password = "YOUR_SAVE_PASSWORD";

    public bool isGod = false;
  
    /// <summary>
    /// Shared by the static save and load paths. SaveLocal writes nothing while it is null, so no
    /// file is produced until a state has been loaded or assigned.
    /// </summary>
    public static GameState gameState;
    /// <summary>
    /// A plain float, clamped to 0..maxHealth wherever it is changed here. Food and water are
    /// capped at 100 instead.
    /// </summary>
    public float health = 0;
    public SafeFloat maxHealth;
    public SafeFloat food;
    public SafeFloat water;
    public SafeInt coins;//coins in game
    [SerializeField]
    public int defibrillator;
    /// <summary>
    /// Both are looked up on this GameObject in Awake, so damage, armor, Reset and the save paths
    /// rely on Awake having run first.
    /// </summary>
    public PlayerInventory inventory{ get; private set; }
    public SevedObjectInventory mail { get; private set; }
    //---------------статус состояния игрока--------
    [Header("Status")]
    [SerializeField]
    public int countKills;//количесвто убийств
    [SerializeField]
    public float timeAlive;//время в игре
    [SerializeField]
    public int countItems;//количесто предметов
    [SerializeField]
    public int countScore;//количесто очков
    [SerializeField]
    public bool tutorialCompleted;

    //---------------инофрмация по уровню игрока


    [Header("Level Information")]    
    public SafeInt level;//текущиу уровень игрока
    public SafeInt score;//текущие очки игрока
    public SafeInt ability;//текущие очки игрока
    [SerializeField]
    public string nickName = string.Empty;
    [SerializeField]
    public string boostTime;

    /// <summary>
    /// PlusScore compares against this stored threshold rather than recalculating it. Load fills it
    /// from GetScoreNextLevel, and LevelUp refreshes it.
    /// </summary>
    public int scoreNextLevel = 0;

    public string currentScene;//текущая сцена с игроком

    public float energy = 0; //энергия для круглосуточного бега

    /// <summary>
    /// Units drained per second. At 0.1, a full bar of 100 empties in 1000 seconds, and from then
    /// on health falls at the same rate.
    /// </summary>
    public float food_factor = 0.1f; // Коэффициент голода.
    public float water_factor = 0.1f; //Коэффициент жажды.

    [Header("Shelters")]
    public List<bool> sheltersOpened = new List<bool>();
    //-----

    //-------------------abilities
    [Header("Abilities")]
    [Header("Health")]
    public HealthUpAbility healthUpAbility;
    public ArmorUpAbility armorUpAbility;
    public ArmorBrokerUpAbility armorBrokerUpAbility;
    //-----------
    [Header("Speed")]
    public SpeedUpAbility speedUpAbility;
    public RollingUpAbility rollingUpAbility;
    public EnduranceUpAbility enduranceUpAbility;
    //------------
    [Header("Survival")]
    public ProbilityDropUpAbility probilityDropUpAbility;
    public JewAbility jewAbility;
    public MaxWeightUpAbility weightUpAbility;
    //--------------
    [Header("Weapon")]
    public StatusWeaponDawnAbility weaponDawnAbility;
    public DamageUpAbility damageRandeUpAbility;
    public DamageUpAbility damageMeleeeUpAbility;
    /// <summary>
    /// s1 and d feed GetScoreNextLevel as its constant term and its per-level step. Both can be
    /// changed in the inspector.
    /// </summary>
    [SerializeField]
    private int s1 = 200;

    [SerializeField]
    private float d = 10f;
    //-----------------------

    public void Awake()
    {
        inventory = GetComponent<PlayerInventory>();
        mail = GetComponent<SevedObjectInventory>();
    }
    /// <summary>
    /// Both values are computed by the inventory on every read, and nothing is cached here.
    /// </summary>
    [SerializeField]
    public float[] damage
    {
        get
        {
            return inventory.Damage();
        }
    }
    [SerializeField]
    public float armor
    { 
        get
        {
             return inventory.Armor();
        }
    }

    #region укрытия
    /// <summary>
    /// Unknown names are ignored. The value lands at the shelter's own index; the list is filled with
    /// false up to it.
    /// </summary>
    public void SetDictionaryShelters(string name, bool value)
    {//when we open the shelter
        int index = GetIndex(name);
        if (index == -1)
        {
            return;
        }
        while (sheltersOpened.Count <= index)
        {
            sheltersOpened.Add(false);
        }
        sheltersOpened[index] = value;
    }
    private int GetIndex(string name)
    {
        switch (name)
        {
            case "shelter236":
                return 0;
            case "shelter334":
                return 1;
            case "shelter489":
                return 2;
        }
        return -1;
    }
    /// <summary>
    /// Returns false for unknown names and for shelters never recorded, so an empty list reads as
    /// all closed.
    /// </summary>
    public bool GetDictionaryShelters(string name)
    {
        int index = GetIndex(name);
        if(index >= 0 && sheltersOpened.Count > index)
        {
            return sheltersOpened[index];
        }
        return false;
    }
    #endregion

    /// <summary>
    /// The order of this list is the save format. PlayerStatic stores the curent values in this
    /// order, and SetAbilities writes them back by position, so inserting or reordering entries
    /// moves saved values onto other abilities.
    /// </summary>
    public List<CustomAbility> GetAbilities()
    {
        List<CustomAbility> abilities = new List<CustomAbility>()
        {
            healthUpAbility,        //здоровье
            armorUpAbility,         //бронь
            armorBrokerUpAbility,   //броня ломается

            speedUpAbility,         //скорость ходбы
            rollingUpAbility,       //эффективное перекатывание
            enduranceUpAbility,     //уменьшение выносливости при беге

            probilityDropUpAbility, //вероятность выпадения вещей
            jewAbility,             //ценность предметов
             weightUpAbility,       //вес

            weaponDawnAbility,      //вес вооруженного снаряжения
            damageRandeUpAbility,   //урон из пистолета
            damageMeleeeUpAbility,  //урон лезвием
        };
        return abilities;
    }
    /// <summary>
    /// Walks only levels.Length entries, so a shorter array (such as the empty one a new PlayerStatic
    /// holds) leaves the remaining abilities as they are. Each assigned ability is refreshed with
    /// Update.
    /// </summary>
    public void SetAbilities(int[] levels)
    {
        List<CustomAbility> abilities = GetAbilities();
        for (int i = 0; i < levels.Length; i++)
        {
            abilities[i].curent = levels[i];
            abilities[i].Update();
        }
    }
    //-------------
    public int GetScoreNextLevel()
    {
        int level = this.level.Value;
        return (int)(s1 + (level - 1) * d + level * (level - 1) * 10);
    }
    /// <summary>
    /// Score doubles while a boost is active and counts toward both the level score and the
    /// lifetime countScore. At most one level-up happens per call: with a threshold of 200 and a
    /// score of 190, adding 15 gives 205, and LevelUp leaves 5 with the next threshold at 230.
    /// </summary>
    public void PlusScore(int points)
    {
        if (GetBoost())
        {
            points *= 2;
        }
        score += points;
        countScore += points;
        if (scoreNextLevel <= score.Value)
        {//достижение нового уровня
            LevelUp();
        }
    }
    /// <summary>
    /// Sets fresh-run defaults; scoreNextLevel, abilities and run statistics are left untouched
    /// here.
    /// </summary>
    public void NewGame()
    {
        health = 100;
        maxHealth = new SafeFloat(100f);
        food = new SafeFloat(100);
        water = new SafeFloat(100);
        coins = new SafeInt(0);
        level = new SafeInt(1);
        score = new SafeInt(0);
        ability = new SafeInt(0);
        currentScene = "ShelterHome";
        energy = 100;
    }
    /// <summary>
    /// An empty boostTime means no boost. Otherwise the boost is active only while the parsed time
    /// is later than TimeManager.DataNet; a new PlayerStatic stores DateTime.MinValue, which never
    /// is.
    /// </summary>
    public bool GetBoost()
    {
        if (boostTime != string.Empty)
        {
            DateTime datetime = GetBoostTime();
            if (datetime > TimeManager.DataNet)
            {//сейчас бсутер действует
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// DateTime.Parse throws on text it cannot read. SetBoostTime writes in the current culture's
    /// format, so the pair round-trips under the same culture settings.
    /// </summary>
    public DateTime GetBoostTime()
    {
        return DateTime.Parse(boostTime);
    }
    public void SetBoostTime(DateTime date)
    {
        boostTime = date.ToString();
    }
    
    /// <summary>
    /// Carries the leftover score into the new level and grants one ability point. It then
    /// refreshes the threshold, posts the level to the leaderboard and notifies the HUD.
    /// </summary>
    private void LevelUp()
    {
        score -= scoreNextLevel;
        level++;
        ability++;
        scoreNextLevel = GetScoreNextLevel();
        TORVOROSocialPlatforms.AddScoreToLeaderboard("YOUR_LEADERBOARD_ID", level.Value);
        Core.hud.LevelUp();
    }
    public void Start()
    {
        isGod = false;
    }
    public void Update()
    {
        UpdateState();
    }
    public void UpdateState()
    {
        timeAlive += Time.deltaTime;
        // God mode refills everything each frame, and the drain block below is skipped for it.
        if (isGod)
        {
            food = new SafeFloat(100f);
            water = new SafeFloat(100f);
            health = maxHealth.Value;
        }
        // Draining stops when there is no player or the player is dead.
        if (Core.player && !Core.player.die
            && Core.player.PlayerStates != Player.States.Dead && !isGod)
        {//food and water
            food -= food_factor * Time.deltaTime;
            water -= water_factor * Time.deltaTime;
            // Empty water and empty food each cost health at their own drain rate, so with both
            // empty the loss doubles.
            if (water <= 0)
            {
                Core.player.MinusHealth(water_factor * Time.deltaTime);
            }
            if (food <= 0)
            {
                Core.player.MinusHealth(food_factor * Time.deltaTime);
            }
            // Clamping after the subtraction holds an empty bar at 0 rather than negative, so the
            // empty checks keep firing each frame.
            food = new SafeFloat(Mathf.Clamp(food.Value, 0, 100f));
            water = new SafeFloat(Mathf.Clamp(water.Value, 0, 100f));
            health = Mathf.Clamp(health, 0, maxHealth.Value);
        }
    }

    /// <summary>
    /// value is a signed change, not an absolute health. The result is clamped, so SetHealth(-500)
    /// leaves 0.
    /// </summary>
    public void SetHealth(int value)
    {
        health += value;
        health = Mathf.Clamp(health,0,maxHealth.Value);
    }
    public void SetFood(float value)
    {
        food += value;
        food = new SafeFloat(Mathf.Clamp(food.Value, 0, 100f));
    }
    public void SetWater(float value)
    {
        water += value;
        water = new SafeFloat(Mathf.Clamp(water.Value, 0, 100f));
    }
    /// <summary>
    /// Runs only when started with StartCoroutine. If two overlap, whichever finishes first clears
    /// the flag.
    /// </summary>
    public IEnumerator Unbreakable(float time)
    {
        Core.player.unbreakable = true;
        yield return new WaitForSeconds(time);
        Core.player.unbreakable = false;
    }
    /// <summary>
    /// Adds the item's health, food and water, each capped at its maximum. Health is then copied to
    /// Core.player so both copies agree.
    /// </summary>
    public void AddReading(FastItem fitem)
    {
        ItemObject item = fitem.GetItem();
        health = Mathf.Min(maxHealth.Value,health+ item.addHealth);
        food = new SafeFloat(Mathf.Min(100, food.Value + item.addFood));
        water = new SafeFloat(Mathf.Min(100, water.Value + item.addWater));

        Core.player.health = health;
    }
    /// <summary>
    /// Restores full vitals and clears run statistics and the inventory. It then fills a new
    /// equipment array with FastItem.none, grants and uses one starter item, and saves through
    /// Core.social.SaveData.
    /// </summary>
    public void Reset()
    {
        Core.pis.health = maxHealth.Value;
        Core.pis.food = new SafeFloat(100);
        Core.pis.water = new SafeFloat(100);
        countKills = 0;
        timeAlive = 0;
        countItems = 0;
        countScore = 0;

        inventory.Reset();

        Core.pis.inventory.equipment = new FastItem[inventory.equipmentLength];
        for(int i =0; i< inventory.equipmentLength; i++)
        {
            Core.pis.inventory.equipment[i] = FastItem.none;
        }
        FastItem item = Core.inventory.allItems[26].GetFastItem();//Схема ШЕЛТЕРА дЛЯ ОБУЧЕНИЯ
        Core.pis.inventory.AddItem(item, true);
        Core.pis.inventory.UseItem(item,false);
        Core.social.SaveData();
    }
    public static void LoadLocal()
    {
        LoadFile();
    }
    /// <summary>
    /// Objects are saved first. Update then re-snapshots the player, so the file holds current
    /// values rather than those from the last load.
    /// </summary>
    public static void SaveLocal()
    {
        if (gameState == null)
        {
            return;
        }
        SevedObjectInventory.SaveObjects();
        JsonCore.JsonController json = new JsonCore.JsonController(key,password);
        gameState.Update();
        json.Save<GameState>(gameState);
    }
    public static JsonCore.JsonController GetJsonController()
    {
        return new JsonCore.JsonController(key, password);
    }
    /// <summary>
    /// The player's fields are restored before mail's WaitStart runs.
    /// </summary>
    public static void LoadFile()
    {
        JsonCore.JsonController json = new JsonCore.JsonController(key, password);
        gameState = json.Load();
        gameState.Load();
        Core.pis.mail.WaitStart();
    }
}
/// <summary>
/// Serializable root of the save: a timestamp, one player snapshot, and item lists for individual
/// containers keyed by id.
/// </summary>
[System.Serializable]
public class GameState
{
    public List<ObjectsStatic> objectsStatics = new List<ObjectsStatic>();
    public PlayerStatic playerStatic;
    public string date;

    /// <summary>
    /// With newgame, the player part comes from defaults instead of Core.pis. The object list
    /// always starts empty.
    /// </summary>
    public GameState(bool newgame = false)
    {
        date = TimeManager.DataNet.ToString();
        if (!newgame)
        {
            playerStatic = new PlayerStatic(Core.pis);
        }
        else
        {
            playerStatic = new PlayerStatic();
        }

        objectsStatics = new List<ObjectsStatic>();
    }
    public void Load()
    {
        playerStatic.Load(Core.pis);
    }
    public void UpdateTime()
    {
        date = TimeManager.GetLocalTime().ToString();
    }
    /// <summary>
    /// Replaces any entry with the same id. The loop stops right after Remove, because continuing a
    /// foreach over a changed list would throw. The new entry always ends up last.
    /// </summary>
    public void AddObjectStatic(ObjectsStatic objS)
    {
        foreach(ObjectsStatic so in objectsStatics)
        {
            if(objS.id == so.id)
            {
                objectsStatics.Remove(so);
                break;
            }
        }
        objectsStatics.Add(objS);
    }
    /// <summary>
    /// Copies the first entry with a matching id into the container. With no match, the container
    /// keeps its current contents.
    /// </summary>
    public void getSevedObjectInventory(SevedObjectInventory objectInventory)
    {
        foreach(ObjectsStatic os in objectsStatics)
        {
            if(os.id == objectInventory.idObject)
            {
                os.Load(objectInventory);
                break;
            }
        }
    }
    /// <summary>
    /// Returns the matching entry's own list and sets timelast from it. With no match, a new empty
    /// list comes back and timelast keeps the caller's value.
    /// </summary>
    public List<FastItem> getItemsObject(string id, ref DateTime timelast)
    {
        List<FastItem> items = new List<FastItem>();
        foreach (ObjectsStatic os in objectsStatics)
        {
            if (os.id == id)
            {
                items = os.items;
                timelast = DateTime.Parse(os.timeLast);
                break;
            }
        }
        return items;
    }
	public void Update ()
    {
        UpdateTime();
        playerStatic = new PlayerStatic(Core.pis);
    }
    /// <summary>
    /// True only when original is strictly later, so equal times give false. Both strings must
    /// parse, or DateTime.Parse throws.
    /// </summary>
    public static bool CompareData(string original, string unmerged)
    {
        DateTime or = DateTime.Parse(original);
        DateTime un = DateTime.Parse(unmerged);
        if(or > un)
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Flat save record of the player, holding plain ints and floats in place of the Safe types.
/// </summary>
[System.Serializable]
public class PlayerStatic
{
    //-------------информация игрока
    public string nickName = string.Empty;
    public float health = 100; 
    public float food = 100; 
    public float water = 100; 

    //---------------статус состояния игрока
    public int coins;
    public int defibrillator;
    public bool tutorialCompleted;

    public bool[] sheltersOpened;

    public int countKills;
    public float timeAlive;
    public int countItems;
    public int countScore;
    //-------------информация по уровням, информация о способностях и очках игрока
    public int level;
    public int score;
    public int ability;
    public string boostTime;

    public int[] abilities;

    //-------- все равно надо загружать вручную 
    public FastItem[] equipItem;
    public List<FastItem> items = new List<FastItem>();
    //-----------------------
    public string scene;
    public string currentScene;

    public float energy;
    /// <summary>
    /// Integer Random.Range excludes its upper bound, so names run from Player0 to Player998.
    /// Equipment is read from Core.pis, which must already have an inventory.
    /// </summary>
    public PlayerStatic()
    {
        nickName = "Player" + UnityEngine.Random.Range(0, 999);
        health = 100;
        food = 100;
        water = 100;
        coins = 0;
        defibrillator = 0;
        tutorialCompleted = false;
        countKills = 0;
        timeAlive = 0;
        countItems = 0;
        countScore = 0;
        sheltersOpened = new bool[0];
        level = 1;
        score = 0;
        ability = 0;
        boostTime = DateTime.MinValue.ToString();
        abilities = new int[0];
        equipItem = Core.pis.inventory.equipment;
        items = new List<FastItem>();
        scene = "Store";
        energy = 100;
        currentScene = "ShelterHome";
    }
    /// <summary>
    /// The equipment array is kept by reference, while each inventory item is cloned. Ability
    /// values follow GetAbilities order, and an empty Core.gameManager.Scene is stored as "Store".
    /// </summary>
    public PlayerStatic(PlayerInformationStatic player)
    {
        nickName = player.nickName;
        health = player.health;
        food = player.food.Value;
        water = player.water.Value;
        equipItem = player.inventory.equipment;

        coins = player.coins.Value;
        defibrillator = player.defibrillator;
        tutorialCompleted = player.tutorialCompleted;
        sheltersOpened = player.sheltersOpened.ToArray() ;

        countKills = player.countKills;
        timeAlive = player.timeAlive;
        countItems = player.countItems;
        countScore = player.countScore;
        level = player.level.Value;
        score = player.score.Value;
        ability = player.ability.Value;
        boostTime = player.boostTime;

        List<CustomAbility> abilities = player.GetAbilities();
        this.abilities = new int[abilities.Count];
        for(int i = 0; i < this.abilities.Length; i++)
        {
            this.abilities[i] = abilities[i].curent;
        }
        
        items.Clear();
        if (Core.gameManager.Scene == string.Empty)
        {
            scene = "Store";
        }
        else
        {
            scene = Core.gameManager.Scene;
        }
        foreach (FastItem item in player.inventory.items)
        {
            items.Add(item.Clone());
        }
        energy = player.energy;
        currentScene = player.currentScene;
    }
    /// <summary>
    /// Level is assigned before GetScoreNextLevel so the threshold matches the loaded level.
    /// Abilities are written back by position, and saved shelter flags replace the player's list.
    /// </summary>
    public void Load(PlayerInformationStatic player)
    {
        player.nickName = nickName;
        player.health = health;
        player.food = new SafeFloat(food);
        player.water = new SafeFloat(water);
        player.inventory.equipment = equipItem;
        player.inventory.items = items;
        player.coins = new SafeInt(coins);
        player.defibrillator = defibrillator;
        player.tutorialCompleted = tutorialCompleted;
        player.sheltersOpened.Clear();
        foreach (bool so in sheltersOpened)
        {
            player.sheltersOpened.Add(so);
        }

        player.countKills = countKills;
        player.timeAlive = timeAlive;
        player.countItems = countItems;
        player.countScore = countScore;
        player.level = new SafeInt(level);
        player.score = new SafeInt(score);
        player.ability = new SafeInt(ability);
        player.boostTime = boostTime;

        player.scoreNextLevel = player.GetScoreNextLevel();
        player.SetAbilities(abilities);

        if(player.nickName == string.Empty)
        {
            player.nickName = "Player" + UnityEngine.Random.Range(0, 999);
        }
        // Until the tutorial is done, the player is sent to Store, and the method returns before
        // energy, currentScene and the saved scene are applied.
        if (!player.tutorialCompleted)
        {
            Core.gameManager.GoToScene("Store");
            return;
        }
        player.energy = energy;
        player.currentScene = currentScene;

        // The saved scene is entered only while GameManager.sceneObject is unset.
        if (!GameManager.sceneObject) {
            Core.gameManager.GoToScene (scene);
        }
    }
}
/// <summary>
/// Save record for one container: its id, its items, and the last time stored through
/// ToShortDateString, which keeps the date without the time of day.
/// </summary>
[System.Serializable]
public class ObjectsStatic
{
    public List<FastItem> items = new List<FastItem>();
    public string id;
    public string timeLast;


    public ObjectsStatic(SevedObjectInventory sevedObject)
    {
        id = sevedObject.idObject;
        timeLast = sevedObject.timeLast.ToShortDateString();
        items = sevedObject.items;
    }
    public void Load(SevedObjectInventory sevedObject)
    {
        sevedObject.timeLast = DateTime.Parse(timeLast);
        sevedObject.items = items;
    }
}
