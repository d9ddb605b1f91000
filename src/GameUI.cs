/*
 * Drives the in-game UI for one scene. Start registers the component as Core.hud, resets the
 * shared static flags and merges its purchase list into PurchaseManager. Update then polls input
 * each frame to pick the nearest usable object, switch between HUD, inventory, settings and map,
 * fill the roll bar, spawn damage popups and fade the red damage overlay. Panel switching goes
 * through the static statusHUD: callers set it and then call SetStatusHUD, which toggles the
 * panels to match. Damage numbers are queued by SetPointHUD and become short-lived text objects on
 * the next Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Static, so one value is shared by every GameUI. Update and the Show/Close methods compare
    /// and set it, and SetStatusHUD only reads it, so it must be set before SetStatusHUD is called.
    /// </summary>
    public static StatusHUD statusHUD;
    public delegate void UseItem();
    /// <summary>
    /// Holds at most one handler: SetUseButton assigns it with = rather than +=, replacing the
    /// previous target each frame. Update invokes it when Use is pressed in hud state.
    /// </summary>
    public event UseItem useItem;
    // Связанный объект
    public GameObject HUD;
    public GameObject inventory;
    public GameObject setting;
    public GameObject DeadMenu;
    public DefibrillatorMenu Revival;
    public GameObject TutorialDead;
    public GameObject Online;
    public GameObject Oops;
    public GameObject waitingPlayer;
    public GameObject NameLevel;
    public TutorialHUD tutorialHUD;
    public DailyGiftMenu dailyGiftMenu;
    public RateUsMenu rateUsMenu;
    public PackItems GetGiftsMenu;
    public NextFloorMenu nextFloorMenu;
    public GameObject LevelUpMenu;
    public GameObject OnlineSettingMenu;
    public GameObject exitOnlineBtn;
    public GameObject ExitOnlineMenu;

    public GameObject watchTV;
    /// <summary>
    /// Set by WatchTVMenu and cleared by ExitWatchTV; ShowWatchTV calls through it, so WatchTVMenu
    /// must come first.
    /// </summary>
    RevardedVideo video;
    public MapMenu mapMenu;
    public MiniMap miniMap;

    public static MessageBox messageBox;
    /// <summary>
    /// Set by ShowOops; while true, Update stops right after the banner check, so input, popups and
    /// the overlay fade all halt. Start resets it to false.
    /// </summary>
    public static bool isWrong;

    // Statused HUD
    public enum StatusHUD { hud, inventoru, setting, map, oops };
    private bool inventory_show = false;

    // Пауза
    public static bool pause;

    // Плеер
    Player player;

    // Противник
    public OtherHealthBar otherHealthBar;

    // QuickSlot
    public QuickSlot quickSlot;

    // Взять
    [Header("Взять предмет")]
    public Image take;
    public UsingHUD usingHUD;
    bool btn_use;

    // Атака
    [Header("Атака")]
    public GameObject attackJoystick;
    public GameObject attackButton;

    // Roll visual
    [Header("Rolling")]
    public Image statusRolling;

    // Цвета
    [Header("Цвета")]
    public Color red;
    public Color green;

    // FPS
    [Header("FPS")]
    public Text fpsText;
    /// <summary>
    /// Smoothed frame time in seconds kept by UpdateFrameRate; it starts at 0 and converges over
    /// several frames.
    /// </summary>
    float deltaTime = 0.0f;

    // PointHUD
    public class PointHUD
    {
        /// <summary>
        /// Screen-space position, as produced by WorldToScreenPoint in SetPointHUD.
        /// </summary>
        public Vector3 pos;
        public string damage;

        public PointHUD(Vector3 pos, float damage)
        {
            this.pos = pos;
            // The cast truncates toward zero: 12.7 becomes "12" and -3.9 becomes "-3".
            this.damage = System.Convert.ToString((int)damage);
        }

        public GameObject Instantiate()
        {
            // Reads the prefab and parent panel from Core.hud, so a GameUI must have run Start
            // before any popup is created.
            GameObject temp = Object.Instantiate(Core.hud.prefabPointHUD, Core.hud.HUD.transform);
            temp.GetComponent<Text>().text = damage;
            (temp.transform as RectTransform).position = pos;
            return temp;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            PointHUD p = (PointHUD)obj;
            // Two popups are equal when both screen position and damage text match; SetPointHUD
            // relies on this to skip duplicates in the queue.
            return (pos.Equals(p.pos)) && (damage.Equals(p.damage));
        }

        public override int GetHashCode()
        {
            // XOR of the two field hashes gives equal popups equal hashes, matching Equals.
            return pos.GetHashCode() ^ damage.GetHashCode();
        }
    }
    public GameObject prefabPointHUD;
    /// <summary>
    /// Pending popups, filled by SetPointHUD and emptied by UpdatePointHUD each frame.
    /// </summary>
    public List<PointHUD> points = new List<PointHUD>();

    // Смерть
    public GameObject ExitBunkerBtn;
    public Image redImage;
    /// <summary>
    /// Set true only by the non-tutorial path of ShowDead and cleared by CloseDead.
    /// </summary>
    public bool dead;
    /// <summary>
    /// Red overlay intensity: DamagePlayer adds to it, and Update lowers it by 25 per second and
    /// uses damage/255 as the overlay alpha.
    /// </summary>
    private float damage;

    /// <summary>
    /// Shows one of the HUD, inventory, settings or map panels for the current statusHUD and hides
    /// the rest. The oops case also activates Oops. Opening the inventory reruns SetGameUIChange to
    /// fill the shop.
    /// </summary>
    public void SetStatusHUD()
    {
        switch (statusHUD)
        {
            case StatusHUD.hud:
                HUD.SetActive(true);
                inventory.SetActive(false);
                setting.SetActive(false);
                mapMenu.gameObject.SetActive(false);
                break;
            case StatusHUD.inventoru:
                HUD.SetActive(false);
                inventory.SetActive(true);
                setting.SetActive(false);
                mapMenu.gameObject.SetActive(false);
                SetGameUIChange();
                break;
            case StatusHUD.setting:
                HUD.SetActive(false);
                inventory.SetActive(false);
                setting.SetActive(true);
                mapMenu.gameObject.SetActive(false);
                // Transform.Find returns null for a missing child, so renaming anything along
                // these Body paths causes a NullReferenceException. These four children are hidden
                // each time the settings panel opens.
                setting.transform.Find("Body").Find("LanguageDropdown").Find("Arrow").gameObject.SetActive(false);
                setting.transform.Find("Body").Find("Social").Find("yt").gameObject.SetActive(false);
                setting.transform.Find("Body").Find("Social").Find("Inst").gameObject.SetActive(false);
                setting.transform.Find("Body").Find("Social").Find("vk").gameObject.SetActive(false);
                break;
            case StatusHUD.map:
                HUD.SetActive(false);
                inventory.SetActive(false);
                setting.SetActive(false);
                mapMenu.gameObject.SetActive(true);
                break;
            case StatusHUD.oops:
                HUD.SetActive(false);
                inventory.SetActive(false);
                setting.SetActive(false);
                mapMenu.gameObject.SetActive(false);
                // Only this case touches Oops; the other cases leave its active state as it is.
                Oops.SetActive(true);
                break;
            default:
                break;
        }
    }

    

    public void WatchTVMenu(RevardedVideo video) {
        this.watchTV.SetActive(true);
        this.video = video;
    }

    public void ExitWatchTV() {
        this.watchTV.SetActive(false);
        this.video = null;
    }

    public void ShowWatchTV() {
        this.watchTV.SetActive(false);
        this.video.ShowRevardVideo();
    }
    

    public void ShowDead()
    {
        CloseInventory();
        HUD.SetActive(false);
        // In the tutorial, the tutorial death panel replaces the revival menu and dead stays
        // false.
        if(Core.tutorial)
        {
            TutorialDead.SetActive(true);
            return;
        }
        Revival.ShowMenu();
        dead = true;
    }

    public void GoTutorial() {
        // Resets Core.pis before loading the Tutorial scene.
        Core.pis.Reset();
        Core.gameManager.GoToScene("Tutorial");
    }

    public void CloseDead()
    {
        HUD.SetActive(true);
        Revival.gameObject.SetActive(false);
        Core.player.WakeUp();
        // Health is refilled from maxHealth.Value after WakeUp, so the revived player starts at
        // full health.
        Core.pis.health = Core.pis.maxHealth.Value;
        dead = false;
    }

    public void ShowDeadMenu()
    {
        Revival.gameObject.SetActive(false);
        DeadMenu.SetActive(true);
        // Points the game manager back at the first entry of Scenes and empties LastScene while
        // the dead menu is shown.
        Core.gameManager.Scene = Core.gameManager.Scenes[0];
        Core.gameManager.LastScene = string.Empty;
    }

    public void ContinueGame()
    {
        Core.gameManager.GoStart();
    }

    public void EndGame()
    {
        if(Core.tutorial)
        {
            // endTutorial is static, so it survives the scene load that GoStart begins. The next
            // GameUI.Start sees it and shows the name input.
            endTutorial = true;
            Core.pis.tutorialCompleted = true;
            Core.gameManager.GoStart();
            Core.pis.Reset();
            Core.pis.NewGame();
        }
        else
        {
            Core.gameManager.GoStart();
        }
    }

	public List<Purchase> purchases = new List<Purchase>();
    public static bool endTutorial;

    void Start()
    {
        // Если не на тутореале
        if (Core.player != null) player = Core.player;

        // Registers this component globally; PointHUD.Instantiate reads Core.hud, so popups depend
        // on this line.
        Core.hud = this;

        // These statics persist across scene loads, so each new scene resets them here: plain HUD,
        // unpaused, no error.
        statusHUD = StatusHUD.hud;

        pause = false;
        isWrong = false;

        if (Core.proceduralGenerate != null || Core.tutorial != null)
        {
            NameLevel.SetActive(true);
        }

        // Scales the drag threshold by screen density relative to 160 dpi, never going below the
        // default. Example: a default of 10 on a 320 dpi screen gives 10*320/160 = 20. When
        // Screen.dpi reports 0, the product is 0 and Max keeps 10.
        var defaultThreshold = EventSystem.current.pixelDragThreshold;
        EventSystem.current.pixelDragThreshold = Mathf.Max(
            defaultThreshold,
            (int)(defaultThreshold * Screen.dpi / 160f));

        if (endTutorial)
        {
            tutorialHUD.InputName.SetActive(true);
        }

        // Adds this scene's purchases to the shared PurchaseManager list, skipping any already
        // present, before InitializePurchasing runs below.
        foreach (Purchase p in purchases)
        {
            if (!PurchaseManager.instance.purchases.Contains(p))
                PurchaseManager.instance.purchases.Add(p);
        }
        // The leave-online button is shown only when already in a room at scene start.
        if (PhotonNetwork.inRoom) { exitOnlineBtn.SetActive(true); }
        PurchaseManager.instance.InitializePurchasing();
    }

    public void ShowExitOnline()
    {
        ExitOnlineMenu.SetActive(true);
    }
    public void CloseExitOnline()
    {
        ExitOnlineMenu.SetActive(false);
    }
    /// <summary>
    /// Leaves the room, disconnects and switches to offline mode, then removes the network
    /// online-game object if present. It reloads the current Scene if the player is alive, or shows
    /// the dead menu otherwise.
    /// </summary>
    public void ExitOnlineClick()
    {
        PhotonNetwork.LeaveRoom(true);
        PhotonNetwork.Disconnect();
        PhotonNetwork.offlineMode = true;

        if(Core.onlineGame != null)
        {
            PhotonNetwork.Destroy(Core.onlineGame.gameObject);
        }

        if(Core.player.health > 0f)
        {
            Core.gameManager.GoToScene(Core.gameManager.Scene);
        }
        else
        {
            ShowDeadMenu();
        }
    }

    public void ShowOnlineSetting()
    {
        HUD.SetActive(false);
        OnlineSettingMenu.SetActive(true);
    }

    public void OnDestroy()
    {
        // Lets each purchase in this scene's list clean up when the UI is destroyed.
        foreach (Purchase p in purchases)
        {
            p.OnDestroy();
        }
    }

    void Update()
    {
        // Runs before the isWrong check, so the banner is requested even while the error panel is
        // up.
        if(!AdsManager.Instance.isOpenBanner) {
            AdsManager.Instance.playBannerAds(AdsManager.BANNER_TYPE_INDEX.BANNER_INDEX0);
        }

        if (isWrong) return; // меню с багом

        // Core.player may not exist yet when Start runs. It is picked up here and the rest of the
        // frame is skipped, so the HUD starts acting one frame later.
        if (player == null)
        {
            player = Core.player;
            return;
        }

        UpdateFrameRate();

        // Each press is read once per frame; the item region and the panel chain below share these
        // flags.
        bool isUse = JoystickManager.GetPressDown("Use");
        bool isInventory = JoystickManager.GetPressDown("Inventory");
        bool isCancel = JoystickManager.GetPressDown("Cancel");
        bool isMap = JoystickManager.GetPressDown("Map");

        #region Предметы
        // Picks one use target near the player. Each IUsable candidate's highlight is cleared
        // first, then the nearest non-combining IUsable under 100 units is chosen. Combining
        // objects are gathered into one OtherCombineInventory instead.
        if (player.nearObjects.Count >= 0 && player.PlayerStates != Player.States.Dead)
        {
            GameObject[] objs = player.nearObjects.ToArray();

            float minDistance = 100;
            IUsable itemMinDistance = null;

            OtherCombineInventory cominbeInventory = new OtherCombineInventory();

            foreach (GameObject obj in objs)
            {
                if (obj != null)
                {
                    IUsable objIUsable = obj.GetComponent<IUsable>();
                    if (objIUsable != null)
                    {
                        // Clearing every highlight here leaves only the chosen target highlighted,
                        // because SetUseButton calls Show(true) on it.
                        objIUsable.Show(false);
                    }

                    float distance = (player.transform.position - obj.transform.position).magnitude;
                    // A candidate counts only while closer than the best single item found so far.
                    // Combining objects do not lower minDistance, and a nearer single item calls
                    // Dispose on the gathered collection.
                    if (distance < minDistance && objIUsable != null)
                    {
                        if (objIUsable.CombineWithOther)
                        {
                            cominbeInventory.AddInventory(obj.GetComponent<ObjectInventory>());
                        }
                        else
                        {
                            itemMinDistance = objIUsable;
                            cominbeInventory.Dispose();
                            minDistance = distance;
                        }
                    }
                }
            }

            // A single item in range always wins over the combined collection. The collection is
            // used only when no single usable item was found.
            if (itemMinDistance != null)
                SetUseButton(itemMinDistance);
            else if (cominbeInventory.inventories.Count > 0)
                SetUseButton(cominbeInventory);
            else
                SetUseButton(null); // Отключить кнопку
        }
        else
        {
            SetUseButton(null); // Отключить кнопку
        }

        // Use fires the current target only on the plain HUD, then calls playPlaqueAds.
        if (isUse && useItem != null && statusHUD == StatusHUD.hud)
        {
            useItem();
            AdsManager.Instance.playPlaqueAds(null, "", AdsManager.PLAQUE_TYPE_INDEX.PLAQUE_INDEX0);
        }
        #endregion Предметы
        #region Вход и выход с инвентаря
        // This else-if chain allows one panel transition per frame, checked in this order.
        // Inventory and Map toggle their panels; Cancel opens settings from the HUD and closes
        // them from settings.
        if (isInventory && statusHUD == StatusHUD.hud)
        {
            AdsManager.Instance.playPlaqueAds(null, "", AdsManager.PLAQUE_TYPE_INDEX.PLAQUE_INDEX0);
            ShowInventory();
        }
        else if (isInventory && statusHUD == StatusHUD.inventoru)
        {
            CloseInventory();
        }
        else if (isCancel && statusHUD == StatusHUD.hud)
        {
            // Cancel that comes from the Escape key quits through ExitGameOut; other Cancel
            // sources open settings.
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                ExitGameOut();
            }
            else
            {
                AdsManager.Instance.playPlaqueAds(null, "", AdsManager.PLAQUE_TYPE_INDEX.PLAQUE_INDEX0);
                ShowSetting();
            }
        }
        else if (isCancel && statusHUD == StatusHUD.setting)
        {
            CloseSetting();
        }
        else if(isMap && statusHUD == StatusHUD.hud)
        {
            statusHUD = StatusHUD.map;
            SetStatusHUD();
        }
        else if (isMap && statusHUD == StatusHUD.map)
        {
            statusHUD = StatusHUD.hud;
            SetStatusHUD();
        }
        #endregion Вход и выход с инвентаря

        // Status roll
        statusRolling.fillAmount = player.statusRolling / 100f;

        // Spawns the damage popups queued since the last frame.
        UpdatePointHUD();
        // Damage anim
        if (damage > 0)
        {
            // Fades at 25 units per second. Example: DamagePlayer(10) adds 20, giving alpha 20/255
            // ≈ 0.08, which reaches 0 after 0.8 s. At 0 the alpha is set exactly to 0 and this
            // block stops running.
            damage -= Time.deltaTime * 25;
            if (damage <= 0) { damage = 0; Color temp = redImage.color; temp.a = 0; redImage.color = temp; }
            else { Color temp = redImage.color; temp.a = (damage / 255); redImage.color = temp; }
        }
    }

    private void UpdateFrameRate()
    {
        // Measured only while timeScale is 1, so paused or slowed time does not skew the reading.
        if (fpsText != null && Time.timeScale == 1f)
        {
            // Exponential moving average with weight 0.1. Example: from 0.02 s with a 0.01 s frame
            // it becomes 0.019 s, shown as Ceil(52.6) = 53.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            float fps = 1.0f / deltaTime;
            fpsText.text = Mathf.Ceil(fps).ToString();
        }
    }

    /// <summary>
    /// Called every Update with the chosen target or null, and acts only while btn_use is false.
    /// Null resets the take icon to white and clears the handler. Otherwise the icon is tinted with
    /// color and Use is routed to obj.Use.
    /// </summary>
    public void SetUseButton(IUsable obj)
    {
        if (!btn_use)
            if (obj == null)
            {
                take.color = Color.white;
                useItem = null;
            }
            else
            {
                take.color = color;
                useItem = new UseItem(obj.Use);
                obj.Show(true);
            }
    }

    public void ShowInventory()
    {
        if (player.PlayerStates == Player.States.Dead) return; // Если игрок мертв - он видет камеру в которую не помещается инвентарь

        statusHUD = StatusHUD.inventoru;
        SetStatusHUD();
        Core.sound.AudioOpen();
        // Opens the Core.pis inventory, then switches the player camera only when Core.player
        // exists.
        Core.pis.inventory.ShowInventory();
        if (Core.player != null)
            Core.player.SetCameraInventory(true);
    }

    public void CloseInventory()
    {
        statusHUD = StatusHUD.hud;
        SetStatusHUD();
        Core.sound.AudioClose();
        // Closes both the inventory and the shop views of MenuGame, not just the panel.
        inventory.GetComponent<MenuGame>().getInventory().Close();
        inventory.GetComponent<MenuGame>().getShop().Close();
        if (Core.player != null)
            Core.player.SetCameraInventory(false);
    }

    public void SetPointHUD(Vector3 vector, float damage)
    {
        // Рандомим позицию вспливашки
        float spread = 1.2f;
        vector += new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), Random.Range(-spread, spread));
        // Converted with Camera.main when queued, so the popup appears at this screen point even
        // if the camera moves before the next Update.
        PointHUD point = new PointHUD(Camera.main.WorldToScreenPoint(vector), damage);
        // Добавляем в список
        if (!points.Contains(point))
            points.Add(point);
    }
    public void UpdatePointHUD()
    {
        if (points != null)
        {
            // StartCoroutine runs ShowPointHUD immediately up to its first yield. ShowPointHUD
            // removes from points only after that yield, so the list is not changed while this
            // loop iterates.
            foreach (PointHUD point in points)
            {
                StartCoroutine(ShowPointHUD(point));
            }
            // Cleared after every coroutine has started, so each queued popup spawns once.
            points.Clear();
        }
    }
    IEnumerator ShowPointHUD(PointHUD pointHUD)
    {
        GameObject temp = pointHUD.Instantiate();
        // Moves the popup up once by deltaTime*60, about one unit at 60 fps; it is not animated
        // afterward.
        temp.transform.position += temp.transform.up * Time.deltaTime * 60;
        // Each popup lives 0.1 s before it is destroyed.
        yield return new WaitForSeconds(0.1f);
        Destroy(temp);
        points.Remove(pointHUD);
    }

    /// <summary>
    /// Like the inventory, this sets statusHUD, applies it, then plays the sound.
    /// </summary>
    public void ShowSetting()
    {
        statusHUD = StatusHUD.setting;
        SetStatusHUD();
        Core.sound.AudioOpen();
    }

    public void CloseSetting()
    {
        statusHUD = StatusHUD.hud;
        SetStatusHUD();
        Core.sound.AudioClose();
    }

    /// <summary>
    /// In the tutorial this marks completion and returns to the start, where the next Start shows
    /// the name input through endTutorial. Otherwise it loads proceduralGenerate.nextFloor.
    /// </summary>
    public void ExitBunker()
    {
        if (Core.tutorial)
        {
            endTutorial = true;
            Core.pis.tutorialCompleted = true;
            Core.gameManager.GoStart();
        }
        else
        {
            Core.gameManager.GoToScene(Core.proceduralGenerate.nextFloor);
        }
    }

    /// <summary>
    /// The online panel replaces the HUD and sets the static pause; CloseOnline restores both.
    /// </summary>
    public void ShowOnline()
    {
        Core.sound.AudioOpen();
        Online.SetActive(true);
        HUD.SetActive(false);
        pause = true;
    }

    public void CloseOnline()
    {
        Core.sound.AudioClose();
        Online.SetActive(false);
        HUD.SetActive(true);
        pause = false;
    }

    public void ShowOops()
    {
        Core.sound.AudioAlarm();
        statusHUD = StatusHUD.oops;
        SetStatusHUD();
        // From the next frame, Update stops processing; only the next GameUI.Start resets isWrong.
        isWrong = true;
        pause = true;
    }

    public void RestartGame()
    {
        Core.gameManager.GoToScene(Core.gameManager.Scene);
    }

    public void ShowWaitingPlayers()
    {
        StartCoroutine(WaitPlayer());
    }

    /// <summary>
    /// Sets pause and shows the panel, then yields once and ends; it does no waiting of its own.
    /// </summary>
    IEnumerator WaitPlayer()
    {
        pause = true;
        waitingPlayer.SetActive(true);
        yield return null;
    }

    public void CloseWaitingPlayers()
    {
        Core.sound.AudioTap();
        // Tells Core.onlineGame to remove the waiting player for the game manager's WaitScene,
        // before hiding the panel and unpausing.
        Core.onlineGame.RemoveWaitingPlayer(Core.gameManager.WaitScene);
        waitingPlayer.SetActive(false);
        pause = false;
    }

    public void DamagePlayer(float _damage)
    {
        // Hits accumulate, so several hits before the fade finishes give a stronger red.
        damage += _damage * 2f;
    }

    /// <summary>
    /// Runs on each inventory opening through SetStatusHUD. Each shop item is found by its path
    /// under Menu/Shop/&lt;tab&gt;/Scroll/Container, and its Price label text is rewritten. Its
    /// button gets a listener that calls the item's component with a fixed index; each lambda
    /// captures its own Transform, so every button keeps its own index. A renamed child makes Find
    /// return null and throws.
    /// </summary>
    public void SetGameUIChange()
    {
        Transform xpPack0 = inventory.transform.Find("Menu").Find("Shop").Find("ShopXP").Find("Scroll").Find("Container").Find("PackItem"); 
        xpPack0.Find("Price").GetComponent<Text>().text = "观看广告获得";
        xpPack0.GetComponent<Button>().onClick.AddListener(()=>xpPack0.GetComponent<BuyBostXP>().AddBoostXP(1));

        Transform xpPack1 = inventory.transform.Find("Menu").Find("Shop").Find("ShopXP").Find("Scroll").Find("Container").Find("PackItem (1)");
        xpPack1.Find("Price").GetComponent<Text>().text = "200金币";
        xpPack1.GetComponent<Button>().onClick.AddListener(()=>xpPack1.GetComponent<BuyBostXP>().AddBoostXP(2));


        Transform xpPack2 = inventory.transform.Find("Menu").Find("Shop").Find("ShopXP").Find("Scroll").Find("Container").Find("PackItem (2)");
        xpPack2.Find("Price").GetComponent<Text>().text = "400金币";
        xpPack2.GetComponent<Button>().onClick.AddListener(()=>xpPack2.GetComponent<BuyBostXP>().AddBoostXP(3));

        Transform xpPack3 = inventory.transform.Find("Menu").Find("Shop").Find("ShopXP").Find("Scroll").Find("Container").Find("PackItem (3)");
        xpPack3.Find("Price").GetComponent<Text>().text = "500金币";
        xpPack3.GetComponent<Button>().onClick.AddListener(()=>xpPack3.GetComponent<BuyBostXP>().AddBoostXP(4));

        Transform coinsPack0 = inventory.transform.Find("Menu").Find("Shop").Find("ShopCoins").Find("Scroll").Find("Container").Find("PackItem");
        coinsPack0.Find("Price").GetComponent<Text>().text = "观看视频获得";
        // Coin packs pass 0 to 3, while the XP and defibrillator packs pass 1 to 4.
        coinsPack0.GetComponent<Button>().onClick.AddListener(()=>coinsPack0.GetComponent<BuyCoins>().AddCoins( 0));

        Transform coinsPack1 = inventory.transform.Find("Menu").Find("Shop").Find("ShopCoins").Find("Scroll").Find("Container").Find("PackItem (1)");
        coinsPack1.Find("Price").GetComponent<Text>().text = "观看视频获得";
        coinsPack1.GetComponent<Button>().onClick.AddListener(()=>coinsPack1.GetComponent<BuyCoins>().AddCoins( 1));

        Transform coinsPack2 = inventory.transform.Find("Menu").Find("Shop").Find("ShopCoins").Find("Scroll").Find("Container").Find("PackItem (2)");
        coinsPack2.Find("Price").GetComponent<Text>().text = "观看视频获得";
        coinsPack2.GetComponent<Button>().onClick.AddListener(()=>coinsPack2.GetComponent<BuyCoins>().AddCoins( 2));

        Transform coinsPack3 = inventory.transform.Find("Menu").Find("Shop").Find("ShopCoins").Find("Scroll").Find("Container").Find("PackItem (3)");
        coinsPack3.Find("Price").GetComponent<Text>().text = "观看视频获得";
        coinsPack3.GetComponent<Button>().onClick.AddListener(()=>coinsPack3.GetComponent<BuyCoins>().AddCoins( 3));

        Transform defibrillatorPack0 = inventory.transform.Find("Menu").Find("Shop").Find("ShopDefebrilator").Find("Scroll").Find("Container").Find("PackItem");
        defibrillatorPack0.Find("Price").GetComponent<Text>().text = "观看广告获得";
        defibrillatorPack0.GetComponent<Button>().onClick.AddListener(()=>defibrillatorPack0.GetComponent<BuyDefibrillator>().AddDefibrillator( 1));

        Transform defibrillatorPack1 = inventory.transform.Find("Menu").Find("Shop").Find("ShopDefebrilator").Find("Scroll").Find("Container").Find("PackItem (1)");
        defibrillatorPack1.Find("Price").GetComponent<Text>().text = "观看广告获得";
        defibrillatorPack1.GetComponent<Button>().onClick.AddListener(()=>defibrillatorPack1.GetComponent<BuyDefibrillator>().AddDefibrillator( 2));

        Transform defibrillatorPack2 = inventory.transform.Find("Menu").Find("Shop").Find("ShopDefebrilator").Find("Scroll").Find("Container").Find("PackItem (2)");
        defibrillatorPack2.Find("Price").GetComponent<Text>().text = "200金币";
        defibrillatorPack2.GetComponent<Button>().onClick.AddListener(()=>defibrillatorPack2.GetComponent<BuyDefibrillator>().AddDefibrillator( 3));

        Transform defibrillatorPack3 = inventory.transform.Find("Menu").Find("Shop").Find("ShopDefebrilator").Find("Scroll").Find("Container").Find("PackItem (3)");
        defibrillatorPack3.Find("Price").GetComponent<Text>().text = "500金币";
        defibrillatorPack3.GetComponent<Button>().onClick.AddListener(()=>defibrillatorPack3.GetComponent<BuyDefibrillator>().AddDefibrillator( 4));

        
        Transform casePack0 = inventory.transform.Find("Menu").Find("Shop").Find("ShopCase").Find("Scroll").Find("Container").Find("PackItem");
        casePack0.Find("Price").GetComponent<Text>().text = "500金币";
        // Case packs pass the component's AddPack method directly, so no index is involved.
        casePack0.GetComponent<Button>().onClick.AddListener(casePack0.GetComponent<PackItems>().AddPack);

        Transform casePack1 = inventory.transform.Find("Menu").Find("Shop").Find("ShopCase").Find("Scroll").Find("Container").Find("PackItem (1)");
        casePack1.Find("Price").GetComponent<Text>().text = "500金币";
        casePack1.GetComponent<Button>().onClick.AddListener(casePack1.GetComponent<PackItems>().AddPack);

        Transform casePack2 = inventory.transform.Find("Menu").Find("Shop").Find("ShopCase").Find("Scroll").Find("Container").Find("PackItem (2)");
        casePack2.Find("Price").GetComponent<Text>().text = "500金币";
        casePack2.GetComponent<Button>().onClick.AddListener(casePack2.GetComponent<PackItems>().AddPack);

        Transform casePack3 = inventory.transform.Find("Menu").Find("Shop").Find("ShopCase").Find("Scroll").Find("Container").Find("PackItem (3)");
        casePack3.Find("Price").GetComponent<Text>().text = "500金币";
        casePack3.GetComponent<Button>().onClick.AddListener(casePack3.GetComponent<PackItems>().AddPack);
        Transform casePack4 = inventory.transform.Find("Menu").Find("Shop").Find("ShopCase").Find("Scroll").Find("Container").Find("PackItem (4)");
        casePack4.Find("Price").GetComponent<Text>().text = "500金币";
        casePack4.GetComponent<Button>().onClick.AddListener(casePack4.GetComponent<PackItems>().AddPack);
    }

    /// <summary>
    /// Quitting is handed to AdsManager.exitGame.
    /// </summary>
    public void ExitGameOut() { AdsManager.Instance.exitGame(); }
    /// <summary>
    /// Tint for the take icon while a use target is set; SetUseButton reverts it to white when
    /// there is none.
    /// </summary>
    public Color color = Color.blue;

    public void Awake()
    {
    }

    public void ShowLeaderboardUI()
    {
        TORVOROSocialPlatforms.ShowLeaderboardUI();
    }
    public void ShowAchievmentsUI()
    {
        TORVOROSocialPlatforms.ShowAchievmentsUI();
    }

    /// <summary>
    /// In the tutorial, the level-up is handed to Core.tutorial. Otherwise the banner is shown with
    /// its text set, and DisableLevelMenu hides it after 5 seconds.
    /// </summary>
    public void LevelUp()
    {
        if(Core.tutorial)
        {
            Core.tutorial.LevelUp();
        }
        else
        {
            LevelUpMenu.SetActive(true);
            LevelUpMenu.transform.Find("Text").Find("Text").gameObject.GetComponent<Text>().text = "等级提升！";
            StartCoroutine(DisableLevelMenu());
        }
    }

    IEnumerator DisableLevelMenu()
    {
        yield return new WaitForSeconds(5);
        LevelUpMenu.SetActive(false);
    }

}
