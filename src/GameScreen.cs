/*
 * Runs one fight scene from start to finish. It spawns the chosen hero, and in online mode a
 * second hero as the opponent. It forwards touch input to the hero's IPlayerController and counts
 * taps for analytics. For offline play it watches the hero's x against checkpoint data, locks the
 * camera there, and spawns enemy waves. Kills are counted down through SetEnemyDie_2, which moves
 * to the next wave, then the next checkpoint, and finally to a win. The steps share the static
 * Instance, ConfigGame.stateGame and the global Time.timeScale. Popups freeze that time scale or
 * slow it, and the matching close handlers restore it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

public class GameScreen : MonoBehaviour
{
    /// <summary>
    /// Tap counters for each button. ActiveAnalyticOutGame reports all of them, and the MAP_LOSE
    /// event gets the A, Q, W and R counters. Q, W, E and R rise only through UpdateCountClick. F
    /// rises both there and in Touch_Attack_F. A and J rise only in their own touch handlers.
    /// </summary>
    public int countCickQ;

    public int countCickW;

    public int countCickE;

    public int countCickR;

    public int countCickA;

    public int countCickJ;

    public int countCickF;

    /// <summary>
    /// Sum of absolute x movement passed to UpdateQuangDuongDiChuyen. It is sent to analytics
    /// rounded to two decimals.
    /// </summary>
    public double countQuangDuongDiChuyen;

    /// <summary>
    /// Sum of the damage values passed to UpdateCountGayDamage.
    /// </summary>
    public double countGayDam;

    /// <summary>
    /// Overwritten from GetPercentSubHPPlayer just before the analytics event is sent, so it is
    /// only meaningful at that moment.
    /// </summary>
    public double countMatHP;

    /// <summary>
    /// Sent as the third value of the MAP_LOSE event.
    /// </summary>
    public int countEnemyDie;

    public CanvasScaler canvasScaler;

    public MMInfoPlayer mmInfoPlayer;

    public MMInfoPlayer mmEnemyInfoPlayer;

    public GameObject _kungfuPlayer;

    public GameObject _enemyPvPPlayer;

    public MMInfoCharacter _kungfu_mmInfoCharacter;

    public MMHPPlayer _kungfu_mmHPPlayer;

    public MMInfoTalent _kungfu_mmInfoTalent;

    public MMInfoCharacter _enemy_mmInfoCharacter;

    public MMHPPlayer _enemy_mmHPPlayer;

    public Transform EffectTransform;

    public MapGenerator map;

    /// <summary>
    /// Index into the current level's checkpoint list. It starts at 0 and is advanced only by
    /// ActiveCamera.
    /// </summary>
    private int _currentCheckPoint;

    /// <summary>
    /// Latch that makes CheckPlayerEnterCheckPoint fire once per checkpoint. It is set on entry and
    /// cleared by ActiveCamera when the next checkpoint becomes active.
    /// </summary>
    public bool isPlayerEnterCheckPoint;

    public GameObject blockLeft;

    public GameObject blockRight;

    private GameObject mainCamera;

    /// <summary>
    /// Enemies of the current wave not yet reported dead. SpawnEnemyCheckPointWay sets it to the
    /// wave's total before any spawn delay runs, and SetEnemyDie_2 counts it down.
    /// </summary>
    private int countEnemy;

    public MMTime mmTime;

    public Text txtMap;

    private int countExp;

    /// <summary>
    /// Items dropped in this run. AddRewardEnemyDie uses it to skip duplicate drops, and the win
    /// popup receives it.
    /// </summary>
    private List<Item> listRewardItems = new List<Item>();
    [HideInInspector]
    public bool isShowEffect_Effup_Player = true;
    [HideInInspector]
    public bool isShowEffect_Effup_Enemy = true;
    /// <summary>
    /// Set once SaveMeSuccess has run. It is passed to the lose popup and adds 100 to
    /// GetPercentSubHPPlayer.
    /// </summary>
    private bool isUseSaveMe;

    private IPlayerController playerController;

    private IAI_PlayerController iAIPlayerController;

    private int indexTowerFinshed;

    /// <summary>
    /// Holds the most recently awakened GameScreen. Awake destroys the GameObject of any earlier
    /// holder.
    /// </summary>
    private static GameScreen instance;

    /// <summary>
    /// While true, Update widens the camera boundaries each frame. StopCamera clears it and
    /// ActiveCamera sets it.
    /// </summary>
    private bool isReset;

    /// <summary>
    /// Y of the active checkpoint, stored by StopCamera. It is the base height for every enemy
    /// spawned at that checkpoint.
    /// </summary>
    private float checkPointSpawnEnemy_Y;

    private ProCamera2DNumericBoundaries cam;

    public Transform enemysTranform;

    /// <summary>
    /// Index of the current wave within the active checkpoint. It is reset to 0 per checkpoint and
    /// raised by GoToNextCreepWay.
    /// </summary>
    private int creepWay;

    /// <summary>
    /// Number of waves at the active checkpoint. SetEnemyDie_2 compares creepWay + 1 against it.
    /// </summary>
    private int maxCreepWay;

    /// <summary>
    /// Enemy prefabs loaded by LoadAllPrefab. Each is renamed to its type name so
    /// GetEnemyPrefabByName can match on name.
    /// </summary>
    private List<GameObject> listEnemysPrefabs = new List<GameObject>();

    /// <summary>
    /// X of the checkpoint that triggered spawning. Later waves and the *_AfterTutorial re-entries
    /// spawn around this same x.
    /// </summary>
    private float checkPointX;

    public MMInfoBoss mmInfoBoss;

    private GameObject bossObject;

    private bool isFinishCreepWayCheckPoint;

    public GameObject GUIPlayer;

    /// <summary>
    /// Prefab returned by GetEnemyPrefabByName when no loaded prefab has the requested name.
    /// </summary>
    private GameObject enemyDefaultPrefab;

    private GameObject monsterOutprefab;

    public GameObject jumpEffect;

    public GameObject fallDownEffect;


    public WinPopup winPopup;

    public MMLevelUp mmLevelUp;

    public LosePopup losePopup;

    public PausePopup pausePopup;

    public MMCountEnemy mmCountEnemy;

    public MMAutoNotification mmAutoNtotification;

    public ButtonAutoController buttonAuto;

    public MMTowerInfo towerInfo;

    public NextFloorPopup nextFloorPopup;

    /// <summary>
    /// Floor asked for by ShowNextFloorPopup. It becomes currTower only when TouchNextFloorPopup
    /// runs.
    /// </summary>
    [NonSerialized]
    public int indexNextFloor;

    /// <summary>
    /// Tower floor in play, starting at 1. A wave whose tower value exceeds it opens the next-floor
    /// popup instead of spawning.
    /// </summary>
    [NonSerialized]
    public int currTower = 1;

    /// <summary>
    /// True from the moment ShowNextFloorPopup shows an interstitial until TouchNextFloorPopup
    /// clears it.
    /// </summary>
    [NonSerialized]
    public bool isShowAds_NextFloor;

    public FinishFloorPopup finishFloorPopup;

    public FinishPvPPopup finishPvPPopup;

    public StartPvPPopup startPvPPopup;

    private float RATIO = 1.7777778f;

    /// <summary>
    /// Units per second by which Update moves each camera boundary outward while isReset is true.
    /// </summary>
    public float speed = 1f;

    public static GameScreen Instance
    {
        get
        {
            return GameScreen.instance;
        }
    }

    /// <summary>
    /// Destroying the previous instance's GameObject keeps Instance pointing at this scene's
    /// screen. Time.timeScale is global and survives scene loads, and this class leaves it at 0 or
    /// 0.3 for several popups, so it is reset to 1 here. The hero is created in Awake so it exists
    /// before Start schedules Player_Out.
    /// </summary>
    private void Awake()
    {
        if (GameScreen.instance != null)
        {
            UnityEngine.Object.Destroy(GameScreen.instance.gameObject);
        }
        GameScreen.instance = this;

        // Screens up to RATIO (16:9) wide match width; wider ones match height.
        if ((float)UnityEngine.Screen.width / UnityEngine.Screen.height <= this.RATIO)
        {
            this.canvasScaler.matchWidthOrHeight = 0f;
        }
        else
        {
            this.canvasScaler.matchWidthOrHeight = 1f;
        }

        this.mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        Time.timeScale = 1f;
        Config.LoadHeroEquipment();
        // A nonzero HERO_TRY loads that hero id instead of CURRENT_HERO.
        if (Config.HERO_TRY != 0)
        {
            LoadPlayer(Config.HERO_TRY);
        }
        else 
        {
            Config.LoadHeroEquipment();
            LoadPlayer(Config.CURRENT_HERO);
        }
    }
    /// <summary>
    /// Instantiates the hero at x 0, z 500 and adds it as a ProCamera2D target with offset (0, 1),
    /// then leaves it inactive until Player_Out runs. In online mode the hero moves to x -2.7, and
    /// a second copy for the opponent's baseId appears at x 3. The opponent is parented under
    /// enemysTranform, so it counts as a child in CheckFinishedEnemyCheckPoint.
    /// </summary>
    public void LoadPlayer(int _idPlayer)
    {
        if (Config.HERO_TRY != 0)
        {
            this._kungfuPlayer = UnityEngine.Object.Instantiate<GameObject>(Config.GetPlayer_AssetBundle(_idPlayer), new Vector3(0f, -1.15f, 500f), Quaternion.identity);
            global::Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.AddCameraTarget(_kungfuPlayer.transform, 1f, 1f, 0f, new Vector2(0f, 1f));
            this._kungfuPlayer.gameObject.SetActive(false);
        }
        else
        {
            this._kungfuPlayer = UnityEngine.Object.Instantiate<GameObject>(Config.GetPlayer_AssetBundle(_idPlayer), new Vector3(0f, -1.15f, 500f), Quaternion.identity);
            global::Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.AddCameraTarget(_kungfuPlayer.transform, 1f, 1f, 0f, new Vector2(0f, 1f));
            this._kungfuPlayer.gameObject.SetActive(false);
            
            if (Config.online)
            {
                this._kungfuPlayer.transform.localPosition = new Vector3(-2.7f, -1.15f, 500f);
            }
            
            if (Config.online)
            {
                this._enemyPvPPlayer = UnityEngine.Object.Instantiate<GameObject>(Config.GetPlayer_AssetBundle(Config.opponentHero.baseId), new Vector3(3f, -1.15f, 500f), Quaternion.identity);

                // The opponent is built from the same hero asset path as the player. Its root and
                // its collider/attack child therefore get the Enemy and AttackEnemy tags and
                // layers, which tell it apart from the player's copy.
                this._enemyPvPPlayer.gameObject.transform.parent = GameScreen.Instance.enemysTranform;

                this._enemyPvPPlayer.tag = "Enemy";
                this._enemyPvPPlayer.layer = 9;

                //hp
                this._enemyPvPPlayer.GetComponent<MMHPPlayer>().SetNotPlayer();
                this._enemyPvPPlayer.transform.Find("collider/attack").tag = "AttackEnemy";
                this._enemyPvPPlayer.transform.Find("collider/attack").gameObject.layer = LayerMask.NameToLayer("AttackEnemy");

                this._enemyPvPPlayer.gameObject.SetActive(false);

                // This base id has six extra attack objects, 1005_eff through 1005_eff_6, each
                // with a 1005_atk child, and each is retagged the same way. Transform.Find returns
                // null for a missing path, so every listed path must exist in the prefab.
                if (Config.opponentHero.baseId == 1005)
                {
                    this._enemyPvPPlayer.transform.Find("1005_eff/1005_atk").tag = "AttackEnemy";
                    this._enemyPvPPlayer.transform.Find("1005_eff/1005_atk").gameObject.layer = LayerMask.NameToLayer("AttackEnemy");
                    this._enemyPvPPlayer.transform.Find("1005_eff_2/1005_atk").tag = "AttackEnemy";
                    this._enemyPvPPlayer.transform.Find("1005_eff_2/1005_atk").gameObject.layer = LayerMask.NameToLayer("AttackEnemy");
                    this._enemyPvPPlayer.transform.Find("1005_eff_3/1005_atk").tag = "AttackEnemy";
                    this._enemyPvPPlayer.transform.Find("1005_eff_3/1005_atk").gameObject.layer = LayerMask.NameToLayer("AttackEnemy");
                    this._enemyPvPPlayer.transform.Find("1005_eff_4/1005_atk").tag = "AttackEnemy";
                    this._enemyPvPPlayer.transform.Find("1005_eff_4/1005_atk").gameObject.layer = LayerMask.NameToLayer("AttackEnemy");
                    this._enemyPvPPlayer.transform.Find("1005_eff_5/1005_atk").tag = "AttackEnemy";
                    this._enemyPvPPlayer.transform.Find("1005_eff_5/1005_atk").gameObject.layer = LayerMask.NameToLayer("AttackEnemy");
                    this._enemyPvPPlayer.transform.Find("1005_eff_6/1005_atk").tag = "AttackEnemy";
                    this._enemyPvPPlayer.transform.Find("1005_eff_6/1005_atk").gameObject.layer = LayerMask.NameToLayer("AttackEnemy");
                }
            }
        }
    }

    /// <summary>
    /// Enemy prefabs are preloaded only for offline play outside test mode; online matches have no
    /// waves. Chapter 0 plays "ingame", chapter 1 plays "pvp" and any other chapter plays "tribe".
    /// Player_Out is delayed by 0.5 s.
    /// </summary>
    void Start()
    {
        buttonAuto.gameObject.SetActive(false);
        mmCountEnemy.gameObject.SetActive(true);
        if (!ConfigGame.isTest && !Config.online)
        {
            LoadAllPrefab();
        }
        listRewardItems.Clear();
        ConfigGame.stateGame = ConfigGame.STATE_START;

        SoundManager.Instance.endMusic();
        if (Config.CURRENT_CHAPTER == 0)
            SoundManager.Instance.runMusic("ingame");
        else if (Config.CURRENT_CHAPTER == 1)
            SoundManager.Instance.runMusic("pvp");
        else
            SoundManager.Instance.runMusic("tribe");

        isShowEffect_Effup_Player = true;
        isShowEffect_Effup_Enemy = true;

        if (Config.HERO_TRY != 0)
            mmLevelUp.setStartLevel(Config.GetLevelHero());
        else
            mmLevelUp.setStartLevel(Config.GetLevelHero());

        // Levels 2000, 1000, 1001 and 1002 get labels from their own text keys, and level 2000
        // also hides the enemy counter. Any other level shows chapter and level one-based: chapter
        // 0, level 2 gives the txtMap text followed by " 1-3".
        if (Config.CURRENT_LEVEL == 2000)
        {
            mmCountEnemy.gameObject.SetActive(false);
            txtMap.text = LanguageManager.GetText("txtMap") + " " + LanguageManager.GetText("Tower");
        }
        else if (Config.CURRENT_LEVEL == 1000)
        {
            txtMap.text = LanguageManager.GetText("txtMap") + " " + LanguageManager.GetText("txtGold");
        }
        else if (Config.CURRENT_LEVEL == 1001)
        {
            txtMap.text = LanguageManager.GetText("txtMap") + " " + LanguageManager.GetText("txtSteel");
        }
        else if (Config.CURRENT_LEVEL == 1002)
        {
            if (Config.online)
                txtMap.text = LanguageManager.GetText("txtPvP") + "";
            else
                txtMap.text = LanguageManager.GetText("txtTry") + "";
        }
        else
            txtMap.text = LanguageManager.GetText("txtMap") + " " + (Config.CURRENT_CHAPTER+1) + "-" + (Config.CURRENT_LEVEL + 1) ;
        Invoke("Player_Out", 0.5f);
    }

    /// <summary>
    /// Timeline after Start: the hero shows at 0.5 s, Player_InitInfo runs at 0.7 s and
    /// STATE_PLAYING is set at 1.0 s. Components are therefore bound before play starts. Touch
    /// handlers fired before 0.7 s find playerController null.
    /// </summary>
    public void Player_Out()
    {
        _kungfuPlayer.gameObject.SetActive(true);
        if (Config.online)
        {
            _enemyPvPPlayer.gameObject.SetActive(true);

            ShowStartPvPPopup();
        }

        Invoke("SetGamePlaying", 0.5f);
        Invoke("Player_InitInfo", 0.2f);
    }

    /// <summary>
    /// Looks up the hero's controller, AI controller, info, HP and talent components, then fills
    /// the HUD panel. InitButtonController must run after this because it reads
    /// _kungfu_mmInfoCharacter and _kungfu_mmInfoTalent. For levels 1000, 1001 and 2000 the auto
    /// button is shown and switched on immediately through TouchAuto.
    /// </summary>
    public void Player_InitInfo()
    {
        UnityEngine.Debug.Log("Player_InitInfoPlayer_InitInfoPlayer_InitInfoPlayer_InitInfoPlayer_InitInfo");
        playerController = (IPlayerController)this._kungfuPlayer.GetComponent(typeof(IPlayerController));
        iAIPlayerController = (IAI_PlayerController)this._kungfuPlayer.GetComponent(typeof(IAI_PlayerController));
        _kungfu_mmInfoCharacter = this._kungfuPlayer.GetComponent<MMInfoCharacter>();
        _kungfu_mmHPPlayer = this._kungfuPlayer.GetComponent<MMHPPlayer>();
        if (Config.HERO_TRY != 0)
        {
            _kungfu_mmHPPlayer.SetHPHero_Try();
        }
        _kungfu_mmInfoTalent = this._kungfuPlayer.GetComponent<MMInfoTalent>();
        mmInfoPlayer.InitInfo(_kungfu_mmInfoCharacter, _kungfu_mmHPPlayer, true, Config.GetPlayerName(), Config.GetLevelHero());


        // ================= PVP ==================
        
            if (Config.online)
            {
                // The opponent's panel takes its name and level from Config.opponentPvPEntry and
                // Config.opponentHero, not from the spawned object.
                _enemy_mmInfoCharacter = this._enemyPvPPlayer.GetComponent<MMInfoCharacter>();
                _enemy_mmHPPlayer = this._enemyPvPPlayer.GetComponent<MMHPPlayer>();

                UnityEngine.Debug.Log("mmEnemyInfoPlayermmEnemyInfoPlayermmEnemyInfoPlayermmEnemyInfoPlayer");
                mmEnemyInfoPlayer.InitInfo(_enemy_mmInfoCharacter, _enemy_mmHPPlayer, false, Config.opponentPvPEntry.user.username, Config.opponentHero.level);

                mmEnemyInfoPlayer.gameObject.SetActive(true);
            }
        

        InitButtonController();
        if(Config.CURRENT_LEVEL == 1000 || Config.CURRENT_LEVEL == 1001 || Config.CURRENT_LEVEL == 2000)
        {
            buttonAuto.gameObject.SetActive(true);
            buttonAuto.TouchAuto();
        }
    }

    /// <summary>
    /// Invoked from Player_Out. Update's checkpoint polling is gated by other conditions, but other
    /// code may wait for this state.
    /// </summary>
    public void SetGamePlaying()
    {
        ConfigGame.stateGame = ConfigGame.STATE_PLAYING;
    }

    /// <summary>
    /// countMatHP is refreshed first so the event carries the current HP percent. The event key is
    /// one-based: chapter 0, level 4 gives "Map_1_5". Range_Move is rounded to two decimals before
    /// sending.
    /// </summary>
    public void ActiveAnalyticOutGame()
    {
        Instance.countMatHP = Instance.GetPercentSubHPPlayer();
        AnalyticsClient.Instance.setAnalyticValue("Map_" + (Config.CURRENT_CHAPTER + 1) + "_" + (Config.CURRENT_LEVEL + 1), new Firebase.Analytics.Parameter[]
		{
			new Firebase.Analytics.Parameter("Click_Q", (long)Instance.countCickQ),
			new Firebase.Analytics.Parameter("Click_W", (long)Instance.countCickW),
			new Firebase.Analytics.Parameter("Click_E", (long)Instance.countCickE),
            new Firebase.Analytics.Parameter("Click_R", (long)Instance.countCickR),
            new Firebase.Analytics.Parameter("Click_F", (long)Instance.countCickF),
			new Firebase.Analytics.Parameter("Click_J", (long)Instance.countCickJ),
			new Firebase.Analytics.Parameter("Click_A", (long)Instance.countCickA),
            new Firebase.Analytics.Parameter("Range_Move", System.Math.Round(Instance.countQuangDuongDiChuyen,2)),
			new Firebase.Analytics.Parameter("Dam_Player", Instance.countGayDam),
            new Firebase.Analytics.Parameter("Lose_HP", Instance.countMatHP)
		});

        FirebaseDatabaseClient.Instance.clickAddEventAnalytic("MAP_LOSE", new object[]{
            (Config.CURRENT_CHAPTER + 1),
            (Config.CURRENT_LEVEL + 1),
            this.countEnemyDie,
            Instance.countCickA,
            Instance.countCickQ,
            Instance.countCickW,
            Instance.countCickR
        });
    }

    /// <summary>
    /// Checkpoint polling runs every frame for offline, non-test play until the state is STATE_WIN.
    /// While isReset is true, each boundary moves outward by deltaTime * speed and stops at -6.4 on
    /// the left and 100 on the right. At speed 1 and 60 fps, that is about 0.017 units per frame.
    /// </summary>
    void Update()
    {
        if(!ConfigGame.isTest && !Config.online) if (ConfigGame.stateGame != ConfigGame.STATE_WIN) CheckPlayerEnterCheckPoint(_currentCheckPoint); 

        if (isReset)
        {
            if (cam.LeftBoundary > -6.4f)
                cam.LeftBoundary -= Time.deltaTime * speed;
            else
                cam.LeftBoundary = -6.4f;

            if (cam.RightBoundary < 100)
                cam.RightBoundary += Time.deltaTime * speed;
            else
                cam.RightBoundary = 100;
        }
    }

    /// <summary>
    /// Movement handlers forward straight to playerController. They need Player_InitInfo to have
    /// run first.
    /// </summary>
    public void TouchFirstRunLeft()
    {
        playerController.setRunLeft();
    }
    public void SetParameterRunning()
    {
        playerController.setParameterRunning();
    }
    public void TouchReleaseRunLeft()
    {
        playerController.setWaitting();
    }

    public void TouchFirstRunRight()
    {
        playerController.setRunRight();
    }

    public void TouchReleaseRunRight()
    {
        playerController.setWaitting();
    }

    public void TouchResetRunning()
    {
        playerController.setResetRunning();
    }

    /// <summary>
    /// A tap counts as one A click. Holding the button adds one more every 0.6 s, so a 2 s hold
    /// adds three at 0.6, 1.2 and 1.8 s. Touch_Release_A stops the repeat. Invoke timing follows
    /// Time.timeScale, so no counts are added while time is frozen.
    /// </summary>
    public void Touch_Attack_A()
    {
        this.countCickA++;
        playerController.setAttack_A();
    }

    public void Touch_Pressed_A() {
        playerController.SetTouchPressed_A();
        InvokeRepeating("UpdateCountClickA", 0.6f, 0.6f);
    }
    
    public void Touch_Release_A() {
        playerController.SetTouchRelease_A();
        CancelInvoke("UpdateCountClickA");
    }

    public void UpdateCountClickA() {
        this.countCickA++;
    }

    /// <summary>
    /// Q and R also finish the current tutorial step when a tutorial object exists.
    /// </summary>
    public void Touch_Attack_Q()
    {
        if (MMTutorial.Instance != null)
        {
            MMTutorial.Instance.FinishCur_Touch_Skip();
        }
        playerController.setAttack_Q();
    }
    public void Touch_Attack_W()
    {
        playerController.setAttack_W();
    }
    public void Touch_Attack_E()
    {
        playerController.setAttack_E();
    }
    public void Touch_Attack_R()
    {
        if (MMTutorial.Instance != null)
        {
            MMTutorial.Instance.FinishCur_Touch_Skip();
        }
        playerController.setAttack_R();
    }
    public void Touch_Attack_F()
    {
        playerController.setAttack_F();
        countCickF++;
    }
    public void Touch_Jump()
    {
        playerController.setJump();
        countCickJ++;
    }

    /// <summary>
    /// Other callers report skill-button presses here. Only Q, W, E, R and F are counted, and any
    /// other SkillType is ignored.
    /// </summary>
    public void UpdateCountClick(SkillType buttonSkillType)
    {
        if(buttonSkillType == SkillType.SKILL_Q)
        {
            this.countCickQ++;
        }
        else if(buttonSkillType == SkillType.SKILL_W)
        {
            this.countCickW++;
        }
        else if(buttonSkillType == SkillType.SKILL_E)
        {
            this.countCickE++;
        }
        else if(buttonSkillType == SkillType.SKILL_R)
        {
            this.countCickR++;
        }
        else if(buttonSkillType == SkillType.SKILL_F)
        {
            this.countCickF++;
        }
    }

    public bool CheckSkillInUse(SkillType _buttonTypeSkill)
    {
        return playerController.CheckSkillInUse(_buttonTypeSkill);
    }

    public void SetResetSkill(SkillType _buttonTypeSkill)
    {
        playerController.SetResetSkill(_buttonTypeSkill);
    }

    public void back()
    {
        SceneManager.LoadScene("Story1");
        SoundManager.Instance.endMusic();
    }

    /// <summary>
    /// Clamps the camera to the active checkpoint and stores its y for spawning. Level 2000 reads
    /// level entry 0, levels 1000 and above drop 1000 (1002 reads entry 2), and lower levels are
    /// used as is. With a width of 10 at x 20 the bounds become 13.15 to 26.85. Without a width
    /// they are x ± 7.6, giving 12.4 to 27.6. Clearing isReset stops Update from widening them
    /// again.
    /// </summary>
    public void StopCamera()
    {
        int indexLevel;
        if(Config.CURRENT_LEVEL == 2000)
        {
            indexLevel = 0;
        }
        else if(Config.CURRENT_LEVEL >= 1000)
        {
            indexLevel = Config.CURRENT_LEVEL - 1000;
        }
        else
        {
            indexLevel = Config.CURRENT_LEVEL;
        }
        float x = (float)Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][indexLevel]["checkpoint"][_currentCheckPoint]["x"];
        float y = (float)Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][indexLevel]["checkpoint"][_currentCheckPoint]["y"];
        this.checkPointSpawnEnemy_Y = y;
        this.cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<global::Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>();
        if (Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][indexLevel]["checkpoint"][_currentCheckPoint]["width"] != null)
        {
            // The bounds sit 1.85 outside the arena walls at x ± width/2.
            cam.LeftBoundary = x - (float)Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][indexLevel]["checkpoint"][_currentCheckPoint]["width"] / 2 - 1.85f;

            cam.RightBoundary = x + (float)Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][indexLevel]["checkpoint"][_currentCheckPoint]["width"] / 2 +1.85f;
        }
        else
        {
            cam.LeftBoundary = x - 7.6f;
            cam.RightBoundary = x + 7.6f;
        }

        isReset = false;
    }

    /// <summary>
    /// Unlocks the camera, so Update starts widening the bounds, and removes the arena walls. It
    /// then moves to the next checkpoint and clears the entry latch, so Update begins polling the
    /// new index. Each call advances the index by one.
    /// </summary>
    public void ActiveCamera()
    {
        isReset = true;

        //  gán lại cameraa
        this.cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<global::Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>();
        Vector3 posCam = cam.gameObject.transform.position;
        map.ActiveAreaBlock(false);
        _currentCheckPoint++;
        isPlayerEnterCheckPoint = false;
    }

    /// <summary>
    /// The level index comes from CURRENT_LEVEL with 2000 or 1000 subtracted, and the checkpoint
    /// position from CAMPAIGN_DATA. A checkpoint with x at most 1 never triggers. Otherwise the
    /// first frame the hero's x reaches it sets the latch, and the following steps run once for
    /// that checkpoint.
    /// </summary>
    public void CheckPlayerEnterCheckPoint(int checkPoint)
    {
        int indexLevel ;
        if(Config.CURRENT_LEVEL >= 2000)
        {
            indexLevel = Config.CURRENT_LEVEL - 2000;
        }
        else if(Config.CURRENT_LEVEL >= 1000)
        {
            indexLevel = Config.CURRENT_LEVEL - 1000;
        }
        else
        {
            indexLevel = Config.CURRENT_LEVEL;
        }

        float x = (float)Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][indexLevel]["checkpoint"][checkPoint]["x"];
        float y = (float)Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][indexLevel]["checkpoint"][checkPoint]["y"];
        if (x <= 1)
            return;
        if (_kungfuPlayer.transform.position.x >= x && !isPlayerEnterCheckPoint)
        {
            isPlayerEnterCheckPoint = true;

            //  khóa cam
            StopCamera();
            // generate vách
            map.ActiveAreaBlock(true);
            // Only a checkpoint with a width entry resizes the walls. Otherwise the block keeps
            // its previous range.
            if (Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][indexLevel]["checkpoint"][checkPoint]["width"] != null)
            {
                map.ChangeRangeBlock((float)Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][indexLevel]["checkpoint"][checkPoint]["width"]);
            }
            map.AreaBlockObject.transform.position = new Vector3(x, y, 550f);

            GogoEffect.Instance.SetGogo(false);
            SpawnEnemyCheckPoint(checkPoint, x);
        }
    }

    /// <summary>
    /// Stores x so later waves and the tutorial re-entries use it. Tower mode shows the tower of
    /// wave 0 and spawns it at once. Elsewhere the spawn branch runs only when MMTutorial.Instance
    /// exists. A matching tutorial step on the first checkpoint of chapter 0 levels 0, 4, 8 or 9 on
    /// normal difficulty then stops the hero and spawns nothing. In that case
    /// SpawnEnemyCheckPoint_AfterTutorial repeats the call with the saved checkpoint and x.
    /// </summary>
    public void SpawnEnemyCheckPoint(int _checkPoint, float _currX)
    {
        checkPointX = _currX;
        if (Config.CURRENT_LEVEL == 2000)
        {
            int tower = ConfigGame.GetTower_CreepWay_CheckPoint_Level(Config.CURRENT_LEVEL, _checkPoint, 0);
            ShowTowerInfo(tower);

            creepWay = 0;
            maxCreepWay = ConfigGame.GetMaxCreepWay_CheckPoint_Level(Config.CURRENT_LEVEL, _checkPoint, creepWay);
            SpawnEnemyCheckPointWay(_checkPoint, creepWay, _currX);
        }
        else
        {
            if (MMTutorial.Instance != null)
            {
                if (MMTutorial.Instance.CheckTut_4() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 0 && _checkPoint == 0 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
                {
                    MMTutorial.Instance.SetTut_4();
                    playerController.setWaitting();
                }
                else if (MMTutorial.Instance.CheckTut_15() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 4 && _checkPoint == 0 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
                {
                    MMTutorial.Instance.SetTut_15();
                    playerController.setWaitting();
                }
                else if (MMTutorial.Instance.CheckTut_16() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 8 && _checkPoint == 0 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
                {
                    MMTutorial.Instance.SetTut_16();
                    playerController.setWaitting();
                }
                else if (MMTutorial.Instance.CheckTut_19() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 9 && _checkPoint == 0 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
                {
                    MMTutorial.Instance.SetTut_19();
                    playerController.setWaitting();
                }
                else
                {

                    creepWay = 0;
                    maxCreepWay = ConfigGame.GetMaxCreepWay_CheckPoint_Level(Config.CURRENT_LEVEL, _checkPoint, creepWay);
                    mmCountEnemy.SetInitWayEnemy(_checkPoint, ConfigGame.GetMaxCountEnemy_CheckPoint_Level(Config.CURRENT_LEVEL, _checkPoint));
                    SpawnEnemyCheckPointWay(_checkPoint, creepWay, _currX);
                }
            }
        }

    }
    public void SpawnEnemyCheckPoint_AfterTutorial()
    {
        SpawnEnemyCheckPoint( _currentCheckPoint,  checkPointX);
    }

    /// <summary>
    /// In tower mode, a wave whose tower value is above currTower opens the next-floor popup and
    /// returns without spawning. TouchNextFloorPopup then raises currTower and calls this again
    /// with the same wave, which passes the check. Chapter 0 level 0, checkpoint 1, wave 1 on
    /// normal difficulty can stop for a tutorial step instead.
    /// </summary>
    public void SpawnEnemyCheckPointWay(int _checkPoint, int _creepWay, float _currX)
    {
        if (Config.CURRENT_LEVEL == 2000)
        {
            int tower = ConfigGame.GetTower_CreepWay_CheckPoint_Level(Config.CURRENT_LEVEL, _checkPoint, _creepWay);
            Debug.Log("nextTower" + tower);
                if(tower > currTower){
                    ShowNextFloorPopup(tower);
                    return;
                }
            ShowTowerInfo(tower);
        }
        if (MMTutorial.Instance.CheckTut_6() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 0 && _checkPoint == 1 && _creepWay == 1 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
        {
            MMTutorial.Instance.SetTut_6();
            playerController.setWaitting();
        }
        else
        {
            float y = checkPointSpawnEnemy_Y;
            countEnemy = 0;
            // countEnemy is the sum of all group counts, set before any delayed spawn runs. Group
            // j, enemy k spawns after j * 1 + k * 0.5 s: groups of 3 and 2 spawn at 0, 0.5, 1.0
            // and 1.0, 1.5 s, with countEnemy 5. An empty wave spawns nothing and leaves
            // countEnemy at 0.
            List<EnemyWayInfo> listCreepWay = ConfigGame.GetCreepWay_CheckPoint_Level(Config.CURRENT_LEVEL, _checkPoint, _creepWay);

            if (listCreepWay.Count > 0)
            {
                for (int j = 0; j < listCreepWay.Count; j++)
                {
                    countEnemy += listCreepWay[j].count;
                    for (int k = 0; k < listCreepWay[j].count; k++)
                    {
                        float timeDelay = j * 1f + k * 0.5f;
                        StartCoroutine(SpawnEnemy_EnemyWayInfo(_checkPoint, _creepWay, _currX, listCreepWay[j], timeDelay));
                    }
                }
            }
            isFinishCreepWayCheckPoint = false;

        }
        
    }

    public void SpawnEnemyCheckPointWay_AfterTutorial()
    {
        SpawnEnemyCheckPointWay(_currentCheckPoint, creepWay, checkPointX);
    }

    /// <summary>
    /// WaitForSeconds follows Time.timeScale, so slow motion stretches the spawn delays. Each enemy
    /// gets a random x offset in -4..4 around the checkpoint. Enemy_2005 passes both height checks
    /// and rises 8.5 units in total. With checkpoint x 20 and y 0 and an offset of 1.5, an ordinary
    /// enemy lands at (21.5, -0.32, 500). After parenting, localPosition is set to that same
    /// vector, so the values act as coordinates under enemysTranform. A level of 0 keeps the
    /// prefab's own level.
    /// </summary>
    public IEnumerator SpawnEnemy_EnemyWayInfo(int _checkPoint, int _creepWay, float _currX, EnemyWayInfo enemyWayInfo, float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);

        float high = checkPointSpawnEnemy_Y;
        float randomRange = UnityEngine.Random.Range(-4f, 4f);
        if (enemyWayInfo.name.Equals("Enemy_2005"))
        {
            high += 6.5f;
        }

        if (enemyWayInfo.name.Equals("Enemy_2005"))
        {
            high += 2;
        }
        Vector3 posEnemy = new Vector3(_currX + randomRange, -0.32f + high, 500.0f);
        GameObject enemynew = UnityEngine.Object.Instantiate<GameObject>(GetEnemyPrefabByName(enemyWayInfo.name), posEnemy, Quaternion.identity);

        enemynew.gameObject.transform.parent = GameScreen.Instance.enemysTranform;
        enemynew.gameObject.transform.localPosition = posEnemy;
        enemynew.GetComponent<EnemyStart>().SetInitStartEnemy();

        // set level
        if (enemyWayInfo.level != 0)
        {
            enemynew.GetComponent<MMInfoCharacter>().SetLevel(enemyWayInfo.level);
        }

        // The Monster_Out effect appears at the same coordinates under EffectTransform. It is
        // loaded only by LoadAllPrefab.
        Vector3 posEffect = new Vector3(_currX + randomRange, -0.32f + high, 500.0f);
        GameObject enemyEffect = UnityEngine.Object.Instantiate<GameObject>(monsterOutprefab, posEffect, Quaternion.identity);

        enemyEffect.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
        enemyEffect.gameObject.transform.localPosition = posEffect;
    }

    /// <summary>
    /// Fills and shows the boss panel, and keeps the boss object so SetBoss_Die can place the coin
    /// effect at it.
    /// </summary>
    public void SetInitBoss(MMInfoCharacter infoCharacterBoss, MMHPPlayer hpBoss)
    {
        mmInfoBoss.InitInfoBoss(infoCharacterBoss.infoCharacter.id, infoCharacterBoss.infoCharacter.GetName());
        mmInfoBoss.SetInitBoss(hpBoss);
        mmInfoBoss.gameObject.SetActive(true);
        bossObject = infoCharacterBoss.gameObject;
    }

    /// <summary>
    /// True only when enemysTranform has no children at all. In online mode the opponent is also
    /// one of those children.
    /// </summary>
    public bool CheckFinishedEnemyCheckPoint()
    {

        if (enemysTranform.transform.childCount == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetEnemyDie()
    {
    }

    public void CheckEnemyDie()
    {
    }

    /// <summary>
    /// Called once per dead enemy. When the wave's count reaches 0 there are three cases. With
    /// maxCreepWay 3 and creepWay 1, the next wave starts after 0.5 s. After the last wave, the
    /// next checkpoint opens after 1 s if one remains. Otherwise the level is won: HERO_TRY play
    /// pauses, and normal play slows to 0.3. Invoke uses scaled time, so at 0.3 the 1 s delay
    /// before SetPreGameWin takes about 3.3 s of real time.
    /// </summary>
    public void SetEnemyDie_2()
    {
        countEnemy--;
        mmCountEnemy.SetEnemyDie(_currentCheckPoint);
        if (countEnemy <= 0)
        {
            if (creepWay + 1 < maxCreepWay)
            {
                Invoke("GoToNextCreepWay", 0.5f);
            }
            else
            {
                if (_currentCheckPoint + 1 < ConfigGame.GetMaxCheckPoint_Level(Config.CURRENT_LEVEL))
                {
                    Invoke("GoToNextCheckPoint", 1f);
                }
                else
                {
                    //  win 
                    Debug.Log("WIN 2222222222");
                    if (Config.HERO_TRY != 0)
                    {
                        ShowPausePopup();
                    }
                    else
                    {
                        Time.timeScale = 0.3f;
                        Invoke("SetPreGameWin", 1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The raised creepWay persists, so TouchNextFloorPopup can resume this same wave later.
    /// </summary>
    public void GoToNextCreepWay()
    {
        creepWay++;
        SpawnEnemyCheckPointWay(_currentCheckPoint, creepWay, checkPointX);
    }

    /// <summary>
    /// ActiveCamera has already advanced _currentCheckPoint, so the tutorial checks below test the
    /// checkpoint just opened. They apply only to chapter 0 levels 0 and 1 on normal difficulty.
    /// </summary>
    public void GoToNextCheckPoint()
    {
        GogoEffect.Instance.SetGogo(true);
        ActiveCamera();
        if (MMTutorial.Instance.CheckTut_5() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 0 && _currentCheckPoint == 1 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
        {
            MMTutorial.Instance.SetTut_5();
            playerController.setWaitting();
        }
        else if (MMTutorial.Instance.CheckTut_9() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 1 && _currentCheckPoint == 1 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
        {
            MMTutorial.Instance.SetTut_9();
            playerController.setWaitting();
        }
    }

    /// <summary>
    /// STATE_WIN is set before ActiveCamera advances the checkpoint index, so Update stops polling
    /// checkpoints. The HUD is hidden, the right bound is opened to 100, and the camera zooms and
    /// shifts for the win view before SetGameWin runs.
    /// </summary>
    public void SetPreGameWin()
    {
        ConfigGame.stateGame = ConfigGame.STATE_WIN;
        Time.timeScale = 1.0f;
        ActiveCamera();
        GUIPlayer.SetActive(false);
        mainCamera.GetComponent<ProCamera2DNumericBoundaries>().RightBoundary = 100.0f;
        mainCamera.GetComponent<ProCamera2D>().Zoom(-1f, 1.5f, global::Com.LuisPedroFonseca.ProCamera2D.EaseType.Linear);
        mainCamera.GetComponent<ProCamera2D>().OverallOffset = new Vector2(2.5f, -0.5f);
        SetGameWin();
    }

    /// <summary>
    /// At most one tutorial step fires, chosen by chapter 0 level on normal difficulty. The rate
    /// popup is only reached when none match. countWin is raised before its check, so wins 1, 4, 7
    /// and so on qualify when the hero is level 5 or higher and the rate flag is 0. The
    /// finished-game interstitial is requested whichever branch runs.
    /// </summary>
    public void SetGameWin()
    {

        ActiveCamera();
        Debug.Log("WInWInWInWInWInWInWInWInWInWInWInWInWInWInWInWInWInWInWInWInWIn");
        ConfigGame.stateGame = ConfigGame.STATE_WIN;
        playerController.setWaitting();
        ShowWinPopup();
        ConfigGame.countWin++;
        // SET TUT_7
        if (MMTutorial.Instance.CheckTut_7() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 0 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
        {
            MMTutorial.Instance.SetTut_7();
        }
        else if (MMTutorial.Instance.CheckTut_10() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 1 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
        {
            MMTutorial.Instance.SetTut_10();
        }
        else if (MMTutorial.Instance.CheckTut_12() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 2 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
        { 
            MMTutorial.Instance.SetTut_12_pre();
        }
        else if (MMTutorial.Instance.CheckTut_14() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 3 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
        {
            MMTutorial.Instance.SetTut_14();
        }
        else if (MMTutorial.Instance.CheckTut_17() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 8 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
        {
            MMTutorial.Instance.SetTut_17();
        }
        else if (MMTutorial.Instance.CheckTut_20() && Config.CURRENT_CHAPTER == 0 && Config.CURRENT_LEVEL == 9 && Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_NORMAL)
        {
            MMTutorial.Instance.SetTut_20();
        }
        else if (Config.GetLevelHero() >= 5 && ConfigGame.countWin % 3 == 1 && Rate5Popup.Instance.GetRate5() == 0)
        {
            Rate5Popup.Instance.ShowRate5();
        }

        ShowAdsFinishedGame();
    }

    /// <summary>
    /// Each enemy type of the level is loaded, renamed to its type name and kept. One copy is then
    /// created at y -10000, given EnemyStart setup and destroyed, so that setup runs once before
    /// any wave. Unity defers Destroy to the end of the frame. Enemy_2001 is kept as the fallback
    /// for unknown names.
    /// </summary>
    public void LoadAllPrefab()
    {
        monsterOutprefab = Resources.Load("Enemy/Monster_Out", typeof(GameObject)) as GameObject;
        List<string> listTypeEnemy = ConfigGame.GetListTypeEnemy_Level(Config.CURRENT_LEVEL);
        for (int i = 0; i < listTypeEnemy.Count; i++)
        {
            GameObject go = Config.GetEnemy_AssetBundle(listTypeEnemy[i]);
            go.name = listTypeEnemy[i];
            listEnemysPrefabs.Add(go);

            GameObject enemynew = UnityEngine.Object.Instantiate<GameObject>(go, new Vector3(0, -10000, 0), Quaternion.identity);
            enemynew.gameObject.transform.parent = GameScreen.Instance.enemysTranform;
            enemynew.gameObject.transform.localPosition = new Vector3(0, -10000, 0);
            enemynew.GetComponent<EnemyStart>().SetInitStartEnemy();
            Destroy(enemynew);
        }

        enemyDefaultPrefab = Config.GetEnemy_AssetBundle("Enemy_2001");
    }

    /// <summary>
    /// Linear search that returns the first prefab whose name matches. Any other name gets the
    /// default prefab.
    /// </summary>
    public GameObject GetEnemyPrefabByName(string name)
    {
        for (int i = 0; i < listEnemysPrefabs.Count; i++)
        {
            if (listEnemysPrefabs[i].name.Equals(name))
            {
                return listEnemysPrefabs[i];
            }
        }

        return enemyDefaultPrefab;
    }

    /// <summary>
    /// Each skill's cooldown cut is its per-level cooldown times the level saved under id +
    /// "SkilLevel" + index, defaulting to 1, capped at cooldownMax. With cooldown 0.5, level 3 and
    /// max 1.2, the cut is 1.2. The talent's reduction is subtracted as well, so a timeSkill of 10
    /// with talent 1 gives 7.8. Q, W and E use entries 0 to 2. R is set up from its max point and
    /// the talent's point bonus, and F from its reload time and count.
    /// </summary>
    public void InitButtonController()
    {
        InfoCharacter infoCharacter = this._kungfu_mmInfoCharacter.infoCharacter;
        CharacterSkillUpdate chracterUpdate = Config.GetCharacterSkillUpdate(infoCharacter.id);

        //calculate cooldown by skill level
        float[] bonusCoolDownArray = new float[4];
        for (int i = 0; i < 4; i++) {
            int skillLvl = PlayerPrefs.GetInt(infoCharacter.id + "SkilLevel" + i, 1);
            float bonusCoolDown = chracterUpdate.listSkill[i].cooldown * skillLvl;
            float maxCoolDown = chracterUpdate.listSkill[i].cooldownMax;
            if (bonusCoolDown > maxCoolDown)
                bonusCoolDown = maxCoolDown;
            bonusCoolDownArray[i] = bonusCoolDown;
         }

        ButtonController.Instance.buttonSkill_Q.InitSkill(infoCharacter.id, infoCharacter.attack_Q.timeSkill - bonusCoolDownArray[0] - _kungfu_mmInfoTalent.GetReduce_Cooldown_Time(), infoCharacter.attack_Q.timeDelay, infoCharacter.attack_Q.rateDamge.Length);
        ButtonController.Instance.buttonSkill_W.InitSkill(infoCharacter.id, infoCharacter.attack_W.timeSkill - bonusCoolDownArray[1] - _kungfu_mmInfoTalent.GetReduce_Cooldown_Time(), infoCharacter.attack_W.timeDelay, infoCharacter.attack_W.rateDamge.Length);
        ButtonController.Instance.buttonSkill_E.InitSkill(infoCharacter.id, infoCharacter.attack_E.timeSkill - bonusCoolDownArray[2] - _kungfu_mmInfoTalent.GetReduce_Cooldown_Time(), infoCharacter.attack_E.timeDelay, infoCharacter.attack_E.rateDamge.Length);
        ButtonController.Instance.buttonSkill_R.InitSkill(infoCharacter.id, infoCharacter.attack_R.maxPoint, _kungfu_mmInfoTalent.GetAdd_Point_R());
        ButtonController.Instance.buttonSkill_F.InitSkill(infoCharacter.attack_F.timeReload, infoCharacter.attack_F.countActive);
    }
    
    public void SetShakeCamera()
    {
        this.mainCamera.GetComponent<ProCamera2DShake>().ShakeUsingPreset("shake_0");
    }

    public void SetShakeCamera2(string _stringPreset)
    {
        this.mainCamera.GetComponent<ProCamera2DShake>().ShakeUsingPreset(_stringPreset);
    }
    /// <summary>
    /// Clears the show-effect flag for the given type. Any other value is ignored.
    /// ResetEffect_Effup sets the flag again.
    /// </summary>
    public void SetEffect_Effup(int indexEffectType)
    {
        if (indexEffectType == ConfigGame.TYPE_EFFECT_PLAYER)
        {
            isShowEffect_Effup_Player = false;
        }
        else if (indexEffectType == ConfigGame.TYPE_EFFECT_ENEMY)
        {
            isShowEffect_Effup_Enemy = false;
        }
    }
    public void ResetEffect_Effup(int indexEffectType)
    {
        if (indexEffectType == ConfigGame.TYPE_EFFECT_PLAYER)
        {
            isShowEffect_Effup_Player = true;
        }
        else if (indexEffectType == ConfigGame.TYPE_EFFECT_ENEMY)
        {
            isShowEffect_Effup_Enemy = true;
        }
    }

    /// <summary>
    /// Places the jump effect 0.675 below the hero's position with the hero's scale, so it faces
    /// the same way. The fall effect uses the same spot at twice the scale.
    /// </summary>
    public void SetShowJumpEffect()
    {
        jumpEffect.transform.localPosition = new Vector3(_kungfuPlayer.gameObject.transform.position.x, _kungfuPlayer.gameObject.transform.position.y - 0.675f, 0);
        jumpEffect.transform.localScale = _kungfuPlayer.gameObject.transform.localScale;
        jumpEffect.gameObject.SetActive(true);
    }

    public void SetShowFallDownEffect()
    {
        fallDownEffect.transform.localPosition = new Vector3(_kungfuPlayer.gameObject.transform.position.x, _kungfuPlayer.gameObject.transform.position.y- 0.675f, 0);
        fallDownEffect.transform.localScale = 2 * _kungfuPlayer.gameObject.transform.localScale;
        fallDownEffect.gameObject.SetActive(true);
    }
    /// <summary>
    /// Tower mode ends through the finish-floor popup. Online PvP calls ShowPre_FinishPvPPopup only
    /// while the state is not yet STATE_WIN, so a second finish is ignored. Other levels grant
    /// mission EXP, refresh the HP bar's level and open the win popup.
    /// </summary>
    public void ShowWinPopup()
    {
        SoundManager.Instance.endMusic();
        if(Config.CURRENT_LEVEL == 2000)
        {
            ShowFinishFloorPopup();
        }
        else if(Config.CURRENT_LEVEL == 1002 && Config.online) {
            UnityEngine.Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
            SetEffectDiePvP(this._enemyPvPPlayer);
            if(ConfigGame.stateGame != ConfigGame.STATE_WIN)
                ShowPre_FinishPvPPopup(true);
        }
        else
        {
            ConfigGame.stateGame = ConfigGame.STATE_WIN;
            Config.AddToCurrentHeroEXP(MMDataMission.Instance.expReceive);
            Config.SaveCurrentHeroEXP();
            _kungfu_mmHPPlayer.SetLevel(Config.GetLevelHero());

                    // Daily-quest totals take every checkpoint's enemies minus its bosses.
                    // Checkpoints with 10 and 6 enemies, of which 0 and 1 are bosses, add 15
                    // enemies and 1 boss.
                    int countEnemy = 0;
                    int countBoss = 0;
                    for (int i = 0; i < ConfigGame.GetMaxCheckPoint_Level(Config.CURRENT_LEVEL); i++) {
                        int countBossChapter = ConfigGame.GetMaxCountBoss_CheckPoint_Level(Config.CURRENT_LEVEL, i);
                        countBoss += countBossChapter;
                        countEnemy += ConfigGame.GetMaxCountEnemy_CheckPoint_Level(Config.CURRENT_LEVEL, i) - countBossChapter;
                    }
                    DailyQuestPopup.QUEST_ENEMY += countEnemy;
                    DailyQuestPopup.QUEST_BOSS += countBoss;            

            winPopup.SetInitInfo(countExp, listRewardItems, mmTime.time, _kungfu_mmInfoCharacter.infoCharacter.GetName());
            winPopup.gameObject.SetActive(true);
            Debug.Log("Config.GetLevelHero()"+Config.GetLevelHero());
            mmLevelUp.setEndLevel(Config.GetLevelHero());
        }
    }

    /// <summary>
    /// Tower and PvP mirror ShowWinPopup, with the player's hero as the one that died. HERO_TRY
    /// play does nothing. Otherwise time freezes, the lose popup gets the save-me flag, and the
    /// death is logged and counted before the interstitial is requested.
    /// </summary>
    public void ShowLosePopup()
    {
        if (Config.CURRENT_LEVEL == 2000)
        {
            ShowFinishFloorPopup();
        }
        else if(Config.CURRENT_LEVEL == 1002 && Config.online) {
            UnityEngine.Debug.Log("BBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBB");
            SetEffectDiePvP(this._kungfuPlayer);
            if(ConfigGame.stateGame != ConfigGame.STATE_WIN)
                ShowPre_FinishPvPPopup(false);
        }
        else {
            if (Config.HERO_TRY != 0)
            {

            }
            else
            {
                Time.timeScale = 0.0f;
                ConfigGame.stateGame = ConfigGame.STATE_LOSE;

                losePopup.SetInit(isUseSaveMe);
                losePopup.gameObject.SetActive(true);
                // PLAYER DIE ANALYTIC
                AnalyticsClient.Instance.setAnalyticValue("Map_" + (Config.CURRENT_CHAPTER + 1) + "_" + (Config.CURRENT_LEVEL + 1), "Die", 1);

                ConfigGame.countLose++;
                ShowAdsFinishedGame();
            }
        }
    }

    /// <summary>
    /// Freezes time. TouchPausePopup_Continue restores both the time scale and the playing state.
    /// </summary>
    public void ShowPausePopup()
    {
        Time.timeScale = 0.0f;
        ConfigGame.stateGame = ConfigGame.STATE_PAUSE;
        pausePopup.gameObject.SetActive(true);
    }

    public void TouchPausePopup_Continue()
    {
        Time.timeScale = 1.0f;
        ConfigGame.stateGame = ConfigGame.STATE_PLAYING;
    }

    public void AddExp(float _addExp)
    {
    }

    public void AddReward(Item _itemReward)
    {
        listRewardItems.Add(_itemReward);
    }

    /// <summary>
    /// Each reward rolls 0 to 99 and drops when the roll is below its percent, so a percent of 30
    /// drops on 30 of 100 values. Prototype ids below 40000 gain rank by difficulty: +1 on hard, +2
    /// on insane, +3 on "Hell", capped at 4. A drop whose prototype and rank are already in
    /// listRewardItems is skipped. A kept drop spawns a pickup at the enemy and is added to the
    /// list.
    /// </summary>
    public void AddRewardEnemyDie(MMInfoCharacter mmInfoCharacter)
    {
        InfoRewardCharacter[] infoRewards = ConfigGame.GetInfoRewardCharacterMap(
            mmInfoCharacter.infoCharacter.rewards, Config.CURRENT_CHAPTER + 1, Config.CURRENT_LEVEL + 1);

        if (infoRewards != null)
        {
            for (int i = 0; i < infoRewards.Length; i++)
            {
                int rand = UnityEngine.Random.Range(0, 100);
                if (rand < infoRewards[i].percent)
                {
                    // raw
                    if (infoRewards[i].item.prototypeId < 40000)
                    {
                        if (Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_HARD)
                        {
                            infoRewards[i].item.rank++;
                        }
                        else if (Config.CURRENT_DIFFICULT == Config.CURRENT_DIFFICULT_INSANE)
                        {
                            infoRewards[i].item.rank += 2;
                        }
                        else if (Config.CURRENT_DIFFICULT == "Hell")
                        {
                            infoRewards[i].item.rank += 3;
                        }

                        // tier max = 4
                        if (infoRewards[i].item.rank >= 4)
                        {
                            infoRewards[i].item.rank = 4;
                        }
                    }

                    if (!CheckListItemReward(listRewardItems, infoRewards[i].item))
                    {
                        MMItemReward itemReward = (MMItemReward)UnityEngine.GameObject.Instantiate(Resources.Load("Item/ItemReward", typeof(MMItemReward)), Vector3.zero, Quaternion.identity);
                        itemReward.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
                        itemReward.gameObject.transform.localPosition = new Vector3(mmInfoCharacter.gameObject.transform.position.x, mmInfoCharacter.gameObject.transform.position.y, -5f);
                        itemReward.InitReward(infoRewards[i]);
                        GameScreen.Instance.AddReward(infoRewards[i].item);
                    }
                }
            }
        }

        // add item by box
        if (mmInfoCharacter.infoCharacter.rewardsBox != null)
        {
            float totalPercentReward = 0;
            for (int i = 0; i < mmInfoCharacter.infoCharacter.rewardsBox.Length; i++)
            {
                totalPercentReward += mmInfoCharacter.infoCharacter.rewardsBox[i].percent;
            }

            InfoRewardCharacter tItemReward = null;
            //random by percent
            float randReward = UnityEngine.Random.Range(0, totalPercentReward);
            float percentCurrent = 0;
            for (int i = 0; i < mmInfoCharacter.infoCharacter.rewardsBox.Length; i++)
            {
                percentCurrent += mmInfoCharacter.infoCharacter.rewardsBox[i].percent;
                if (randReward < percentCurrent)
                {
                    tItemReward = mmInfoCharacter.infoCharacter.rewardsBox[i];
                    break;
                }
            }

            MMItemReward itemRewardBox = (MMItemReward)UnityEngine.GameObject.Instantiate(Resources.Load("Item/ItemReward", typeof(MMItemReward)), Vector3.zero, Quaternion.identity);
            itemRewardBox.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            itemRewardBox.gameObject.transform.localPosition = new Vector3(mmInfoCharacter.gameObject.transform.position.x, mmInfoCharacter.gameObject.transform.position.y, -5f);
            itemRewardBox.InitReward(tItemReward);
            GameScreen.Instance.AddReward(tItemReward.item);
        }
    }

    public bool CheckListItemReward(List<Item> listItems, Item itemCheck)
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            if (CheckItemReward(listItems[i], itemCheck))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Items match on prototype id and rank. Prototype 42000 never counts as a duplicate, so it can
    /// drop many times.
    /// </summary>
    public bool CheckItemReward(Item item, Item itemCheck)
    {
        if (item.prototypeId == itemCheck.prototypeId && item.rank == itemCheck.rank)
        {
            // angram
            if (item.prototypeId == 42000)
            {
                return false;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Resumes play and restores the hero through SavePlayer. isUseSaveMe then makes
    /// GetPercentSubHPPlayer add 100, and the lose popup receives the flag.
    /// </summary>
    public void SaveMeSuccess()
    {
        isUseSaveMe = true;

        Time.timeScale = 1.0f;
        ConfigGame.stateGame = ConfigGame.STATE_PLAYING;

        _kungfu_mmHPPlayer.SavePlayer();

        // Post_Resurrect
        AnalyticsClient.Instance.setAnalyticValue("Map_" + (Config.CURRENT_CHAPTER + 1) + "_" + (Config.CURRENT_LEVEL+1), "Hoi_Sinh", 1);
    }

    /// <summary>
    /// Does nothing unless SetInitBoss stored a boss. Otherwise it spawns coins one unit above the
    /// boss.
    /// </summary>
    public void SetBoss_Die()
    {
        if(bossObject != null){
            CoinExplosion coinExp = (CoinExplosion)UnityEngine.GameObject.Instantiate(Resources.Load("Effect/Coin_Explosion2", typeof(CoinExplosion)), Vector3.zero, Quaternion.identity);
            coinExp.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
            coinExp.gameObject.transform.localPosition = new Vector3(bossObject.gameObject.transform.position.x, bossObject.gameObject.transform.position.y + 1f, 0);
        }
    }

    public void UpdateQuangDuongDiChuyen(float _moveX)
    {
        countQuangDuongDiChuyen += System.Math.Abs(_moveX);
    }

    public void UpdateCountGayDamage(int _damage)
    {
        countGayDam += _damage;
    }

    /// <summary>
    /// Current HP as a whole percent of MAXHP: 45 of 150 gives 30. After a save-me, 100 is added,
    /// giving 130.
    /// </summary>
    public int GetPercentSubHPPlayer()
    {
        int hpPercent = (int)(_kungfu_mmHPPlayer.GetHP() * 100f / _kungfu_mmHPPlayer.MAXHP);
        if (isUseSaveMe)
        {
            hpPercent += 100;
        }
        return hpPercent;
    }

    public void ShowAdsFinishedGame()
    {
        AdsManager.Instance.ShowInterstitialAd_FinishedGame();
    }

    public void SetTouchPressed_Q() {
    }
    public void SetTouchRelease_Q() {
    }
    /// <summary>
    /// Unlike the other touch forwarders, the W handlers check playerController for null first, so
    /// early presses are ignored.
    /// </summary>
    public void SetTouchPressed_W() {
        if (playerController != null)
        {
            playerController.SetTouchPressed_W();
        }
    }
    public void SetTouchRelease_W() {
        if (playerController != null)
        {
            playerController.SetTouchRelease_W();
        }
    }
    public void SetTouchPressed_E() {
    }
    public void SetTouchRelease_E() {
    }
    
    /// <summary>
    /// Hands control to or from the hero's AI and shows the matching notification.
    /// </summary>
    public void SetAuto(bool isAuto){
        iAIPlayerController.SetAI_PLayerController(isAuto);
        mmAutoNtotification.SetNotif(isAuto);
    }

    public void ShowTowerInfo(int tower){
        towerInfo.ShowInfoTower(tower);
        towerInfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows an interstitial on floors where currTower % 3 == 2 (2, 5, 8 and so on) when one is
    /// loaded. It then freezes time and opens the popup until TouchNextFloorPopup runs.
    /// </summary>
    public void ShowNextFloorPopup(int _nextFloor){
        indexNextFloor = _nextFloor;
        if(currTower % 3 == 2 && AdsManager.Instance.IsInterstitialAd_Loaded())
        {
            isShowAds_NextFloor = true;
            AdsManager.Instance.ShowInterstitialAd();
        }
        ConfigGame.stateGame = ConfigGame.STATE_NEXTFLOOR;
        nextFloorPopup.InitInfo();
        nextFloorPopup.gameObject.SetActive(true);
        Time.timeScale = 0;
    }
    /// <summary>
    /// Commits the new floor, restores time and respawns the wave that was held back, using the
    /// saved checkpoint, wave and x.
    /// </summary>
    public void TouchNextFloorPopup(){
        isShowAds_NextFloor = false;
        nextFloorPopup.gameObject.SetActive(false);
        ConfigGame.stateGame = ConfigGame.STATE_PLAYING;
        currTower = indexNextFloor;
        Time.timeScale = 1;
        SpawnEnemyCheckPointWay( _currentCheckPoint,  creepWay,  checkPointX);
    }
    /// <summary>
    /// Marks the run as over and freezes time. TouchOk_FinishFloorPopup saves the floor and returns
    /// to Story1.
    /// </summary>
    public void ShowFinishFloorPopup(){
        ConfigGame.stateGame = ConfigGame.STATE_WIN;
        Time.timeScale = 0;
        finishFloorPopup.InitInfo(currTower);
        finishFloorPopup.gameObject.SetActive(true);
    }

    public void TouchOk_FinishFloorPopup(){
        Time.timeScale = 1;
        Config.SetTower(currTower);
        Config.isFinishTower = true;
        SceneManager.LoadScene("Story1");
    }

    /// <summary>
    /// Sets STATE_WIN first so later win or lose calls skip the PvP finish. The opponent's AI is
    /// stopped: base id 1022 through HeroBase, others through EnemyPlayerAI. Both heroes are set
    /// idle. Time drops to 0.3, and the popup coroutine waits one scaled second, about 3.3 s of
    /// real time.
    /// </summary>
    public void ShowPre_FinishPvPPopup(bool isWin)
    {
        UnityEngine.Debug.Log("ShowPre_FinishPvPPopupShowPre_FinishPvPPopupShowPre_FinishPvPPopup:"+isWin);
        ConfigGame.stateGame = ConfigGame.STATE_WIN;
        if (Config.opponentHero.baseId == 1022)
        {
            this._enemyPvPPlayer.GetComponent<HeroBase>().SetAI_PLayerController(false);
            this._enemyPvPPlayer.GetComponent<HeroBase>().target = null;
            this._enemyPvPPlayer.GetComponent<HeroBase>().StopMove();
        }
        else
        {
            this._enemyPvPPlayer.GetComponent<EnemyPlayerAI>().SetFinish();
        }
        this._enemyPvPPlayer.GetComponent<IPlayerController>().setWaitting();
        this._enemyPvPPlayer.GetComponent<IPlayerController>().setResetRunning();
        this._kungfuPlayer.GetComponent<IPlayerController>().setWaitting();
        this._kungfuPlayer.GetComponent<IPlayerController>().setResetRunning();
        Time.timeScale = 0.3f;
        StartCoroutine(Show_FinishPvPPopup(isWin));
    }
    
    /// <summary>
    /// diffLevel is half the level gap, truncated toward zero. A level 10 hero against level 5
    /// gives 2, and level 5 against 10 gives -2. Time is restored before the popup and interstitial
    /// appear.
    /// </summary>
    public IEnumerator Show_FinishPvPPopup(bool isWin)
    {
        yield return new WaitForSeconds(1);
        int diffLevel = (Config.GetLevelHero() - Config.opponentHero.level) / 2;
        Time.timeScale = 1;
        finishPvPPopup.InitInfo(isWin,diffLevel);
        finishPvPPopup.gameObject.SetActive(true);
        AdsManager.Instance.ShowInterstitialAd_FinishedGame();
    }

    public void TouchOk_FinishPvPPopup(){
        Time.timeScale = 1;
        Config.isFinishPvP = true;
        SceneManager.LoadScene("Story1");
    }

    public void ShowStartPvPPopup()
    {
        startPvPPopup.gameObject.SetActive(true);
    }
    /// <summary>
    /// Base id 1022 turns on its HeroBase AI and aims it at the player's hero. Other opponents get
    /// an EnemyPlayerAI component added and started. In online mode the player's auto button is
    /// also shown and switched on.
    /// </summary>
    public void StartPVP()
    {   
        UnityEngine.Debug.Log("StartPVPStartPVPStartPVPStartPVPStartPVPStartPVP");
        if (Config.opponentHero.baseId == 1022)
        {
            this._enemyPvPPlayer.GetComponent<HeroBase>().SetAI_PLayerController(true);
            this._enemyPvPPlayer.GetComponent<HeroBase>().target = Instance._kungfuPlayer.transform;
        }
        else
        {
            this._enemyPvPPlayer.AddComponent<EnemyPlayerAI>();
            this._enemyPvPPlayer.GetComponent<EnemyPlayerAI>().StartPvPAI();
        }
        if (Config.online)
        {
            buttonAuto.gameObject.SetActive(true);
            buttonAuto.TouchAuto();
        }
    }

    public void SetEffectDiePvP(GameObject pvpObjDie)
    {
    }

    /// <summary>
    /// In online mode, passes the opponent's addPoint_attack to its panel's R-point display.
    /// </summary>
    public void PVP_Add_Point_R_Enemy()
    {
        if (Config.online)
        {
            mmEnemyInfoPlayer.PVP_Add_Point_R(_enemy_mmInfoCharacter.infoCharacter.addPoint_attack);
        }
    }
}
