/*
 * Runs one game scene around a single saved GameData object. Start loads it from PlayerPrefs JSON,
 * fits its arrays to the scene's shop, poster, figure and event counts, applies the time spent
 * away to every running timer, and sets lighting, quality, orientation and music. Update then
 * counts those timers down each frame, and OnGUI draws the badges, door icons, menus and one
 * shared message window. That window is driven by helpText, helpTextOption and windowY, which most
 * methods rewrite. Pause, disable and quit all go through OnApplicationQuit, which saves,
 * schedules notifications and feeds the gradual Purchase and Sync coroutines' results into
 * storage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Advertisements;
using Assets.SimpleAndroidNotifications;

[Serializable]
public class Cont : MonoBehaviour {
    #region Пропечки
    /// <summary>
    /// Index 0 is the daytime set and index 1 the night set; cTime indexes this array everywhere,
    /// so it needs at least two entries.
    /// </summary>
    public Times[] times;
    public MenuAction[] menuButtons;
    public ActionEvents[] actionEvents;
    /// <summary>
    /// Replaced wholesale by JsonUtility in Start when a save exists and written back by Save;
    /// almost every method reads or mutates it directly.
    /// </summary>
    public GameData data;
    public Player player;
    public GameObject[] highLevelGraphics;
    public GameObject[] otherLevelGraphics;
    /// <summary>
    /// Assigned first thing in Start; OnApplicationQuit refuses to save while it is still null.
    /// </summary>
    [System.NonSerialized] public static Cont use;
    bool save;
    public Renderer windowRenderer;
    public bool guiStat;
    /// <summary>
    /// Only the alpha is animated, by GUIStat, between 0 and 1.
    /// </summary>
    public Color guiColor = new Color(1, 1, 1, 0);
    /// <summary>
    /// Set every Update from the lamp and night-vision state and multiplied into GUI tint and menu
    /// button text colour.
    /// </summary>
    public Color currectColor;
    /// <summary>
    /// Screen point computed by GUICurrent; OnGUI stacks the door icons from it.
    /// </summary>
    public Vector2 cCurrect;
    public int customGUI;
    /// <summary>
    /// 0 selects the day set and 1 the night set; a value of -1 set in the inspector makes Start
    /// work it out from the clock.
    /// </summary>
    public int cTime = 0;
    public Renderer cloud;
    /// <summary>
    /// One eighth of the screen height, recomputed each Update, and the unit for every GUI
    /// rectangle and font size.
    /// </summary>
    [System.NonSerialized] public static float guiX;
    public GUISkin skin;
    public GUISkin skinTr;
    /// <summary>
    /// Slot 0 is the title and slot 1 the body of the central window; an empty title means no
    /// window is open.
    /// </summary>
    public string[] helpText;
    //Action
    string cActionName;
    string cActionAbout;
    public GUIStyle TextStyle = new GUIStyle();
    //Plakaty
    public Poster[] posters;
    /// <summary>
    /// Image index being placed, or -1 when poster placement mode is off; OnGUI shows the placement
    /// buttons while it is set.
    /// </summary>
    public int cPoster = -1;
    /// <summary>
    /// Slot the player tapped through PosterClick during placement, -1 until one is tapped.
    /// </summary>
    private int cPosterPlace = -1;
    /// <summary>
    /// Slot that already showed the chosen image when placement began, so the remove button can
    /// clear it.
    /// </summary>
    private int oldPosterPlace = -1;
    //Figures
    public int cFigure = -1;
    private int cFigurePlace = -1;
    public Figure[] figures;
    public Sprite[] figureSprites;
    //Others
    public Door door;
    public lampTurn lTurn;
    public PC pc;
    public bed bed;
    public AudioSource a;
    public cat catObject;
    public GameObject aquarium;
    // Eat
    public int[] eatPrices;
    public GameObject[] eatObj;
    public GameObject eatBag;
    // Подушки
    public Texture[] pillowTex;
    public GameObject[] pillows;
    public GameObject pillowArm;
    public float[] pillowCoof;
    // Прибор ночного видения
    public Component nightVision;
    public Light nightVisionLight;
    public Texture[] guiTex;
    // Сонность
    public bool sleepStat;
    /// <summary>
    /// Toggled by the night button in OnGUI and forced off by Update whenever the lamp is on.
    /// </summary>
    private bool nvStat;
    // Menu & shop
    public bool menu;
    public bool shop;
    // Loaded
    public bool loaded;
    /// <summary>
    /// While true, resuming the app does not reload the scene.
    /// </summary>
    private bool ignorePause;
    // Особые объекты
    public GameObject[] specialObjects;
    #endregion
    // Button Settings
    public bool bigOptionButton;
    public bool blockButton;
    public MainEvent[] tutorial;
    // Test save
    public string testSave;
    //Окна
    private bool buttonClick;
    /// <summary>
    /// Set after a successful save and cleared at the end of each Update, so several pause, disable
    /// or quit callbacks in one frame save only once.
    /// </summary>
    private bool cSave;
    /// <summary>
    /// Money still owed to data.money by running Purchase coroutines; positive means a charge,
    /// negative a credit. Save flushes any remainder at once.
    /// </summary>
    private int cPurchase;
    private bool snowStat = false;
    /// <summary>
    /// Latest 0 to 0.1 ping-pong value of the door shake, reused by OnGUI to shake the knock icon.
    /// </summary>
    private float knockPingPong;
    /// <summary>
    /// Set when a loan timer runs out so Loan's settlement runs once and DoorOpen knows to pay out.
    /// </summary>
    private bool loanEnd;
    /// <summary>
    /// Indices of the open menu level and sub-level, -1 when that level is closed; Back clears the
    /// deepest one first.
    /// </summary>
    private int submenu = -1;
    private int submenu2 = -1;
    /// <summary>
    /// Buttons shown under the central window. Update allows the back key only while this is the
    /// same array object as defaultOption, unless the menu or backButton is active.
    /// </summary>
    private ChildEvent[] helpTextOption;
    public ChildEvent[] defaultOption;
    /// <summary>
    /// The active shop order with the least time left, picked again each Update; a fresh Item
    /// counts as no order.
    /// </summary>
    private Item cOrder = new Item();
    /// <summary>
    /// x is the target height of the centre window and y its animated height; content is drawn only
    /// once they are equal.
    /// </summary>
    private Vector2 windowY;
    private int tutorialNum = -1;
    /// <summary>
    /// 1 shows a player-name field, 2 a cat-name field, and 3 to 5 the sync login, password and
    /// new-password fields.
    /// </summary>
    private int selectName;
    /// <summary>
    /// Row count handed to GetWindowSize; 4 is the default and the minimum height.
    /// </summary>
    private int windowSize = 4;
    private Texture cTex;
    private string[] allLang;
    public Font[] fonts;
    float fontCoof = 1;
    private bool backButton;
    private bool backStat;
    //порядок экранов
    public ScreenOrientation[] orientations;
    private int levelGraphics;
    private int cOrient;
    private bool push;
    private int deadReason;
    //Патчноуты
    public string whatsNew;
    //Sync
    private WWW www;
    /// <summary>
    /// Four slots: login, password, last server reply and new password. Save joins them with ';'
    /// and Start splits them back.
    /// </summary>
    private string[] syncLog;
    public string server = "http://game.example/simulator/sync/";
    /// <summary>
    /// Prevents a second upload from starting while one is in flight or in its one-second cooldown.
    /// </summary>
    private bool csync;
    /// <summary>
    /// Key bytes for Crypt and Decrypt; iv below is the matching initialisation vector.
    /// </summary>
    private byte[] key = Encoding.UTF8.GetBytes("CHANGEME");
    private byte[] iv = Encoding.UTF8.GetBytes("CHANGEIV");
    #region Start and daily
    /// <summary>
    /// Runs as a coroutine so the daily gift and music start only after the first frame ends;
    /// everything above the yield runs in the first frame.
    /// </summary>
    public virtual IEnumerator Start() {
        Caching.CleanCache();
        use = this;
        Application.targetFrameRate = 60;
        AdInitialize();
        SetOption(null);
        ResetFont();
        // A middle band of time[1] gets one texture pair; values outside it get the other pair and
        // set snowStat, which keeps the cloud visible and scrolling down.
        if (TimeCont.use.time[1] > 59 && TimeCont.use.time[1] < 335) {
            cloud.material.SetTexture("_MainTex", guiTex[13]);
            times[0].winMaterial.SetTexture("_MainTex", guiTex[11]);
        } else {
            cloud.material.SetTexture("_MainTex", guiTex[8]);
            times[0].winMaterial.SetTexture("_MainTex", guiTex[12]);
            snowStat = true;
        }
        // Quality defaults to level 1 when no preference was stored.
        if (PlayerPrefs.HasKey("levelGraphics")) {
            levelGraphics = PlayerPrefs.GetInt("levelGraphics");
        } else {
            levelGraphics = 1;
        }
        SetGraphics();
        GraphicsButtonText();
        // OrientationScreen
        cOrient = PlayerPrefs.GetInt("orientation");
        ChangeOrientation(0);
        //время суток
        if (cTime == -1) {
            Vector2[] hours = new Vector2[] {new Vector2(times[0].hours.x, 0), new Vector2(times[0].hours.y, 0)};
            int i = 0;
            while (i < hours.Length) {
                //час
                if (TimeCont.use.time[1] < 173) { //весна (до осени)
                    hours[i].y += TimeCont.use.time[1] + 10; 
                } else if (TimeCont.use.time[1] < 356) { //лето (до зимы)
                    hours[i].y += 356 - TimeCont.use.time[1];
                } else { //зима (до конца года)
                    hours[i].y += TimeCont.use.time[1] - 356;
                }
                hours[i].y *= 2;
                if (i == 0) { //восход или закат
                    hours[i].y *= -1;
                }
                while (hours[i].y >= 60) { //если больше часов чем есть в сутках
                    hours[i].x += 1;
                    hours[i].y -= 60;
                }
                while (hours[i].y < 0) { //если меньше часов чем есть в сутках
                    hours[i].x -= 1;
                    hours[i].y += 60;
                }
                i++;
            }
            // Day is chosen only if time[2] lies between the two hour bounds inclusive; minutes in
            // time[3] matter only when the hour equals a bound.
            if (hours[0].x <= TimeCont.use.time[2] && hours[1].x >= TimeCont.use.time[2]
                && (hours[0].x != TimeCont.use.time[2] || hours[0].y <= TimeCont.use.time[3])
                && (hours[1].x != TimeCont.use.time[2] || hours[1].y >= TimeCont.use.time[3])) {
                SetTime(0);
            } else {
                SetTime(1);
            }
        } else {
            SetTime(cTime);
        }
        // Загрузка данных
        string search = PlayerPrefs.GetString("pl");
        // A non-empty testSave from the inspector takes the place of the stored save.
        if (testSave != string.Empty) {
            search = testSave;
        }
        if (search != string.Empty) {
            // The stored JSON replaces the whole inspector-built object; an empty string keeps the
            // inspector defaults and marks a first run.
            data = (GameData)JsonUtility.FromJson(search, typeof(GameData));
            Debug.Log(search);
            loaded = true;
        }
        if (PlayerPrefs.HasKey("sync")) {
            syncLog = PlayerPrefs.GetString("sync").Split(';');
        }
        // Each stored array is passed to RestoreScript.Restore with the count the scene defines,
        // because the later loops index data.shop, data.figures and data.events by pc.item,
        // figures and the event list.
        data.pillowTimer = RestoreScript.Restore(data.pillowTimer, pc.item[0].item.Length);
        data.shop = RestoreScript.Restore(data.shop, pc.item.Length);
        int i1 = 0;
        while (i1 < data.shop.Length) {
            data.shop[i1].items = RestoreScript.Restore(data.shop[i1].items, pc.item[i1].item.Length);
            i1++;
        }
        data.posters = RestoreScript.Restore(data.posters, pc.item[1].item.Length);
        // A save without figures gets an empty array before it reaches Restore.
        if (data.figures == null) {
            data.figures = new int[0];
        }
        data.figures = RestoreScript.Restore(data.figures, figures.Length);
        data.events = RestoreScript.Restore(data.events, GetComponent<EventsCont>().events.Length);
        // Shop 3 item 0 is marked owned on every load.
        data.shop[3].items[0].stat = true;
        // GetSleepStat reads lampStat[0] and [1], so a missing or empty array is recreated with
        // two entries.
        if (data.lampStat == null || data.lampStat.Length == 0) {
            data.lampStat = new bool[2];
            Debug.Log("lampStat Restored");
        }
        // First run only: products whose save counter is above zero are granted through Donate
        // without reload, then the tutorial starts.
        if (search == string.Empty) {
            int i = 0;
            while (i < Purchaser.use.products.Length) {
                if (Purchaser.use.products[i].save > 0) {
                    Donate(Purchaser.use.products[i].donateNum, false);
                    Debug.Log(Purchaser.use.products[i].name);
                }
                i++;
            }
            Tutorial();
        }
        //Установка значений
        catObject.gameObject.SetActive(data.cat);
        // The lamp is lit only at night, and on a first run it is lit even though data.lamp is
        // still false.
        lTurn.Lamp((data.lamp || !loaded) && cTime == 1);
        // The time spent away is taken off the food timer, which is clamped to 0..600 (600 is
        // where EatYes starts it), so a negative difference cannot lengthen it.
        if (data.eat.order) {
            data.eat.timer -= TimeCont.use.diffInSeconds;
            if (data.eat.timer < 0) {
                data.eat.timer = 0;
            }
            if (data.eat.timer > 600) {
                data.eat.timer = 600;
            }
        }
        // Same offline catch-up for each shop order, capped at that category's leadTime.
        i1 = 0;
        while (i1 < data.shop.Length) {
            int i2 = 0;
            while (i2 < data.shop[i1].items.Length) {
                if (data.shop[i1].items[i2].order) {
                    data.shop[i1].items[i2].timer -= TimeCont.use.diffInSeconds;
                    if (data.shop[i1].items[i2].timer < 0) {
                        data.shop[i1].items[i2].timer = 0;
                    }
                    if (data.shop[i1].items[i2].timer > pc.item[i1].leadTime) {
                        data.shop[i1].items[i2].timer = pc.item[i1].leadTime;
                    }
                }
                i2++;
            }
            i1++;
        }
        // Loan time is only reduced here; Update and Loan settle it once it reaches zero.
        if (data.loan.num != 0) {
            data.loan.timer -= TimeCont.use.diffInSeconds;
        }
        eatObj[data.cEat].SetActive(data.eat.stat);
        // data.pillow is one-based with 0 meaning none; an equipped pillow that is no longer owned
        // is unequipped.
        if (data.pillow > 0 && data.shop[0].items[data.pillow - 1].stat == false) {
            data.pillow = 0;
        }
        PosterReset();
        PillowReset();
        FiguresReset();
        // Action 3 is the sleeping action elsewhere in this class, so time slept while away counts
        // toward the pillow's one-day turn limit in PillowRotate.
        if (data.action == 3 && data.pillow != 0) {
            data.pillowTimer[data.pillow - 1] += TimeCont.use.diffInSeconds;
        }
        aquarium.SetActive(data.shop[4].items[0].stat);
        GetSleepStat();
        //Если в специальные даты
        specialObjects[0].SetActive(TimeCont.use.time[1] >= 301 && TimeCont.use.time[1] <= 305);
        specialObjects[1].SetActive(TimeCont.use.time[1] <= 7 || TimeCont.use.time[1] >= 357);
        specialObjects[2].SetActive(data.coffeeMachine);
        //Покупки
        if (Purchaser.use.IsInitialized()) {
            StartCoroutine(Purchaser.use.GetProduct());
        } else {
            Purchaser.use.InitializePurchasing(true);
        }
        //Убираем читы для не работников
        menuButtons[4].hide = !Application.isEditor; 
        menuButtons[6].hide = Localization.use.saveName != "Русский";
        menuButtons[2].submenu[4].hide = Application.platform != RuntimePlatform.IPhonePlayer;
        menuButtons[0].submenu[5].submenu[2].hide = Application.platform != RuntimePlatform.Android;
        actionEvents[5].@event.answer[0].name = Localization.GetText(188) + Space() + "10₽";
        actionEvents[7].@event.text = Localization.GetText(199) + "\n" + Localization.GetText(216);
        actionEvents[13].@event.text = Localization.GetText(233) + "\n" + Localization.GetText(241);
        //Убираем окно при смерти
        if (data.d > 0) {
            Donate(data.d, false);
            data.d = 0;
        }
        //Sanity Check
        if (data.nootrop < 0) {
            data.nootrop = 0;
        }
        cActionName = string.Empty;
        //Пуш уведомление
        push = PlayerPrefs.GetInt("push") == 1;
        if (push) {
            Push(3);
        }
        yield return new WaitForEndOfFrame();
        // The gift needs a loaded save and a living player, and runs after the first frame has
        // finished.
        if (loaded && !player.dead) {
            GiftEveryDay();
        }
        //Свет и звук
        if (PlayerPrefs.HasKey("sound") == false) {
            Sound();
        } else if (PlayerPrefs.GetInt("sound") == 1) {
            a.Play();
        }
        //Сообщение о патчноуте
        if (Localization.use.saveName == "Русский" && PlayerPrefs.GetString("version") != Application.version && PlayerPrefs.HasKey("pl")) {
            helpText[0] = "Что нового";
            helpText[1] = string.Format(whatsNew, "\n");
            windowSize = 6;
            if (!PlayerPrefs.HasKey("version") && data.shop[2].items[1].stat) { // изменения 1.6.98 из-за бага с кошачьим туалетом
                StartCoroutine(Purchase(-20000));
            }
            PlayerPrefs.SetString("version", Application.version);
        } 
    }
    /// <summary>
    /// Rewards consecutive days. If time[1] moved forward by exactly one, the streak grows and
    /// wraps from 11 back to 1, and the payout is 25 + 25 × streak, so day 3 gives 100 and day 10
    /// gives 275. Every third day also adds one nootrop. Any other change resets the streak to 0
    /// without a reward.
    /// </summary>
    public virtual void GiftEveryDay() {
        if (TimeCont.use.time[1] != TimeCont.use.oldTime[1]) {
            if (TimeCont.use.time[1] == TimeCont.use.oldTime[1] + 1) {
                data.giftNum++;
                if (data.giftNum > 10) {
                    data.giftNum = 1;
                }
                int m = 25 + data.giftNum * 25;
                helpText[0] = Localization.GetText(201) + ": " + data.giftNum;
                helpText[1] = Localization.GetText(202) + "\n";
                if (data.giftNum % 3 == 0) {
                    helpText[1] += Localization.GetText(205) + "\n";
                    data.nootrop++;
                }
                helpText[1] += string.Format(Localization.GetText(203), m);
                if (data.giftNum % 3 != 0) {
                    helpText[1] += "\n" + Localization.GetText(204);
                }
                StartCoroutine(Purchase(-m));
            } else {
                data.giftNum = 0;
            }
        }
    }
    /// <summary>
    /// Picks the GUI font and a size factor per language; Update multiplies font sizes by fontCoof.
    /// A language not listed keeps the previous font and factor.
    /// </summary>
    public virtual void ResetFont() {
        if (Localization.use.saveName == "Русский" || Localization.use.saveName == "English") {
            TextStyle.font = fonts[0];
            fontCoof = 1;
        } else if (Localization.use.saveName == "German") {
            TextStyle.font = fonts[1];
            fontCoof = 0.8f;
        } else if (Localization.use.saveName == "Japanese") {
            TextStyle.font = fonts[2];
            fontCoof = 0.9f;
        }
        skin.font = TextStyle.font;
        skinTr.font = TextStyle.font;
    }
    #endregion
    /// <summary>
    /// Activates the lights and objects of set v only, and none of them at graphics level 0. It
    /// then applies that set's ambient colour and window material. The lamp goes off by day and on
    /// at night unless cAction2 is 3. The cloud stays visible at night or in snow.
    /// </summary>
    public virtual void SetTime(int v) {
        cTime = v;
        int i = 0;
        while (i < times.Length) {
            int j = 0;
            while (j < times[i].lights.Length) {
                times[i].lights[j].gameObject.SetActive(i == v && levelGraphics != 0);
                j++;
            }
            int j2 = 0;
            while (j2 < times[i].objs.Length) {
                times[i].objs[j2].SetActive(i == v && levelGraphics != 0);
                j2++;
            }
            i++;
        }
        RenderSettings.ambientLight = times[v].dirLight;
        windowRenderer.material = times[v].winMaterial;
        if (v == 0) {
            lTurn.Lamp(false);
        } else if (player.cAction2 != 3) {
            lTurn.Lamp(true);
        }
        cloud.gameObject.SetActive(v == 1 || snowStat);
    }
    #region Графика
    /// <summary>
    /// Level 2 shows the high-quality objects and hides the alternatives; levels 0 and 1 do the
    /// reverse.
    /// </summary>
    public virtual void SetGraphics() {
        int i = 0;
        GameObject[] g = highLevelGraphics;
        while (i < g.Length) { // аура, отражение, высокое качество
            g[i].SetActive(levelGraphics == 2);
            i++;
        }
        int j = 0;
        GameObject[] h = otherLevelGraphics;
        while (j < h.Length) { // аура, отражение, высокое качество
            h[j].SetActive(levelGraphics != 2);
            j++;
        }
        QualitySettings.SetQualityLevel(levelGraphics);
    }
    /// <summary>
    /// Cycles the level 0 → 1 → 2 → 0 and stores it. SetTime is reapplied because its lights and
    /// objects depend on the level.
    /// </summary>
    public virtual void ChangeGraphics() {
        if (levelGraphics < 2) {
            levelGraphics++;
        } else {
            levelGraphics = 0;
        }
        PlayerPrefs.SetInt("levelGraphics", levelGraphics);
        QualitySettings.SetQualityLevel(levelGraphics);
        SetGraphics();
        SetTime(cTime);
        GraphicsButtonText();
    }
    public virtual void GraphicsButtonText() {
        // QualitySettings.names is indexed by levelGraphics, so the project needs at least three
        // quality levels.
        menuButtons[0].submenu[5].submenu[1].name = Localization.GetText(223) + ":" + Space() + QualitySettings.names[levelGraphics];
    }
    /// <summary>
    /// Steps through orientations, wrapping past the end to 0, and stores the choice only when
    /// stepping forward. Entry 0 gets a fixed label; the others show the enum name of
    /// Screen.orientation.
    /// </summary>
    public virtual void ChangeOrientation(int v) {
        cOrient += v;
        if (cOrient >= orientations.Length) {
            cOrient = 0;
        }
        if (v > 0) {
            PlayerPrefs.SetInt("orientation", cOrient);
        }
        Screen.orientation = orientations[cOrient];
        menuButtons[0].submenu[5].submenu[2].name = Localization.GetText(228) + ":" + Space();
        if (cOrient == 0) {
            menuButtons[0].submenu[5].submenu[2].name += "自动旋转";
        } else {
            menuButtons[0].submenu[5].submenu[2].name += Screen.orientation;
        }
    }
    #endregion
    #region Пропечки2
    public virtual void Update() {
        // Integer division happens before the float conversion, so heights of 1000 and 1007 both
        // give 125.
        guiX = Screen.height / 8;
        // Высота окна
        {
            // The window grows at 25 guiX per second and shrinks at 10; with guiX 125 it grows
            // 3125 pixels a second.
            float v;
            if (windowY.x > windowY.y) {
                v = 25;
            } else {
                v = 10;
            }
            windowY.y = Mathf.MoveTowards(windowY.y, windowY.x, guiX * Time.deltaTime * v);
        }
        GetSleepStat();
        guiStat = helpText[0] == string.Empty && !menu && !shop;
        // Base size 25 at guiX 100 scaled by the language factor: guiX 125 with factor 0.8 gives
        // 25.
        TextStyle.fontSize = (int)(25 * fontCoof * guiX / 100);
        skin.button.fontSize = (int)(23 * fontCoof * guiX / 100);
        skin.label.fontSize = skin.button.fontSize;
        skin.box.fontSize = skin.button.fontSize;
        //Кнопка назад
        backStat = (helpTextOption == defaultOption || menu || backButton) && !player.dead;
        // Escape acts like the back button, except that in the shop without the menu it steps back
        // inside the shop.
        if (backStat && Input.GetKeyDown(KeyCode.Escape)) {
            if (!shop || menu) {
                Back();
            } else {
                pc.ShopBack();
            }
        }
        // Clouds drift 0.05 texture widths a second and wrap at 1; in snow they also fall 0.3 a
        // second and wrap vertically.
        if (cTime == 1 || snowStat) {
            Vector2 cloudOffset = cloud.material.mainTextureOffset;
            cloudOffset.x += Time.deltaTime * 0.05f;
            cloud.material.mainTextureOffset = cloudOffset;
            if (cloud.material.mainTextureOffset.x > 1) {
                cloud.material.mainTextureOffset = new Vector2(0, cloud.material.mainTextureOffset.y);
            }
            if (snowStat) {
                cloudOffset = cloud.material.mainTextureOffset;
                cloudOffset.y += Time.deltaTime * 0.3f;
                cloud.material.mainTextureOffset = cloudOffset;
                if (cloud.material.mainTextureOffset.y > 1) {
                    cloud.material.mainTextureOffset = new Vector2(cloud.material.mainTextureOffset.x, 0);
                }
            }
        }
        // The night-vision component takes nvStat before the lamp check below resets it, so
        // turning the lamp on disables it on the next frame.
        if (cTime == 1) {
            (nightVision as MonoBehaviour).enabled = nvStat;
            nightVisionLight.enabled = nvStat;
            if (data.lamp) {
                TextStyle.normal.textColor = new Color(0.9f, 0.9f, 0.9f);
                currectColor = new Color(0.85f, 0.85f, 0.85f);
                nvStat = false;
            } else if (nvStat) {
                TextStyle.normal.textColor = new Color(0.8f, 0.8f, 0.8f);
                currectColor = new Color(0, 1, 0);
            } else {
                TextStyle.normal.textColor = new Color(0.7f, 0.7f, 0.7f);
                currectColor = new Color(0.65f, 0.65f, 0.65f);
            }
        } else {
            TextStyle.normal.textColor = Color.white;
            currectColor = TextStyle.normal.textColor;
        }
        // Window parallax: offset = 0.2 − (camera x + 3.75) / 35, so the offset is 0.2 at x =
        // −3.75 and 0 at x = 3.25.
        if (CameraCont.use.scrollStat) {
            float winOffs = (0.2f - ((CameraCont.use.transform.position.x + 3.75f) / 35));
            times[cTime].winMaterial.mainTextureOffset = new Vector2(winOffs, times[cTime].winMaterial.mainTextureOffset.y);
        } else {
            times[cTime].winMaterial.mainTextureOffset = new Vector2(0, times[cTime].winMaterial.mainTextureOffset.y);
        }
        //Выделение кнопки меню
        if (menu) {
            if (push) {
                menuButtons[0].submenu[5].submenu[0].textColor = Color.green;
            } else {
                menuButtons[0].submenu[5].submenu[0].textColor = Color.white;
            }
            if (data.autoMode) {
                menuButtons[0].submenu[3].textColor = Color.green;
            } else {
                menuButtons[0].submenu[3].textColor = Color.white;
            }
            if (a.isPlaying) {
                menuButtons[0].submenu[0].textColor = Color.green;
            } else {
                menuButtons[0].submenu[0].textColor = Color.white;
            }
        }
        //Заказ еды
        if (data.eat.order && data.eat.timer > 0) {
            data.eat.timer -= Time.deltaTime;
        }
        // The door shakes while a door event waits; the z offset swings between 0 and −0.01.
        if (data.doorEvent != 0) {
            knockPingPong = Mathf.PingPong(Time.time, 0.1f);
            float knockPos = -knockPingPong * 0.1f;
            Vector3 knockVector = door.transform.localPosition;
            knockVector.z = knockPos;
            door.transform.localPosition = knockVector;
        }
        //Кредит
        if (data.loan.num != 0) {
            // When a loan's time runs out Loan settles it once; loanEnd stops repeats until
            // DoorOpen clears it.
            if (data.loan.timer > 0) {
                data.loan.timer -= Time.deltaTime;
            } else if (loanEnd == false) {
                Loan();
            }
        }
        if (data.speedTime > 0) {
            data.speedTime -= Time.deltaTime;
        }
        //заказы
        {
            int i = 0;
            while (i < data.shop.Length) {
                int j = 0;
                while (j < data.shop[i].items.Length) {
                    if (data.shop[i].items[j].order) {
                        if (data.shop[i].items[j].timer > 0) {
                            data.shop[i].items[j].timer -= Time.deltaTime;
                        } else {
                            data.shop[i].items[j].timer = 0;
                        }
                        if (data.shop[i].items[j].timer < cOrder.timer || (!cOrder.order && cOrder.timer == 0)) {
                            cOrder = data.shop[i].items[j];    
                        }
                    }
                    j++;
                }
                i++;
            }
        }
        //Спящая подушка
        if (player.cAction2 == 3 && data.pillow != 0) {
            data.pillowTimer[data.pillow - 1] += Time.deltaTime;
        }
        // While the player is dead, the death window reopens whenever no other window is showing.
        if (player.dead && helpText[0] == string.Empty) {
            Dead(deadReason, false);
        }
        cSave = false;
    }
    public virtual void GetSleepStat() {
        // && binds tighter than ||: sleepy by day with the window closed, or at night with the
        // lamp off unless the current action's lampStat entry (action 3 uses [0], action 2 uses
        // [1]) is set.
        sleepStat = !data.windowOpen && cTime == 0 || cTime == 1 && !data.lamp && !(player.cAction == 3 && data.lampStat[0] || player.cAction == 2 && data.lampStat[1]);
    }
    /// <summary>
    /// Fades the GUI alpha at 5 per second, about 0.2 s end to end. player.guiStat turns on when a
    /// fade-in starts but turns off only after a fade-out finishes.
    /// </summary>
    public virtual IEnumerator GUIStat(bool v) {
        if (v) {
            player.guiStat = true;
        }
        while (guiColor.a < 1 && v == true) {
            guiColor.a += Time.deltaTime * 5;
            yield return new WaitForEndOfFrame();
        }
        while (guiColor.a > 0 && v == false) {
            guiColor.a -= Time.deltaTime * 5;
            yield return new WaitForEndOfFrame();
        }
        player.guiStat = v;
    }
    /// <summary>
    /// Splits seconds into whole days, hours and minutes and lists the non-zero ones; seconds
    /// appear only when all three are zero. 90061 gives 1 day, 1 hour, 1 minute; 45 gives 45
    /// seconds. The null start string concatenates as empty.
    /// </summary>
    public virtual string TextTimer(float v) {
        string t = null;
        float day = Mathf.Floor(v / 60 / 60 / 24);
        float hour = Mathf.Floor(v / 60 / 60 - day * 24);
        float minit = Mathf.Floor(v / 60 - hour * 60 - day * 24 * 60);
        bool s = false;
        if (day > 0) {
            t += day + Space() + TextCase(day, Localization.GetArray(27, ";"));
            s = true;
        }
        if (hour > 0) {
            if (s) {
                t += "," + Space();
            }
            t += hour + Space() + TextCase(hour, Localization.GetArray(28, ";"));
            s = true;
        }
        if (minit > 0) {
            if (s) {
                t += "," + Space();
            }
            t += minit + Space() + TextCase(minit, Localization.GetArray(29, ";"));
            s = true;
        }
        if (s == false) {
            float second = Mathf.Floor(v - minit * 60 - hour * 60 * 60 - day * 24 * 60 * 60);
            t += second + Space() + TextCase(second, Localization.GetArray(30, ";"));
        }
        t += ".";
        return t;
    }
    /// <summary>
    /// Chooses one of three word forms from the last digits. Above 14 the tens are stripped, so 21
    /// → 1 takes v[0], 23 → 3 takes v[1], and 12, 0 or 25 take v[2].
    /// </summary>
    public virtual string TextCase(float n, string[] v) {
        int i;
        while (n > 14) {
            i = (int)Mathf.Floor(n / 10);
            n -= i * 10;
        }
        return n == 1 ? v[0] : (n > 1 && n < 5 ? v[1] : v[2]);
    }
    public virtual string Space() {
        // Japanese text is joined without spaces.
        return Localization.use.saveName != "Japanese" ? " " : string.Empty;
    }
    public virtual void ResetGUIColor() {
        guiColor.r = 0;
        guiColor.g = 0;
        guiColor.b = 0;
    }
    /// <summary>
    /// Draws the tinted window background, then the title with alpha a. Tall windows push the title
    /// lower: above 1/2.25 of the screen height its offset is 0.525 guiX, above 1/2.5 it is 0.2025
    /// guiX, otherwise 0.15 guiX. Alpha is restored to 1 afterwards.
    /// </summary>
    public virtual void RenderWindow(Vector2 pos, Vector2 size, float a, string t) {
        SetCGUIColor(a);
        GUI.DrawTexture(new Rect(pos.x, pos.y, size.x, size.y), guiTex[14]);
        float v = 0.15f;
        if (size.y > Screen.height / 2.25f) {
            v *= 3.5f;
        } else if (size.y > Screen.height / 2.5f) {
            v *= 1.35f;
        }
        GUI.color = Color.white;
        Color tempColor = GUI.color;
        tempColor.a = a;
        GUI.color = tempColor;
        if (t != string.Empty) {
            GUI.Label(new Rect(pos.x, pos.y + guiX * v, size.x, guiX), t, TextStyle);
        }
        tempColor = GUI.color;
        tempColor.a = 1;
        GUI.color = tempColor;
    }
    /// <summary>
    /// Tint is the time set's GUI colour times currectColor; by day the requested alpha is raised
    /// by half.
    /// </summary>
    public virtual void SetCGUIColor(float a) {
        GUI.color = times[cTime].guiColor;
        GUI.color *= currectColor;
        if (cTime == 0) {
            a *= 1.5f;
        }
        Color tempColor = GUI.color;
        tempColor.a = a;
        GUI.color = tempColor;
    }
    public virtual void SetOption(ChildEvent[] v) {
        if (v != null) {
            helpTextOption = v;
        } else {
            helpTextOption = defaultOption;
        }
    }
    /// <summary>
    /// A non-zero wait never yields, so StartCoroutine clears the window at once and the caller can
    /// fill it in the same call. With 0 the clearing waits for the end of the frame and wipes
    /// anything written meanwhile. The menu keeps its window height.
    /// </summary>
    public virtual IEnumerator ResetText(int wait) {
        if (wait == 0) {
            yield return new WaitForEndOfFrame();
        }
        helpText[0] = string.Empty;
        helpText[1] = string.Empty;
        helpTextOption = defaultOption;
        bigOptionButton = false;
        selectName = 0;
        windowSize = 4;
        cTex = null;
        backButton = false;
        if (!menu) {
            windowY.x = 0;
            windowY.y = 0;
        }
        if (www != null) {
            www.Dispose();
        }
    }
    public virtual void ResetText() {
        StartCoroutine(ResetText(0));
    }
    public virtual void SetEventOption(int winSize, bool bButton) {
        windowSize = winSize;
        backButton = bButton;
    }
    public virtual void SetTex(Texture v) {
        cTex = v;
    }
    public virtual void GUICurrent(Vector3 v, Vector2 s) {
        Vector2 f = Camera.main.WorldToScreenPoint(v);
        cCurrect = new Vector2(f.x + s.x, f.y + s.y);
    }
    /// <summary>
    /// Each overload remembers the old label and, one frame later, uploads the save through Sync(0)
    /// if the label changed. An aboutNum of 0 leaves the previous description in place.
    /// </summary>
    public virtual void SetAction(Action v) { //достаточно при активной функции текста без окна
        StartCoroutine(SyncAfterSetAction(cActionName));
        if (v != null) {
            cActionName = Localization.GetText(v.nameNum);
            if (v.aboutNum != 0) {
                cActionAbout = Localization.GetText(v.aboutNum);
            }
        } else {
            cActionName = string.Empty;
            cActionAbout = string.Empty;
        }
    }
    public virtual void SetAction(int v1, int v2) {
        StartCoroutine(SyncAfterSetAction(cActionName));
        cActionName = Localization.GetText(v1);
        cActionAbout = Localization.GetText(v2);
    }
    public virtual void SetAction(string v1, string v2) {
        StartCoroutine(SyncAfterSetAction(cActionName));
        cActionName = v1;
        cActionAbout = v2;
    }
    public virtual IEnumerator SyncAfterSetAction(string v) {
        yield return new WaitForEndOfFrame();
        if (v != cActionName) {
            StartCoroutine(Sync(0));
        }
    }
    #endregion
    #region Рабочие функции
    /// <summary>
    /// Moves money gradually, one step per frame, through the shared cPurchase balance; a negative
    /// v credits. Above 50 the step is 25, otherwise 1, and above 1000 a further 255 is taken in
    /// the same frame. A charge of 100 takes two steps of 25, then fifty steps of 1. When the
    /// balance empties the save is uploaded.
    /// </summary>
    public virtual IEnumerator Purchase(int v) {
        cPurchase += v;
        int s = 1;
        if (v < 0) {
            s = -1;
        }
        while (s * cPurchase > 0) {
            if (s * cPurchase > 1000) {
                data.money -= 255 * s;
                cPurchase -= 255 * s;
            }
            if (s * cPurchase > 50) {
                data.money -= 25 * s;
                cPurchase -= 25 * s;
            } else {
                data.money -= 1 * s;
                cPurchase -= 1 * s;
            }
            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(Sync(0));
    }
    public virtual void Error(string v) {
        StartCoroutine(ResetText(1));
        helpText[0] = Localization.GetText(65);
        helpText[1] = v;
    }
    //Еда
    public virtual void EatOrder(int n) {
        if (!data.eat.order) {
            EatEvent(n, 129);
        } else {
            StartCoroutine(ResetText(1));
            helpText[0] = Localization.GetText(67);
            if (data.eat.timer > 0) {
                helpText[1] = Localization.GetText(68) + "\n" + Localization.GetText(111) + Space() + TextTimer((float)data.eat.timer);
            } else {
                helpText[1] = string.Format(Localization.GetText(69), Localization.GetText(97));
            }
        }
    }
    /// <summary>
    /// Food on hand is offered for eating only while the player's action is 2; with nothing on hand
    /// the order flow starts.
    /// </summary>
    public virtual void EatSelect(int v) {
        if (data.eat.stat) {
            if (player.cAction == 2) {
                EatEvent(data.cEat, 82);
            }
        } else {
            EatOrder(v);
        }
    }
    /// <summary>
    /// Fills the shared confirmation event 0 with the food's name and description; question 82
    /// keeps only the first word of the name. The first answer carries the food index v.
    /// </summary>
    public virtual void EatEvent(int v, int tNum) {
        StartCoroutine(ResetText(1));
        string t = Localization.GetText(pc.co.actions[2].actions[v].nameNum);
        if (tNum == 82) {
            t = t.Split(' ')[0];
        }
        actionEvents[0].@event.name = t;
        actionEvents[0].@event.text = Localization.GetText(pc.co.actions[2].actions[v].aboutNum) + "\n" + Localization.GetText(tNum) + "?";
        actionEvents[0].@event.answer[0].messageNum = v;
        EventStart(0);
        backButton = true;
    }
    public virtual void EatFalse() {
        eatObj[data.cEat].SetActive(false);
        eatBag.SetActive(false);
        data.eat.stat = false;
    }
    /// <summary>
    /// Eats the food on hand, or else places a paid order with a 600-second timer when money
    /// allows; otherwise event 10 starts.
    /// </summary>
    public virtual void EatYes(int v) {
        if (data.eat.stat) {
            ResetText();
            player.eatSprite.sprite = eatObj[data.cEat].GetComponent<SpriteRenderer>().sprite;
            EatFalse();
            StartCoroutine(player.Eat());
        } else {
            if (data.money >= eatPrices[v]) {
                data.eat.order = true;
                data.eat.timer = 600;
                data.cEat = v;
                StartCoroutine(Purchase(eatPrices[v]));
                EatOrder(0);
            } else {
                EventStart(10);
            }
        }
    }
    /// <summary>
    /// During the eating animation cEat points one past the last food action, and the previous food
    /// index comes back after 5 seconds along with the penalty text.
    /// </summary>
    public virtual IEnumerator UseSpice() {
        player.eatSprite.sprite = player.spice;
        data.spice = false;
        int ocEat = data.cEat;
        EatFalse();
        data.cEat = pc.co.actions[2].actions.Length;
        StartCoroutine(player.Eat());
        yield return new WaitForSeconds(5);
        helpText[0] = Localization.GetText(70);
        helpText[1] = string.Format(Localization.GetText(71), "\n");
        data.events[6] = 6;
        player.PlusStateFromCurrent(-50, 2);
        data.cEat = ocEat;
    }
    /// <summary>
    /// Runs when the door opens. Every arrived order (still ordered, timer at 0) is delivered by
    /// category: 0 equips the pillow, 1 starts poster placement, 2 sets cUse one-based, 3 starts
    /// figure placement and 4 shows the aquarium. Queued door events, a loan payout and food
    /// delivery follow.
    /// </summary>
    public virtual IEnumerator DoorOpen() {
        int i = 0;
        while (i < data.shop.Length) {
            int j = 0;
            while (j < data.shop[i].items.Length) {
                if (data.shop[i].items[j].order && data.shop[i].items[j].timer <= 0) {
                    if (i == 0) {
                        data.pillow = j + 1;
                        pillowArm.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", pillowTex[j]);
                        pillowArm.SetActive(true);
                        player.arm[0].SetActive(false);
                        player.arm[1].SetActive(false);
                    } else if (i == 1) {
                        Posters(j, true);
                    } else if (i == 2) {
                        data.shop[i].cUse = j + 1;
                    } else if (i == 3) {
                        FiguresMode(j);
                    } else if (i == 4) {
                        aquarium.SetActive(true);
                    }
                    data.shop[i].items[j].stat = true;
                    data.shop[i].items[j].order = false;
                    data.shop[i].items[j].timer = 0;
                    cOrder = new Item();
                    // Calm bonus is the lead time divided by 8640, so a lead time of 86400 gives
                    // 10.
                    int rCalm = (int)(pc.item[i].leadTime / 8640);
                    StartCoroutine(player.PlusStates(2, rCalm));
                    helpText[0] = Localization.GetText(84);
                    helpText[1] = string.Format(Localization.GetText(108), Localization.GetText(pc.item[i].item[j].nameNum)) + "\n" + string.Format(Localization.GetText(192), Localization.GetText(16), rCalm + "%");
                }
                j++;
            }
            i++;
        }
        // The event is started before doorEvent is cleared a frame later.
        if (data.doorEvent > 0) {
            data.cEvent = data.doorEvent;
            EventsCont.use.events[data.doorEvent - 1].Start();
            yield return new WaitForEndOfFrame();
            data.doorEvent = 0;
        }
        // A loan that survived settlement pays its win here as a credit.
        if (data.loan.num != 0 && loanEnd) {
            StartCoroutine(Purchase(-EventsCont.use.loans[data.loan.num - 1].win));
            data.loan.num = 0;
            loanEnd = false;
        }
        if (data.eat.order && data.eat.timer <= 0) {
            yield return new WaitForSeconds(1);
            eatBag.SetActive(true);
            data.eat.order = false;
            data.eat.stat = true;
        }
    }
    public virtual void DoorKnockText() {
        helpText[0] = Localization.GetText(72);
        helpText[1] = Localization.GetText(73) + Space() + Localization.GetText(26);
    }
    /// <summary>
    /// Before expiry it shows the time left. At expiry it settles once: Random.Range(0, 100) yields
    /// 0..99, and any roll above the loan's coof loses it, so coof 70 loses on 29 of 100 rolls. A
    /// loan that is kept waits at the door for DoorOpen.
    /// </summary>
    public virtual void Loan() {
        helpText[0] = Localization.GetText(74);
        if (data.loan.timer > 0) {
            helpText[1] = string.Format(Localization.GetText(75), TextTimer(data.loan.timer) + "\n");
        } else {
            if (loanEnd == false) {
                loanEnd = true;
                data.loan.timer = 0;
                if (UnityEngine.Random.Range(0, 100) > EventsCont.use.loans[data.loan.num - 1].coof) {
                    helpText[1] = Localization.GetText(76);
                    if (data.loan.num == 1) {
                        helpText[1] += "\n" + Localization.GetText(77);
                    } else {
                        helpText[1] += "\n" + Localization.GetText(78);
                    }
                    data.loan.num = 0;
                }
            }
            if (data.loan.num != 0) {
                helpText[1] = Localization.GetText(79) + "\n" + string.Format(Localization.GetText(69), string.Empty);
            }
            data.lastEventDay = TimeCont.use.time[1];
        }
    }
    /// <summary>
    /// Drawn in order: action badge, money badge, placement controls, then either the centre
    /// window, the in-world door icons or the menu, and last the back button. t starts as the
    /// default back label and switches to the close label while a window or the menu is open.
    /// </summary>
    public virtual void OnGUI() {
        GUI.skin = skinTr;
        string t = Localization.GetText(80);
        if (cActionName != string.Empty) {
            RenderWindow(new Vector2(Screen.width / 2 - guiX, -guiX * 1.4f), new Vector2(guiX * 2, guiX * 2), 0.75f, string.Empty);
            // An invisible button over the badge opens its details, plus speed options while
            // action 1 runs without speed-up.
            if (!blockButton && GUI.Button(new Rect(Screen.width / 2 - guiX * 0.9f, 0, guiX * 0.5f, guiX * 0.5f), string.Empty)) {
                StartCoroutine(ResetText(1));
                helpText[0] = cActionName;
                helpText[1] = cActionAbout;
                if (player.cAction2 == 1 && data.speedTime <= 0) {
                    CreateSpeedButtons();
                }
            }
            GUI.DrawTexture(new Rect(Screen.width / 2 - guiX, -guiX * 0.1f, guiX * 0.7f, guiX * 0.7f), guiTex[6]);
            GUI.Label(new Rect(Screen.width / 2 - guiX * 0.85f, guiX * 0.125f, guiX * 2, guiX), cActionName, TextStyle);
            if (player.cAction2 == 1) {
                DoubleButton(new Vector2(Screen.width / 2 + guiX * 0.45f, guiX * 0.05f));
            }
        }
        if (data.money > 0) {
            RenderWindow(new Vector2(-guiX * 0.9f, -guiX * 1.4f), new Vector2(guiX * 2, guiX * 2), 0.75f, string.Empty);
            Rect v1 = new Rect(0, 0, guiX, guiX * 0.55f);
            if (!blockButton) {
                GUI.skin = skinTr;
                if (GUI.Button(v1, string.Empty)) {
                    EventStart(5);
                }
            }
            GUI.DrawTexture(v1, guiTex[15]);
            GUI.skin = skin;
            GUI.Label(new Rect(0, guiX * 0.14f, guiX * 0.9f, guiX), data.money + " ₽");
        }
        GUI.skin = skin;
        if (cPoster != -1 || cFigure != -1) {
            int titleNum;
            if (cPoster != -1) {
                titleNum = 174;
            } else {
                titleNum = 236;
            }
            RenderWindow(new Vector2(Screen.width / 2 - guiX, -guiX * 1.4f), new Vector2(guiX * 2, guiX * 2), 0.75f, string.Empty);
            GUI.Label(new Rect(Screen.width / 2 - guiX, guiX * 0.125f, guiX * 2, guiX), Localization.GetText(titleNum), TextStyle);
            // Bottom row during placement: apply on the left, remove in the middle, cancel on the
            // right.
            if (cPosterPlace != -1 || cFigurePlace != -1) {
                if (GUI.Button(new Rect(0, Screen.height - guiX / 2, Screen.width / 3, guiX / 2), Localization.GetText(3))) {
                    if (cPosterPlace != -1) {
                        Posters(-1, true);
                    } else {
                        FiguresApply();
                    }
                }
            }
            if (oldPosterPlace != -1 || cFigurePlace != -1) {
                if (GUI.Button(new Rect(Screen.width / 3, Screen.height - guiX / 2, Screen.width / 3, guiX / 2), Localization.GetText(61))) {
                    if (oldPosterPlace != -1) {
                        // Removing a poster blanks its old slot; a different target slot keeps its
                        // saved image before the positions are written and reloaded.
                        posters[oldPosterPlace].imageNum = -1;
                        if (oldPosterPlace != cPosterPlace) {
                            posters[cPosterPlace].imageNum = data.posters[cPosterPlace] - 1;
                        }
                        posters[oldPosterPlace].SetTexture(null);
                        Posters(-1, true);
                        PosterReset();
                    } else {
                        data.figures[cFigurePlace] = 0;
                        FiguresReset();
                        FiguresMode(-1);
                    }
                }
            }
            if (GUI.Button(new Rect(Screen.width / 3 * 2, Screen.height - guiX / 2, Screen.width / 3, guiX / 2), Localization.GetText(81))) {
                if (cPoster != -1) {
                    Posters(-1, false);
                } else {
                    FiguresReset();
                    FiguresMode(-1);
                }
            }
            // Arrows move the figure between slots and hide at the first and last slot.
            if (cFigure != -1) {
                if (cFigurePlace > 0) {
                    if (GUI.Button(new Rect(0, Screen.height - guiX * 1.5f, guiX, guiX), guiTex[1])) {
                        FigurePlaceNext(-1);
                    }
                }
                if (cFigurePlace < figures.Length - 1) {
                    if (GUI.Button(new Rect(Screen.width - guiX, Screen.height - guiX * 1.5f, guiX, guiX), guiTex[2])) {
                        FigurePlaceNext(1);
                    }
                }

            }
        }
        if (helpText[0] != string.Empty) {
            float v2 = RenderCenterWindow(windowSize, helpText[0]);
            if (windowY.x == windowY.y) {
                GUI.Label(new Rect(Screen.width / 2 - guiX * 1.5f, v2, guiX * 3, Screen.height), helpText[1], TextStyle);
                float optionSize;
                Vector2 oPos = new Vector2();
                // Option buttons share a 3.5 guiX row: two options are 1.75 wide each, k 0 on the
                // left and k 1 from the centre. A single option is 2 wide and centred. With
                // bigOptionButton each option is 3.5 wide, and because k runs from last to first
                // the last option sits lowest and each earlier one sits 0.5 guiX higher.
                float optionRow = Screen.height / 2 + windowSize * guiX * 0.25f - (helpTextOption.Length * 0.5f + 1.7f) * guiX;
                if (bigOptionButton) {
                    optionSize = 3.5f;
                    if (helpTextOption.Length < 3) {
                        optionRow -= helpTextOption.Length * 0.25f * guiX;
                    }
                } else if (helpTextOption.Length > 1) {
                    optionSize = 3.5f / helpTextOption.Length;
                } else {
                    optionSize = 2;
                }
                if (cTex != null) {
                    GUI.DrawTexture(new Rect(Screen.width / 2 - guiX, optionRow, guiX*2, guiX * 2), cTex);
                }
                oPos.y = -v2 + Screen.height;
                for (int k = helpTextOption.Length - 1; k >= 0; k--) {
                    if (k == 0 || bigOptionButton) {
                        if (helpTextOption.Length == 1 || bigOptionButton) {
                            oPos.x = Screen.width / 2 - guiX * optionSize * 0.5f;
                        } else {
                            oPos.x = Screen.width / 2 - guiX * optionSize;
                        }
                    } else {
                        oPos.x = Screen.width / 2 - guiX * optionSize + guiX * optionSize * k;
                    }
                    if (k < helpTextOption.Length && k >= 0 && helpTextOption[k].hide == false) {
                        if (helpTextOption[k].nameNum != 0) {
                            helpTextOption[k].name = Localization.GetText(helpTextOption[k].nameNum);
                        }
                        if (helpTextOption[k].font != null) {
                            GUI.skin.font = helpTextOption[k].font;
                        }
                        if (GUI.Button(new Rect(oPos.x, oPos.y, guiX * optionSize, guiX * 0.5f), helpTextOption[k].name)) {
                            EventsCont.use.ChildEventStart(helpTextOption[k]);
                        }
                        if (helpTextOption != null && k < helpTextOption.Length && helpTextOption[k].font != null) {
                            ResetFont();
                        }
                        if (bigOptionButton) {
                            oPos.y -= guiX * 0.5f;
                        }
                    }
                }
                // Text fields are edited in place through the save or the sync log. Fields 4 and 5
                // draw their password box below the login box, and field 5 hides the login box.
                if (selectName > 0) {
                    skin.textField.fontSize = (int)(23 * fontCoof * guiX / 100);
                    if (selectName == 1) {
                        data.name = TextBox(data.name, Screen.height / 2);
                    } else if (selectName == 2) {
                        data.catName = TextBox(data.catName, Screen.height / 2);
                    } else if (selectName == 3 || selectName == 4 || selectName == 5) {
                        float sheigh = Screen.height / 2;
                        if (selectName == 4 || selectName == 5) {
                            if (selectName != 5) {
                                sheigh += guiX;
                                syncLog[1] = TextBox(syncLog[1], sheigh);
                            } else {
                                syncLog[3] = TextBox(syncLog[3], sheigh);
                            }
                            GUI.Label(new Rect(Screen.width / 2 - guiX * 1.5f, sheigh - guiX * 0.5f, guiX * 3, Screen.height), Localization.GetText(271), TextStyle);
                            sheigh -= guiX * 1.5f;
                        }
                        if (selectName != 5) {
                            GUI.Label(new Rect(Screen.width / 2 - guiX * 1.5f, sheigh - guiX * 0.5f, guiX * 3, Screen.height), Localization.GetText(270), TextStyle);
                            syncLog[0] = TextBox(syncLog[0], sheigh);
                        }
                    }
                }
                // The second tutorial step shows the player's state icons in a row.
                if (tutorialNum == 1) {
                    int s = 0;
                    while (s < player.states.Length) {
                        GUI.DrawTexture(new Rect(Screen.width / 2 - guiX * 0.6f + s * guiX * 0.4f, Screen.height / 2 + guiX * 0.15f, guiX * 0.4f, guiX * 0.4f), player.states[s].tex);
                        s++;
                    }
                }
            }
        } else if (!menu) {
            if (!shop) {
                // At night with the lamp off and nothing being placed, buttons for night vision
                // and the lamp appear.
                if (cTime == 1 && data.lamp == false && cPoster == -1 && sleepStat && cFigure == -1) {
                    if (GUI.Button(new Rect(0, Screen.height - guiX / 2, guiX * 2.2f, guiX / 2), Localization.GetText(175))) {
                        nvStat = !nvStat;
                    }
                    if (GUI.Button(new Rect(Screen.width - guiX * 2, Screen.height - guiX / 2, guiX * 2, guiX / 2), Localization.GetText(176))) {
                        lTurn.gameObject.SendMessage("Click", Vector3.zero);
                    }
                }
                // Icons stack 0.4 guiX apart above the door: knock, food, order, loan. Pending
                // ones are grey and follow the door. Ready ones are pulled back inside the right
                // edge, and any icon past it is not drawn.
                if (data.eat.order || cOrder.order || data.doorEvent != 0 || data.loan.num != 0) {
                    Vector2 pos = new Vector2();
                    GUICurrent(door.transform.position, new Vector2(-guiX * 0.2f, 2.5f * guiX));
                    Color tempColor = GUI.color;
                    pos.x = cCurrect.x;
                    if (data.doorEvent != 0) {
                        pos.x = cCurrect.x;
                        if (pos.x > Screen.width - guiX * 0.45f) {
                            pos.x = Screen.width - guiX * 0.45f;
                        }
                        if (pos.x < Screen.width && GUI.Button(new Rect(pos.x - knockPingPong * guiX, cCurrect.y, guiX * 0.35f, guiX * 0.35f), guiTex[9])) {
                            DoorKnockText();
                        }
                        pos.y += guiX * 0.4f;
                    }
                    if (data.eat.order) {
                        pos.x = cCurrect.x;
                        if (data.eat.timer > 0) {
                            GUI.color = Color.gray;
                        } else {
                            if (pos.x > Screen.width - guiX * 0.45f) {
                                pos.x = Screen.width - guiX * 0.45f;
                            }
                        }
                        if (pos.x < Screen.width && GUI.Button(new Rect(pos.x, cCurrect.y + pos.y, guiX * 0.35f, guiX * 0.35f), player.states[0].tex)) {
                            EatOrder(0);
                        }
                        GUI.color = tempColor;
                        pos.y += guiX * 0.4f;
                    }
                    if (cOrder.order) {
                        pos.x = cCurrect.x;
                        if (cOrder.timer > 0) {
                            GUI.color = Color.gray;
                        } else {
                            if (pos.x > Screen.width - guiX * 0.45f) {
                                pos.x = Screen.width - guiX * 0.45f;
                            }
                        }
                        if (pos.x < Screen.width && GUI.Button(new Rect(pos.x, cCurrect.y + pos.y, guiX * 0.35f, guiX * 0.35f), guiTex[7])) {
                            COrderInfo();
                        }
                        pos.y += guiX * 0.4f;
                    }
                    if (data.loan.num != 0) {
                        pos.x = cCurrect.x;
                        if (data.loan.timer > 0) {
                            GUI.color = Color.gray;
                        } else {
                            if (pos.x > Screen.width - guiX * 0.45f) {
                                pos.x = Screen.width - guiX * 0.45f;
                            }
                        }
                        if (pos.x < Screen.width && GUI.Button(new Rect(pos.x, cCurrect.y + pos.y, guiX * 0.35f, guiX * 0.35f), guiTex[10])) {
                            Loan();
                        }
                    }
                    player.GUICurrent();
                }
                GUI.color = Color.white;
            }
        } else if (submenu == -1) {
            MenuRenderer(menuButtons, t);
        } else if (submenu2 == -1) {
            MenuRenderer(menuButtons[submenu].submenu, menuButtons[submenu].name);
        } else {
            MenuRenderer(menuButtons[submenu].submenu[submenu2].submenu, menuButtons[submenu].submenu[submenu2].name);
        }
        if (helpText[0] != string.Empty || menu) {
            t = Localization.GetText(81);
        }
        // The top-right back button appears whenever Update allows going back; windows opened from
        // the menu or with backButton also get an arrow beside the title.
        if (backStat) {
            RenderWindow(new Vector2(Screen.width - guiX * 1.1f, -guiX * 1.4f), new Vector2(guiX * 2, guiX * 2), 0.75f, string.Empty);
            if (menu || backButton) {
                if (helpText[0] != string.Empty) {
                    if (windowY.x == windowY.y) {
                        BackButton(GetWindowSize(windowSize).x);
                    }
                }
            }
            if (GUI.Button(new Rect(Screen.width - guiX * 1.025f, guiX * 0.025f, guiX, guiX / 2), t)) {
                Back();
            }
        }
    }
    public virtual void BackButton(float y) {
        if (GUI.Button(new Rect(Screen.width / 2 - guiX * 1.75f, y - guiX * 0.7f, guiX * 0.5f, guiX * 0.5f), guiTex[1])) {
            Back();
        }
    }
    public virtual string TextBox(string t, float y) {
        return GUI.TextField(new Rect(Screen.width / 2 - guiX * 1.5f, y, guiX * 3, guiX * 0.4f), t);
    }
    //menu
    public virtual void COrderInfo() {
        helpText[0] = Localization.GetText(84);
        if (cOrder.timer > 0) {
            helpText[1] = string.Format(Localization.GetText(96), TextTimer((float)cOrder.timer) + "\n");
            if (cOrder.timer > 43200) {
                windowSize = 5;
                bigOptionButton = true;
                helpTextOption = new ChildEvent[2];
                helpTextOption[1] = defaultOption[0];
                helpTextOption[0] = CreateButton(UseNootropText("1/" + Localization.GetArray(27, ";")[0]), 0, "NootropSkipDay", 0);
            }
        } else {
            helpText[1] = string.Format(Localization.GetText(69), Localization.GetText(98));
        }
    }
    public virtual void CreateSpeedButtons() {
        windowSize = 6;
        bigOptionButton = true;
        helpTextOption = new ChildEvent[3];
        helpTextOption[2] = defaultOption[0];
        helpTextOption[0] = CreateButton(string.Empty, 180, "EventStart", 3);
        helpTextOption[1] = CreateButton(string.Empty, 181, "EventStart", 4);
        GetCNootrop();
        backButton = true;
    }
    /// <summary>
    /// A button built here has no controller or font; text comes from nNum when non-zero, otherwise
    /// from n.
    /// </summary>
    public virtual ChildEvent CreateButton(string n, int nNum, string m, int mNum) {
        ChildEvent t = new ChildEvent();
        t.name = n;
        t.nameNum = nNum;
        t.message = m;
        t.messageNum = mNum;
        t.answer = string.Empty;
        return t;
    }
    /// <summary>
    /// Shows X2 on an amber face while speed time remains; tapping shows the remaining time,
    /// otherwise the speed-up offer.
    /// </summary>
    public virtual void DoubleButton(Vector2 v) {
        GUI.skin = skinTr;
        skinTr.button.fontSize = skin.button.fontSize;
        string t = "X1";
        Rect v1 = new Rect(v.x, v.y, guiX * 0.4f, guiX * 0.4f);
        SetCGUIColor(GUI.color.a);
        GUI.DrawTexture(v1, guiTex[16]);
        if (data.speedTime > 0) {
            GUI.color = new Color(1, 0.72f, 0, GUI.color.a);
            t = "X2";
        } else if (cTime == 0) {
            GUI.color = Color.white * 0.9f;
        }
        if (GUI.Button(v1, t) && !blockButton) {
            if (data.speedTime > 0) {
                SpeedInfo(178);
            } else {
                EventStart(3);
            }
        }
        GUI.color = Color.white;
        GUI.skin = skin;
    }
    /// <summary>
    /// Closes the open window first, then the deepest submenu, and only then toggles the menu
    /// itself.
    /// </summary>
    public virtual void Back() {
        if (helpText[0] != string.Empty) {
            ResetText();
        } else if (submenu >= 0) {
            if (submenu2 >= 0) {
                submenu2 = -1;
            } else {
                submenu = -1;
            }
        } else {
            menu = !menu;
            windowY.x = 0;
            windowY.y = 0;
        }
    }
    /// <summary>
    /// Window height counts only visible entries. Entries with a description get a "?" button; the
    /// others get a main button 0.5 guiX wider instead. A click sends message (to this object when
    /// no controller is set, and remembers it), opens the entry as the next submenu level when
    /// nextSelect is set, and starts eventsNum when non-zero.
    /// </summary>
    public virtual void MenuRenderer(Action[] v, string title) {
        int j = 0;
        int k = v.Length;
        while (j < v.Length) {
            if (v[j].hide) {
                k--;
            }
            j++;
        }
        float t = RenderCenterWindow(k, title);
        if (windowY.x == windowY.y) {
            BackButton(t);
            float optionSize;
            float k2 = 0;
            j = 0;
            while (j < v.Length) {
                if (!v[j].hide) {
                    optionSize = guiX * 3;
                    if (v[j].font != null) {
                        GUI.skin.font = v[j].font;
                    }
                    if (v[j].hide) {
                        GUI.skin.button.normal.textColor = new Color(0.7f, 0.7f, 0.7f);
                    } else {
                        GUI.skin.button.normal.textColor = v[j].textColor * currectColor;
                    }
                    if (v[j].aboutNum != 0) {
                        if (GUI.Button(new Rect(Screen.width / 2 + guiX * 1.25f, t + guiX * 0.6f * k2, guiX * 0.5f, guiX * 0.5f), "?")) {
                            helpText[0] = Localization.GetText(v[j].nameNum);
                            helpText[1] = Localization.GetText(v[j].aboutNum);
                        }
                    } else {
                        optionSize += guiX * 0.5f;
                    }
                    if (v[j].nameNum != 0) {
                        v[j].name = Localization.GetText(v[j].nameNum);
                    }
                    if (GUI.Button(new Rect(Screen.width / 2 - guiX * 1.75f, t + guiX * 0.6f * k2, optionSize, guiX * 0.5f), v[j].name)) {
                        if (v[j].message != string.Empty) {
                            if (v[j].controller == null) {
                                v[j].controller = gameObject;
                            }
                            v[j].controller.SendMessage(v[j].message, v[j].messageNum);
                        }
                        if (v[j].nextSelect != 0) {
                            if (submenu == -1) {
                                submenu = j;
                            } else {
                                submenu2 = j;
                            }
                        }
                        if (v[j].eventsNum != 0) {
                            EventStart(v[j].eventsNum);
                        }
                    }
                    if (v[j].font != null) {
                        ResetFont();
                    }
                    GUI.skin.button.normal.textColor = currectColor;
                    k2 += 1;
                }
                j++;
            }
        }
    }
    /// <summary>
    /// Sets the target height to rows × 0.5 guiX + 2 guiX, so 4 rows at guiX 125 gives 500 pixels,
    /// and returns the y where content starts.
    /// </summary>
    public virtual float RenderCenterWindow(int v, string title) {
        Vector2 s = GetWindowSize(v);
        windowY.x = s.y * guiX * 0.5f + guiX * 2;
        RenderWindow(new Vector2(Screen.width / 2 - guiX * 2, Screen.height / 2 - windowY.y / 2), new Vector2(guiX * 4, windowY.y), 1, title);
        return s.x;
    }
    /// <summary>
    /// Fewer than four rows still count as four; each extra row lifts the content start by a
    /// quarter guiX, so 6 rows start 0.5 guiX higher.
    /// </summary>
    public virtual Vector2 GetWindowSize(int v) {
        int s = 4;
        float n = Screen.height / 2 - guiX;
        if (v > s) {
            s = v;
            n -= ((float)s - 4f) / 4f * guiX;
        }
        return new Vector2(n, s);
    }
    /// <summary>
    /// Deletes the save before reloading; disabling the player makes OnApplicationQuit skip its
    /// save, so the deletion sticks.
    /// </summary>
    public virtual void Reset() {
        PlayerPrefs.DeleteKey("pl");
        PlayerPrefs.DeleteKey("date");
        save = false;
        TimeCont.use.enabled = false;
        player.enabled = false;
        Application.LoadLevel(0);
    }
    public virtual void Stat() {
        helpText[0] = Localization.GetText(90);
        helpText[1] = Localization.GetText(99) + Space() + data.name + "\n" + Localization.GetText(100) + Space() + TextTimer((float)data.allTime);
    }
    /// <summary>
    /// Opens one of four fixed web pages; any other value does nothing.
    /// </summary>
    public virtual void OpenSite(int v) {
        if (v == 1) {
            Application.OpenURL("http://studio.example");
        } else if (v == 2) {
            Application.OpenURL("https://vk.com/studio_page");
        } else if (v == 3) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.YourLifeSimulator");
        } else if (v == 4) {
            Application.OpenURL("https://m.vk.com/share.php?url=http://game.example/simulator/&title=Your%20Life%20Simulator&description=%D0%A1%D1%8B%D0%B3%D1%80%D0%B0%D0%B9%20%D0%B7%D0%B0%20%D1%81%D0%B0%D0%BC%D0%BE%D0%B3%D0%BE%20%D1%81%D0%B5%D0%B1%D1%8F!&image=https://i.imgur.com/wBXsuOC.png");
        }
    }
    public virtual void SelectName() {
        selectName = 1;
    }
    //соббытия кнопок при смерти
    public virtual void GetCNootrop() {
        actionEvents[4].@event.answer[2].name = Localization.GetText(82) + " (" + Localization.GetText(184) + Space() + data.nootrop + ")";
    }
    /// <summary>
    /// One nootrop buys a day of double speed plus 25 to state 1, and is refused while speed time
    /// still runs.
    /// </summary>
    public virtual void UseNootrop() {
        StartCoroutine(ResetText(1));
        if (!(data.speedTime > 0)) {
            if (data.nootrop > 0) {
                data.nootrop--;
                data.speedTime += 24 * 60 * 60;
                StartCoroutine(player.PlusStates(1, 25));
                SpeedInfo(178);
                helpText[1] += "\n" + string.Format(Localization.GetText(192), Localization.GetText(15), "25%");
            } else {
                SpeedInfo(185);
            }
        } else {
            SpeedInfo(186);
        }
    }
    public virtual void SpeedInfo(int v) {
        StartCoroutine(ResetText(1));
        helpText[0] = Localization.GetText(177);
        if (v != 185) {
            helpText[1] = Localization.GetText(v) + "\n" + Localization.GetText(227) + Space() + TextTimer(data.speedTime);
        } else {
            helpText[1] = Localization.GetText(v);
        }
    }
    /// <summary>
    /// Reason v selects text 14 + v, and -1 omits it; start adds the time spent away. Auto mode is
    /// switched off before the death event opens.
    /// </summary>
    public virtual void Dead(int v, bool start) {
        deadReason = v;
        actionEvents[8].@event.text = Localization.GetText(102) + Space() + TextTimer((float)data.allTime);
        if (start) {
            actionEvents[8].@event.text += "\n" + Localization.GetText(193) + Space() + TextTimer((float)TimeCont.use.diffInSeconds);
        }
        if (v != -1) {
            actionEvents[8].@event.text += "\n" + Localization.GetText(265) + ":" + Space() + Localization.GetText(14 + v);
        }
        data.autoMode = false;
        actionEvents[9].@event.answer[2].name = UseNootropText("3");
        EventStart(8);
    }
    public virtual string UseNootropText(string v) {
        return Localization.GetText(82) + Space() + Localization.GetText(181) + Space() + "(" + v + " - " + Localization.GetText(184) + Space() + data.nootrop + ")";
    }
    /// <summary>
    /// Takes one day off the shown order's timer per nootrop; with none left the nootrop offer
    /// opens instead.
    /// </summary>
    public virtual void NootropSkipDay() {
        if (data.nootrop > 0) {
            cOrder.timer -= 24 * 60 * 60;
            data.nootrop--;
            StartCoroutine(ResetText(1));
            COrderInfo();
        } else {
            GetCNootrop();
            EventStart(4);
        }
    }
    public virtual void RevilWithNootrop() {
        if (data.nootrop >= 3) {
            data.nootrop -= 3;
            RestartRevil();
        }
    }
    /// <summary>
    /// With revives available, and more than half a second after load, it reloads with d = 7. When
    /// Start applies that d, this runs again inside the first half second and takes the second
    /// branch. There every state is refilled to 3 days of seconds (259200) and half the money is
    /// charged. The states array is data.states itself, so writing v changes the save.
    /// </summary>
    public virtual void Revil() {
        if (data.infRevive || data.revives > 0) {
            if (Time.timeSinceLevelLoad > 0.5f) {
                RestartRevil();
                return;
            }
        }
        if (data.d == 7) {
            int i = 0;
            float[] v = data.states;
            while (i < v.Length) {
                v[i] = 3 * 24 * 60 * 60;
                i++;
            }
            StartCoroutine(Purchase(data.money / 2));
            helpText[0] = Localization.GetText(206);
            helpText[1] = Localization.GetText(208);
            if (data.revives > 0) {
                helpText[1] += "\n" + Localization.GetText(209);
                data.revives--;
            }
        } else {
            EventStart(9);
        }
    }
    /// <summary>
    /// Queues the revive in data.d, saves and reloads so Start applies it.
    /// </summary>
    public virtual void RestartRevil() {
        data.d = 7;
        OnApplicationQuit();
        save = false;
        Application.LoadLevel(0);
    }
    //event General
    public virtual void EventStart(int v) {
        actionEvents[v].@event.Start();
    }
    public virtual void ChangeDay() {
        if (cTime == 1) {
            SetTime(0);
        } else {
            SetTime(1);
        }
    }
    public virtual void AutoMode() { //используется в меню и в игре
        data.autoMode = !data.autoMode;
    }
    //Plakaty
    public virtual void Posters(int v, bool pSave) {
        cPoster = v;
        oldPosterPlace = -1;
        cPosterPlace = -1;
        player.DisableAction();
        StartCoroutine(pc.co.GUIStat(false, true));
        StartCoroutine(bed.co.GUIStat(false, true));
        player.Anim(2, 0);
        StartCoroutine(GUIStat(false));
        blockButton = v != -1;
        int i = 0;
        while (i < posters.Length) {
            posters[i].Enabled(v != -1);
            if (v != -1) {
                if(v == posters[i].imageNum) {
                    posters[i].OnMouseDown();
                    oldPosterPlace = i;
                }
            } else if (pSave) {
                data.posters[i] = posters[i].imageNum + 1;
            }
            i++;
        }
        if (v == -1 && !pSave) {
            PosterReset();
        }
    }
    public virtual void PosterClick(int v) {
        cPosterPlace = v;
        int i = 0;
        while (i < posters.Length) {
            if (i != v) {
                posters[i].OtherClick();
            }
            i++;
        }
    }
    /// <summary>
    /// Stored values are one-based image numbers with 0 for empty, and posters hold the zero-based
    /// index or -1.
    /// </summary>
    public virtual void PosterReset() {
        int i = 0;
        while (i < posters.Length) {
            if (data.posters[i] != 0) {
                posters[i].SetTexture(pc.item[1].item[data.posters[i] - 1].tex);
                posters[i].imageNum = data.posters[i] - 1;
            } else {
                posters[i].SetTexture(null);
                posters[i].imageNum = -1;
            }
            i++;
        }
    }
    //Pilllow
    public virtual void PillowReset() {
        pillows[0].SetActive(data.pillow != 0);
        if (data.pillow != 0) {
            PillowTex(data.pillowBack);
        }
        int n = 0;
        int i = 0;
        while (i < data.shop[0].items.Length) {
            if (data.shop[0].items[i].stat && data.pillow - 1 != i) {
                n++;
                pillows[n].SetActive(true);
                pillows[n].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", pillowTex[i]);
            }
            i++;
        }
        for (int j = n + 1; j < pillows.Length; j++) {
            pillows[j].SetActive(false);
        }
    }
    /// <summary>
    /// Flipping to the back needs more than a day of use on this pillow; flipping back from the
    /// back side is always allowed.
    /// </summary>
    public virtual void PillowRotate() {
        if (data.pillowBack || data.pillowTimer[data.pillow - 1] > 24 * 60 * 60) {
            PillowTex(!data.pillowBack);
        } else {
            Error(Localization.GetText(104) + Space() + TextTimer((24*60*60) - data.pillowTimer[data.pillow - 1]));
        }
    }
    /// <summary>
    /// Back-side textures are the second half of pillowTex, so pillow 1 with 4 textures uses index
    /// 2 for its back.
    /// </summary>
    public virtual void PillowTex(bool v) {
        if (v) {
            pillows[0].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", pillowTex[data.pillow - 1 + pillowTex.Length / 2]);
        } else {
            pillows[0].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", pillowTex[data.pillow - 1]);
        }
        data.pillowBack = v;
    }
    public virtual void PillowRemove() {
        data.pillow = 0;
        PillowReset();
    }
    /* Фигуриздоровья */ 
    public virtual void FiguresMode(int v) {
        // Starts in the slot that already holds figure v, or slot 0, and moves the camera; -1
        // restores the camera and clears the slot.
        cFigure = v;
        if (v > -1) {
            int i = 0;
            while (i < figures.Length) {
                if (figures[i].num == v) {
                    cFigurePlace = i;
                }
                i += 1;
            }
            if (cFigurePlace == -1 || cFigurePlace > figures.Length) {
                cFigurePlace = 0;
            }
            CameraCont.use.custom = new Vector3(-4, 1, -11);
            FigurePlaceNext(0);
        } else {
            CameraCont.use.custom = Vector3.zero;
            cFigurePlace = -1;
        }
    }
    /// <summary>
    /// Every other slot cancels the figure before the current slot shows it.
    /// </summary>
    public virtual void FigurePlaceNext(int v) {
        cFigurePlace += v;
        int i = 0;
        while (i < figures.Length) {
            if (i != cFigurePlace) {
                figures[i].CancelFigure(cFigure);
            }
            i++;
        }
        figures[cFigurePlace].SetFigure(cFigure);
    }
    /// <summary>
    /// Slots are stored one-based with 0 for empty, so SetFigure receives -1 for an empty slot.
    /// </summary>
    public virtual void FiguresReset() {
        int i = 0;
        while (i < figures.Length) {
            figures[i].SetFigure(data.figures[i] - 1);
            figures[i].ResetOld();
            i++;
        }
    }
    public virtual void FiguresApply() {
        int i = 0;
        while (i < figures.Length) {
            data.figures[i] = figures[i].num + 1;
            figures[i].ResetOld();
            i++;
        }
        FiguresMode(-1);
    }
    public virtual void Cat() {
        if (!data.cat) {
            BuyProduct(5);
        } else {
            EventStart(11);
            selectName = 2;
        }
    }
    public virtual void BuyAquarium() {
        if (data.shop[4].items[0].order) {
            StartCoroutine(ResetText(1));
            helpText[0] = Localization.GetText(106);
            helpText[1] = pc.OrderText(230, (float)data.shop[4].items[0].timer);
        } else if (data.shop[4].items[0].stat) {
            aquarium.SetActive(true);
        } else {
            StartCoroutine(ResetText(1));
            pc.Buy(4, 0);
        }
    }
    //Здоровье и донат
    public virtual void BuyProduct(int v) {
        Purchaser.use.BuyProductID(v);
    }
    /// <summary>
    /// With reload the reward is queued in data.d and the game saves. The scene reloads except for
    /// rewards 1 and 9 outside the editor; a cat purchase is ignored when a cat exists. Without
    /// reload it is applied now: 1 gives an hour of speed plus states and 25, 9 gives 10, 2 and 3
    /// give 3 and 10 nootrops. Money rewards 4, 5, 10 and 11 credit 15000, 50000, 2000 and 5000; 6
    /// grants the cat, and 7 or 8 revive, with 8 also making revives infinite.
    /// </summary>
    public virtual void Donate(int v, bool reload) {
        if (reload) {
            if ((v == 6 && !data.cat) || v != 6) {
                data.d = v;
                OnApplicationQuit();
                save = false;
                if (v != 1 && v != 9 || Application.isEditor) {
                    Application.LoadLevel(0);
                }
            }
        } else {
            if (v == 1) {
                data.speedTime += 3600;
                StartCoroutine(player.PlusStates(0, 1));
                StartCoroutine(player.PlusStates(1, 5));
                StartCoroutine(Purchase(-25));
                SpeedInfo(178);
                helpText[1] += "\n" + string.Format(Localization.GetText(192), Localization.GetText(15), "5%") + "\n" + string.Format(Localization.GetText(192), Localization.GetText(14), "1%") + "\n" + string.Format(Localization.GetText(203), "25");
            } else if (v == 9) { //гриб
                helpText[0] = Localization.GetText(106);
                helpText[1] = string.Format(Localization.GetText(203), "10");
                StartCoroutine(Purchase(-10));
            } else {
                //Начисление победы
                if (loaded) {
                    helpText[0] = Localization.GetText(172);
                }
                if (v < 4) { //ноотропы
                    if (v == 2) {
                        data.nootrop += 3;
                    } else if (v == 3) {
                        data.nootrop += 10;
                    }
                    helpText[1] = Localization.GetText(187);
                } else if (v < 6 || v == 10 || v == 11) { //деньги
                    if (v == 4) {
                        StartCoroutine(Purchase(-15 * 1000));
                    } else if (v == 5) {
                        StartCoroutine(Purchase(-50 * 1000));
                    } else if (v == 10) {
                        StartCoroutine(Purchase(-2 * 1000));
                    } else if (v == 11) {
                        StartCoroutine(Purchase(-5 * 1000));
                    }
                    helpText[1] = Localization.GetText(173);
                } else if (v == 6 && !data.cat) {
                    data.cat = true;
                    data.catName = Localization.GetText(183);
                    catObject.gameObject.SetActive(true);
                    helpText[1] = Localization.GetText(200);
                } else if (v < 9) { //бессмертие или воскрешение
                    if (v == 8) {
                        data.infRevive = true;
                    }
                    Revil(); 
                }
                Purchaser.use.InitializePurchasing(true); //восстанавливает отсутствующие покупки
            }
        }
    }
    //menu
    public virtual void MoneyCheat() {
        data.money += 500;
    }
    /// <summary>
    /// Moves time[1] back one before saving and reloading.
    /// </summary>
    public virtual void PlusDayCheat() {
        TimeCont.use.time[1] -= 1;
        OnApplicationQuit();
        Application.LoadLevel(0);    
    }
    public virtual void IgnorePause(bool v) {
        ignorePause = v;
    }
    public virtual void Coffee() {
        ShowAd(1);
        ShowAd(2);
        ShowAd(3);
        ShowAd(4);
        ShowAd(5);
        ShowAd(6);
    }
    public virtual void AdInitialize() {
        Advertisement.Initialize("YOUR_GAME_ID");
    }
    /// <summary>
    /// Forwards to Donate with reload, so rewards other than 1 and 9 reload the scene.
    /// </summary>
    public virtual void ShowAd(int v) {
        Donate(v, true);
    }
    //Tutorial
    public virtual void Tutorial() {
        tutorialNum += 1;
        if (tutorialNum == 0) {
            selectName = 1;
        } else {
            selectName = 0;
        }
        tutorial[tutorialNum].Start();
    }
    public virtual void TutorialEnd() {
        ResetText();
        tutorialNum = -1;
    }
    //остальное
    public virtual IEnumerator ButtonClick() {
        buttonClick = true;
        yield return new WaitForEndOfFrame();
        buttonClick = false;
    }
    public virtual bool GetButtonClick() {
        return buttonClick;
    }
    /// <summary>
    /// Toggles music and stores the choice as 1 or 0, which Start reads next launch.
    /// </summary>
    public void Sound() {
        if (a.isPlaying) {
            a.Pause();
            PlayerPrefs.SetInt("sound", 0);
        } else {
            a.Play();
            PlayerPrefs.SetInt("sound", 1);
        }
    }
    /// <summary>
    /// Builds the language submenu from assets under Resources/Language; each entry sends
    /// SetLanguage with its own index.
    /// </summary>
    public virtual void GetLanguages() {
        UnityEngine.Object[] v = Resources.LoadAll("Language",typeof(object));
        menuButtons[0].submenu[2].submenu = new Action[v.Length];
        int j = 0;
        while (j < v.Length) {
            menuButtons[0].submenu[2].submenu[j] = new Action();
            menuButtons[0].submenu[2].submenu[j].name = v[j].name;
            menuButtons[0].submenu[2].submenu[j].message = "SetLanguage";
            menuButtons[0].submenu[2].submenu[j].messageNum = j;
            if (v[j].name == "Русский") {
                menuButtons[0].submenu[2].submenu[j].font = fonts[0];
            }
            j++;
        }
    }
    /// <summary>
    /// Stores the chosen name, saves and reloads so every text is rebuilt.
    /// </summary>
    public virtual void SetLanguage(int v) {
        PlayerPrefs.SetString("lang", menuButtons[0].submenu[2].submenu[v].name);
        Localization.use.ResetPath();
        OnApplicationQuit();
        Application.LoadLevel(0);
    }
    public virtual void About() {
        // Format fills slot {1} with the app version and writes {0} back unchanged, so a later
        // format can still fill it.
        actionEvents[1].@event.text = string.Format(actionEvents[1].@event.text, "{0}", Application.version);
    }
    //Синхронизация
    public virtual IEnumerator Sync(int v) { 
        if (v == 0) {
            if (CheckSync() && !csync) { // синхранизация данных
                Debug.Log("syncing");
                csync = true;
                // Saves first so the upload carries the current JSON, date and product string; a
                // successful reply is kept in syncLog[2]. The flag stays set for a one-second
                // cooldown.
                Save();
                WWW swww = new WWW(string.Format(server + "set.php?log={0}&pass={1}&s1={2}&s2={3}&s3={4}", Uri.EscapeDataString(syncLog[0]), Uri.EscapeDataString(syncLog[1]), Uri.EscapeDataString(PlayerPrefs.GetString("pl")), Uri.EscapeDataString(PlayerPrefs.GetString("date")), Uri.EscapeDataString(PlayerPrefs.GetString("assembly-info"))));
                yield return swww;
                if (string.IsNullOrEmpty(swww.error)) {
                    syncLog[2] = swww.text;
                }
                swww.Dispose();
                yield return new WaitForSeconds(1);
                csync = false;
            }
        } else if (v > 0 && v < 4) {
            // 3 shows the existing account; 1 and 2 clear the credentials first. selectName 2 + v
            // picks the fields, and the single button sends Sync(4).
            if (v == 3) {
                actionEvents[14].@event.nameNum = 266;
                actionEvents[14].@event.textNum = 272;
            } else {
                syncLog = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };
                actionEvents[14].@event.name = string.Empty;
                actionEvents[14].@event.nameNum = 266 + v;
            }
            EventStart(14);
            bigOptionButton = false;
            helpTextOption = new ChildEvent[1];
            helpTextOption[0] = CreateButton(string.Empty, 3, "Sync", 4);
            selectName = 2 + v;
        } else if (v == 4) {
            // Registration is allowed with just a login; the other requests need login and
            // password.
            if (CheckSync() || (selectName == 3 && syncLog[0] != string.Empty)) {
                int oldsn = selectName;
                selectName = 0;
                string url = null;
                if (oldsn == 3) { // регистрация
                    url = string.Format(server + "reg.php?log={0}", Uri.EscapeDataString(syncLog[0]));
                } else if (oldsn == 4 || oldsn == 0) { // получение номера без привязки
                    url = string.Format(server + "getNum.php?log={0}&pass={1}", Uri.EscapeDataString(syncLog[0]), Uri.EscapeDataString(syncLog[1]));
                } else if (oldsn == 5) { // смена пароля
                    url = string.Format(server + "chpass.php?log={0}&pass={1}&npass={2}", Uri.EscapeDataString(syncLog[0]), Uri.EscapeDataString(syncLog[1]), Uri.EscapeDataString(syncLog[3]));
                }
                // A random parameter makes each request URL different so cached replies are not
                // reused.
                url += "&t=" + UnityEngine.Random.value; // чтоб не было вопросов к кэшу
                www = new WWW(url);
                Debug.Log("www " + oldsn);
                if (www != null) {
                    yield return www;
                    if (www != null && string.IsNullOrEmpty(www.error)) {
                        bool error = false;
                        // The reply "logerror" counts as failure. For registration and password
                        // change "userexists" is an error, and any other reply becomes the stored
                        // password.
                        if (www.text == "logerror") {
                            error = true;
                        }
                        if (oldsn == 3 || oldsn == 5) {
                            if (www.text == "userexists") {
                                error = true;
                                Error(Localization.GetText(274));
                            } else if (!error) {
                                syncLog[1] = www.text;
                            }
                        }
                        if (!error && CheckSync()) { //показать
                            actionEvents[14].@event.nameNum = 266;
                            actionEvents[14].@event.textNum = 0;
                            actionEvents[14].@event.text = string.Format(Localization.GetText(277), syncLog[0]) + "\n" + Localization.GetText(273);
                            EventStart(14);
                            yield return new WaitForEndOfFrame();
                            submenu2 = -1;
                        }
                    } else { //ошибка
                        Error(Localization.GetText(276));
                    }
                }
            }
        } else if (v == 5) {
            syncLog = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };
            Back();
        }
    }
    public virtual void SynchronizationMenu() { //срабатывает 1 раз
        menuButtons[0].submenu[4].hide = false;
    }
    /// <summary>
    /// True only when the log exists, is non-empty and both login and password are non-empty.
    /// </summary>
    public virtual bool CheckSync() {
        bool v = syncLog != null;
        if (v) {
            v = syncLog.Length != 0;
        }
        if (v) {
            v = syncLog[0] != string.Empty;
        }
        if (v) {
            v = syncLog[1] != string.Empty;
        }
        return v;
    }
    //геймплейные функции
    public virtual void OnDisable() {
        OnApplicationQuit();
    }
    /// <summary>
    /// Pausing saves, then clears cSave so a quit soon after can save again. Resuming after the
    /// first frame reloads the scene, so Start re-applies the time spent away, unless ignorePause
    /// is set.
    /// </summary>
    public virtual void OnApplicationPause(bool v) {
        if (v) {
            OnApplicationQuit();
            cSave = false;
        } else if (Time.timeSinceLevelLoad > Time.deltaTime && !ignorePause) {
            Application.LoadLevel(Application.loadedLevelName);
        }
    }
    //SystemFunction
    public virtual void Kill() {
        // The first state is zeroed before the save and reload.
        player.states[0].current = 0;
        OnApplicationQuit();
        Application.LoadLevel(0);
    }
    /// <summary>
    /// Saves only when this frame has not saved yet, the player is still enabled and more than half
    /// a second has passed since load. In auto mode an idle player is set to action 3 when state 1
    /// is below state 2 or a pillow is equipped, otherwise to action 2.
    /// </summary>
    public virtual void OnApplicationQuit() {
        if (cSave == false && player != null && use != null && player.enabled == true && Time.timeSinceLevelLoad > 0.5f) {
            if (player.cAction2 == 0 && data.autoMode) {
                if (player.states[1].current < player.states[2].current || data.pillow != 0) {
                    player.cAction2 = 3;
                } else {
                    player.cAction2 = 2;
                }
            }
            PlayerPrefs.SetString("version", Application.version);
            Save();
            if (push && !player.dead) {
                Push(2);
            }
            cSave = true;
        }
    }
    public void Save() {
        // Money still pending in a Purchase coroutine is applied at once so the JSON holds the
        // final amount.
        if (cPurchase != 0) {
            data.money -= cPurchase;
            cPurchase = 0;
        }
        for (int i = 0; i < player.states.Length; i++) {
            data.states[i] = (float)player.states[i].current; 
        }
        data.action = player.cAction2;
        PlayerPrefs.SetString("pl", JsonUtility.ToJson(data));
        string productSave = null;
        // Four characters per product: its save counter followed by three random digits. Counters
        // 1 and 0 give something like 1xxx0xxx; a counter of 10 or more makes its block longer.
        for (int i = 0; i < Purchaser.use.products.Length * 4; i++) {
            if (i % 4 == 0 || i == 0) {
                productSave += Purchaser.use.products[i / 4].save; 
            } else {
                productSave += UnityEngine.Random.Range(0, 10);
            }
        }
        if (syncLog != null && syncLog.Length > 3) {
            PlayerPrefs.SetString("sync", syncLog[0] + ";" + syncLog[1] + ";" + syncLog[2] + ";" + syncLog[3]);
        }
        PlayerPrefs.SetString("assembly-info", productSave);
        TimeCont.use.SaveDate();
    }
    public virtual void ActivePush() {
        push = !push;
        if (push) {
            Push(1);
            PlayerPrefs.SetInt("push", 1);
        } else {
            PlayerPrefs.SetInt("push", 0);
        }
    }
    /// <summary>
    /// Charges half the current money; the explanation window opens only when no event is running.
    /// </summary>
    public virtual void TimeMachine() {
        if (!player.dead) {
            if (data.cEvent == 0) {
                StartCoroutine(ResetText(1));
                helpText[0] = Localization.GetText(263);
                helpText[1] = Localization.GetText(264);
            }
            StartCoroutine(Purchase(-(data.money / 2)));
        }
    }
    /// <summary>
    /// Encrypts the UTF-16 bytes with DES using key and iv and returns Base64; Decrypt reverses
    /// both steps.
    /// </summary>
    public virtual string Crypt(string v) {
        byte[] input = Encoding.Unicode.GetBytes(v);
        DES cipher = DES.Create();
        ICryptoTransform encryptor = cipher.CreateEncryptor(key, iv);
        return Convert.ToBase64String(encryptor.TransformFinalBlock(input, 0, input.Length));
    }
    public virtual string Decrypt(string v) {
        byte[] input = Convert.FromBase64String(v);
        DES cipher = DES.Create();
        ICryptoTransform decryptor = cipher.CreateDecryptor(key, iv);
        return Encoding.Unicode.GetString(decryptor.TransformFinalBlock(input, 0, input.Length));
    }
    /// <summary>
    /// 1 does nothing, 2 schedules notices as the app leaves, 3 cancels all scheduled notices.
    /// </summary>
    public virtual void Push(int v) {
        if (v == 1) { // Сообщение о новых уведомлениях разработчика (Не используется ещё + чтоб не походило на спам не стоит его присылать каждый раз когда они появляются)
        } else if (v == 2) { // Уведомления об окончании всего игровых значений + дополнения из-за которых можно ожидать
            // o becomes the shortest time until a falling state empties, current / coof, taking
            // the first value found when o is 0. While a door event waits, state 2 drains at |coof
            // × 100|.
            float t;
            float o = 0;
            int i = 0;
            while (i < player.states.Length) {
                if (player.states[i].coof > 0 || (data.doorEvent > 0 && i == 2)) {
                    t = (float)(player.states[i].current / (data.doorEvent > 0 && i == 2 ? Mathf.Abs(player.states[i].coof * 100) : player.states[i].coof));
                    if (t < o || o == 0) {
                        o = t;
                    }
                } else {
                    // States with coof ≤ 0 schedule a notice for when they reach their limit:
                    // limit 100, current 40, coof −0.01 gives 6000 seconds.
                    t = (float)((player.states[i].GetLimit() - player.states[i].current) / -player.states[i].coof);
                    if (t > 0) {
                        SetPush((int)t, Localization.GetText(player.states[i].nameNum) + ": " + Localization.GetText(25));
                    }
                }
                i++;
            }
            
            // Warnings go out 15 minutes and 1, 2 and 3 hours before o, each only if o is longer
            // than that lead. If no state was counted, o stays 0 and the final notice fires
            // immediately.
            float[] u = new float[] { 0.25f * 60 * 60, 1 * 60 * 60, 2 * 60 * 60, 3 * 60 * 60 };

            foreach (int time in u) {
                if (o > time) {
                    SetPush((int)(o - time), string.Format(Localization.GetText(218), TextTimer(time)));
                }
            }
            SetPush((int)o, Localization.GetText(101));
            //время до еды, заказов
            if (data.eat.order && data.eat.timer > 0 && data.eat.timer < o) {
                SetPush((int)data.eat.timer, string.Format(Localization.GetText(108), Localization.GetText(pc.co.actions[2].actions[data.cEat].nameNum).Split(' ')[0]));
            }

            for (i = 0; i < data.shop.Length; i++) {
                for (int j = 0; j < data.shop[i].items.Length; j++) {
                    if (data.shop[i].items[j].order && data.shop[i].items[j].timer > 0 && data.shop[i].items[j].timer < o) {
                        SetPush((int)data.shop[i].items[j].timer, string.Format(Localization.GetText(108), Localization.GetText(pc.item[i].item[j].nameNum)));
                    }
                }
            }

            if (data.speedTime > 0) {
                SetPush((int)data.speedTime, Localization.GetText(225));
            }
        } else if (v == 3) {
            NotificationManager.CancelAll();
        }
    }
    /// <summary>
    /// Schedules one notification s seconds from now with the app icon.
    /// </summary>
    public virtual void SetPush(int s, string t) {
        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(s), "Your Life", t, new Color(0, 0.6f, 1), NotificationIcon.Event);
        Debug.Log("Push: " + t + "\nTime: " + s);
    }
    public virtual void Quit() {
        Application.Quit();
    }
    #endregion
}
