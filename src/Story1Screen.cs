/*
 * Drives the main story-map screen. Start fills the header, darkens chapters not yet reached on
 * Normal, totals stars per chapter over four difficulties, and reopens the chapter view if it was
 * open before. Chapter data comes from GetDataSaveChapter, which merges saved progress in
 * PlayerPrefs with the bundled JSON layout. ClickChapter, ChoiceDifficult and GetHighestDifficult
 * all lead into ShowChapter, which rebuilds the page row, the scroll position and the three loot
 * boxes. The static clickStory2 flag and the Config globals CURRENT_CHAPTER and CURRENT_DIFFICULT
 * carry the selection between scenes. The remaining public methods are handlers that open popups
 * or start resource stages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Story1Screen : MonoBehaviour
{
    public Image avatar;
    public Text name;
    public Text lv;
    public Text combatText;
    public GameObject story2;
    public Transform listPage;
    public PageGame pagePrefab;
    public ScrollRect scrollListPage;

    public Image lootBox1Icon;
    public Image lootBox2Icon;
    public Image lootBox3Icon;
    public Text lootBox1;
    public Text lootBox2;
    public Text lootBox3;
    public Sprite lootBoxDefault;
    public Sprite lootBox1Lock;
    public Sprite lootBox2Lock;
    public Sprite lootBox3Lock;
    public Sprite lootBox1UnLock;
    public Sprite lootBox2UnLock;
    public Sprite lootBox3UnLock;


    public Text gold;
    public Text gem;
    public Text energy;
    public Text energyNextTime;

    public Text difficult;
    public BetterToggleGroup difficultTab;
    /// <summary>
    /// True while the difficulty tab is shown. ShowOnOffDifficult reads it to choose which slide
    /// animation to play.
    /// </summary>
    private bool onDifficult = true;
    public GameObject showDifficult;
    public GameObject kim;
    public GameObject lockClickShowDifficult;

    /// <summary>
    /// This flag is static, so it outlives a scene reload. When it is true, Start reopens the
    /// chapter at Config.CURRENT_CHAPTER instead of hiding story2.
    /// </summary>
    private static bool clickStory2;

    public Image[] listChapterLock;
    /// <summary>
    /// Must hold at least listChapterLock.Length + 1 entries, because Start writes star[i + 1] for
    /// each lock index i.
    /// </summary>
    public Text[] star;

    public Text txtNotify;

    public Image iconLanguage;

    public List<Sprite> listIconLanguage = new List<Sprite>();

    public List<LanguageTextManager> listLanguageChangeUpdate = new List<LanguageTextManager>();

    public TowerPopup towerPopup;

    public SelectCharacterPopup selectCharacterPrefab;

    public InfoPlayerPopup infoPlayerPopup;
    public PvPPopup pvPPopup;
    public RankPopup rankPopup;
    public DailyRewardPopup dailyRewardPopup;
    public OnlineRewardPopup onlineRewardPopup;

    public RemoveAdsPopup removeAdsPopup;
    public GameObject removeAdsButton;

    public DonateNextHeroPopup donateNextHeroPopup;
    private static Story1Screen instance = null;

    public static Story1Screen Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // A second copy destroys its own GameObject and leaves Instance on the live screen.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    void Start()
    {
        FirebaseRemoteConfig.Instance.FetchDataAsync();

        // timeScale persists across scene loads, so this restores normal speed whatever the
        // previous scene left it at.
        Time.timeScale = 1;

        if (!SoundManager.Instance.isSoundPlay("mainbg"))
        {
            SoundManager.Instance.runMusic("mainbg");
        }

        SetAvatar();


        // Toggle GameObject names double as difficulty keys throughout this class, so the toggle
        // whose name equals the saved difficulty is switched on.
        foreach (Transform toggle in difficultTab.transform)
        {
            Toggle toggleBt = toggle.gameObject.GetComponent<Toggle>();
            if (toggleBt.name.Equals(Config.CURRENT_DIFFICULT))
            {
                toggleBt.isOn = true;
            }
        }

        Chapter chapter;

        // A chapter counts as cleared on Normal once the last page in its list is unlocked. While
        // chapter i + 1 is not cleared, lock image i turns black and star label i + 1 is hidden.
        for (int i = 0; i < listChapterLock.Length; i++)
        {
            chapter = GetDataSaveChapter(Config.CURRENT_DIFFICULT_NORMAL, i + 1);
            if (!chapter.listPage[chapter.listPage.Length - 1].unlock)
            {
                listChapterLock[i].color = Color.black;

                star[i + 1].gameObject.SetActive(false);
            }
        }

        int starCount = 0;
        int maxStarCount = 0;
        // Star label i shows earned stars over maximum stars for chapter i + 1, summed over
        // difficulty indices 0 to 3. Example: if every difficulty has two pages with maxStar 3 and
        // only one difficulty has stars 2 and 3 on them, the label reads 5/24.
        for (int i = 0; i < star.Length; i++)
        {
            starCount = 0;
            maxStarCount = 0;
            for (int j = 0; j < 4; j++)
            {
                chapter = GetDataSaveChapter(Config.GetCurrentStringDifficult(j), i + 1);
                for (int k = 0; k < chapter.listPage.Length; k++)
                {
                    starCount += chapter.listPage[k].star;
                    maxStarCount += chapter.listPage[k].maxStar;
                }
            }

            star[i].text = starCount + "/" + maxStarCount;
        }

        // ClickChapter takes a 1-based chapter number, while CURRENT_CHAPTER is 0-based, hence the
        // + 1.
        if (clickStory2)
        {
            ClickChapter(Config.CURRENT_CHAPTER + 1);
        }
        else
        {
            story2.SetActive(false);
        }

        txtNotify.text = Config.GetInfoNotify();

        MMTutorial.Instance.SetTut_1();

        InitIconLanguage();

        // Returning from a tower or PvP run reopens that popup and clears the flag, so it fires
        // once. Otherwise, past tutorial step 14, the shop opens on its pack tab.
        if (Config.isFinishTower)
        {
            Config.isFinishTower = false;

            TouchTower();
        }
        else if (Config.isFinishPvP)
        {
            Config.isFinishPvP = false;

            TouchPvpArena();
        }
        else if (MMTutorial.Instance.GetTutorialIndex() > 14)
        {
            ShopPopup.Instance.ShowPackTab();
        }

        if (Config.online)
        {
            Config.online = false;
        }

        InitButtonRemoveAds();
    }

    /// <summary>
    /// Refreshes the header from Config. The avatar sprite loads from Resources at avatar/head_
    /// plus the hero id, and the name falls back to the hero's own name when the player name is
    /// empty.
    /// </summary>
    public void SetAvatar()
    {
        gold.text = Config.GOLD + "";

        gem.text = Config.GEM + "";

        int heroId = Config.CURRENT_HERO;

        avatar.overrideSprite = Resources.Load<Sprite>("avatar/head_" + heroId); ;

        InfoCharacter info = Config.GetInfoCharacter();

        if (Config.GetPlayerName().Equals(string.Empty))
        {
            name.text = info.GetName();
        }
        else
        {
            name.text = Config.GetPlayerName();
        }

        int level = Config.GetLevelHero();

        lv.text = string.Empty + level;

        combatText.text = Config.GetCombatPointHero(heroId) + "";
    }

    public void UpdateBalance()
    {
        gold.text = Config.GOLD + "";

        gem.text = Config.GEM + "";
    }


    /// <summary>
    /// Copies the energy strings every frame. Unity's object check lets either label be unassigned
    /// or destroyed without an error.
    /// </summary>
    void Update()
    {
        if (energy)
        {
            energy.text = EnergyCount.Instance.countTimeInfo;
        }

        if (energyNextTime)
        {
            energyNextTime.text = EnergyCount.Instance.nextTimeInfo;
        }
    }

    /// <summary>
    /// index is 1-based. Chapter N opens only when chapter N - 1 is cleared on Normal; otherwise a
    /// message names N - 1 and nothing changes. Example: clicking 3 while chapter 2's last page is
    /// still locked shows UnlockMap with 2.
    /// </summary>
    public void ClickChapter(int index)
    {
        if (index > 1)
        {
            Chapter chapter = GetDataSaveChapter(Config.CURRENT_DIFFICULT_NORMAL, index - 1);
            if (!chapter.listPage[chapter.listPage.Length - 1].unlock)
            {
                ThongBao.Instance.ShowInfo(string.Format(LanguageManager.GetText("UnlockMap"), (index - 1)));
                return;
            }
        }



        clickStory2 = true;

        story2.SetActive(true);

        // Opening a different chapter selects its highest open difficulty, and that path draws the
        // chapter. Reopening the same chapter keeps the current difficulty and redraws directly.
        if (Config.CURRENT_CHAPTER + 1 != index)
        {
            Config.CURRENT_CHAPTER = index - 1;

            GetHighestDifficult();
        }
        else
        {
            Config.CURRENT_CHAPTER = index - 1;

            ShowChapter();
        }

        ShowStartDifficult();

        // Only chapter 1 advances the tutorial.
        if (index == 1)
        {
            MMTutorial.Instance.FinishCur_Touch();
        }
    }

    public void CloseStory2()
    {
        clickStory2 = false;

        story2.SetActive(false);
    }

    /// <summary>
    /// Runs when a difficulty toggle changes, and tab order matters. The toggle at sibling index i
    /// is allowed only if the current chapter is cleared on the toggle just before it. On refusal,
    /// the toggle of the still-saved difficulty is switched back on and the method returns.
    /// </summary>
    public void ChoiceDifficult()
    {
        int i = difficultTab.Active().transform.GetSiblingIndex();
        if (i > 0)
        {
            Chapter chapter = GetDataSaveChapter(difficultTab.transform.GetChild(i - 1).name, Config.CURRENT_CHAPTER + 1);
            if (!chapter.listPage[chapter.listPage.Length - 1].unlock)
            {
                ThongBao.Instance.ShowInfo(string.Format(LanguageManager.GetText("DifficultMode"), difficultTab.transform.GetChild(i - 1).name, difficultTab.Active().name));
                foreach (Transform toggle in difficultTab.transform)
                {
                    Toggle toggleBt = toggle.gameObject.GetComponent<Toggle>();
                    if (toggleBt.name.Equals(Config.CURRENT_DIFFICULT))
                    {
                        toggleBt.isOn = true;
                    }
                }

                return;
            }
        }

        string difficultCur = Config.CURRENT_DIFFICULT;
        Config.CURRENT_DIFFICULT = difficultTab.Active().name;

        // The tab slides closed only if the difficulty actually changed, but the chapter is
        // redrawn either way.
        if (!difficultCur.Equals(difficultTab.Active().name))
        {
            ShowOffDifficult();
        }

        ShowChapter();
    }

    /// <summary>
    /// Rebuilds the page row for the current chapter and difficulty. It destroys the old page
    /// objects, creates one PageGame per page, sums the stars, scrolls to where progress stops and
    /// sets the three loot boxes from the star total.
    /// </summary>
    void ShowChapter()
    {
        int index = Config.CURRENT_CHAPTER + 1;

        foreach (Transform child in listPage)
        {
            Destroy(child.gameObject);
        }

        Chapter chapter = GetDataSaveChapter(Config.CURRENT_DIFFICULT, index);


        int star = 0;



        PageGame page = Instantiate(pagePrefab);
        page.transform.parent = listPage;
        // Pages sit 185 units apart starting at x = -881, with y taken from each page's yPos. Page
        // i lands at -881 + i * 185, so page 4 is at -141.
        page.transform.localPosition = new Vector3(-881, chapter.listPage[0].yPos, 0);
        page.transform.localScale = Vector3.one;
        page.gameObject.SetActive(true);
        page.SetPage(chapter.listPage[0]);
        star += chapter.listPage[0].star;

        // A locked first page is the next to play, so it is marked and the row scrolls to the
        // start.
        if (!chapter.listPage[0].unlock)
        {
            scrollListPage.horizontalNormalizedPosition = 0;
            page.SetCurrentPlay(chapter.index);
        }



        for (int i = 1; i < chapter.listPage.Length; i++)
        {
            page = Instantiate(pagePrefab);
            page.transform.parent = listPage;
            page.transform.localPosition = new Vector3(-881 + i * 185, chapter.listPage[i].yPos, 0);
            page.transform.localScale = Vector3.one;
            page.gameObject.SetActive(true);
            page.SetPage(chapter.listPage[i]);

            // A page whose unlock state differs from the page before it is where progress stops,
            // so it is marked as current. The scroll follows it only past the fourth page: with 10
            // pages and the change at i = 6, the position is 6 / 9, about 0.67.
            if (chapter.listPage[i].unlock != chapter.listPage[i - 1].unlock)
            {
                page.SetCurrentPlay(chapter.index);

                if (i > 3)
                {
                    scrollListPage.horizontalNormalizedPosition = i / (chapter.listPage.Length - 1f);
                }
                else
                {
                    scrollListPage.horizontalNormalizedPosition = 0;
                }
            }

            star += chapter.listPage[i].star;
        }

        // When the last page is unlocked the chapter is finished, and the row scrolls fully right,
        // overriding any position set above.
        if (chapter.listPage[chapter.listPage.Length - 1].unlock)
        {
            scrollListPage.horizontalNormalizedPosition = 1;
        }


        lootBox1.text = star + "/" + chapter.maxLootBox1;
        lootBox2.text = star + "/" + chapter.maxLootBox2;
        lootBox3.text = star + "/" + chapter.maxLootBox3;

        // Each box has three states. Below its star threshold it shows the default sprite with its
        // button off. At or above the threshold, the PlayerPrefs key difficulty + "Chapter" +
        // chapter + "LootBoxN" decides: 0, which is also the default when unset, gives the
        // claimable lock sprite with the button on, and any other value gives the opened sprite
        // with the button off.
        if (star >= chapter.maxLootBox1)
        {
            int claimed = PlayerPrefs.GetInt(Config.CURRENT_DIFFICULT + "Chapter" + index + "LootBox1", 0);
            if (claimed == 0)
            {
                lootBox1Icon.overrideSprite = lootBox1Lock;

                lootBox1Icon.SetNativeSize();

                lootBox1Icon.GetComponent<Button>().enabled = true;
            }
            else
            {
                lootBox1Icon.overrideSprite = lootBox1UnLock;

                lootBox1Icon.SetNativeSize();

                lootBox1Icon.GetComponent<Button>().enabled = false;
            }
        }
        else
        {
            lootBox1Icon.overrideSprite = lootBoxDefault;

            lootBox1Icon.SetNativeSize();

            lootBox1Icon.GetComponent<Button>().enabled = false;
        }

        if (star >= chapter.maxLootBox2)
        {
            int claimed = PlayerPrefs.GetInt(Config.CURRENT_DIFFICULT + "Chapter" + index + "LootBox2", 0);
            if (claimed == 0)
            {
                lootBox2Icon.overrideSprite = lootBox2Lock;

                lootBox2Icon.SetNativeSize();

                lootBox2Icon.GetComponent<Button>().enabled = true;
            }
            else
            {
                lootBox2Icon.overrideSprite = lootBox2UnLock;

                lootBox2Icon.SetNativeSize();

                lootBox2Icon.GetComponent<Button>().enabled = false;
            }
        }
        else
        {
            lootBox2Icon.overrideSprite = lootBoxDefault;

            lootBox2Icon.SetNativeSize();

            lootBox2Icon.GetComponent<Button>().enabled = false;
        }

        if (star >= chapter.maxLootBox3)
        {
            int claimed = PlayerPrefs.GetInt(Config.CURRENT_DIFFICULT + "Chapter" + index + "LootBox3", 0);
            if (claimed == 0)
            {
                lootBox3Icon.overrideSprite = lootBox3Lock;

                lootBox3Icon.SetNativeSize();

                lootBox3Icon.GetComponent<Button>().enabled = true;
            }
            else
            {
                lootBox3Icon.overrideSprite = lootBox3UnLock;

                lootBox3Icon.SetNativeSize();

                lootBox3Icon.GetComponent<Button>().enabled = false;
            }
        }
        else
        {
            lootBox3Icon.overrideSprite = lootBoxDefault;

            lootBox3Icon.SetNativeSize();

            lootBox3Icon.GetComponent<Button>().enabled = false;
        }
    }

    /// <summary>
    /// Grants 5000 gold and stores 1 under the same key ShowChapter reads, built from the current
    /// difficulty and CURRENT_CHAPTER + 1. The box therefore stays opened on later visits.
    /// </summary>
    public void OpenLootBox1()
    {
        lootBox1Icon.overrideSprite = lootBox1UnLock;

        lootBox1Icon.SetNativeSize();

        lootBox1Icon.GetComponent<Button>().enabled = false;

        Config.GOLD += 5000;

        Toast.Instance.AddItem("5000 Gold");

        PlayerPrefs.SetInt(Config.CURRENT_DIFFICULT + "Chapter" + (Config.CURRENT_CHAPTER + 1) + "LootBox1", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Same flow as OpenLootBox1; adds 50 to Config.GEM and marks LootBox2 claimed.
    /// </summary>
    public void OpenLootBox2()
    {
        lootBox2Icon.overrideSprite = lootBox2UnLock;

        lootBox2Icon.SetNativeSize();

        lootBox2Icon.GetComponent<Button>().enabled = false;

        Config.GEM += 50;

        Toast.Instance.AddItem("50 Stick");

        PlayerPrefs.SetInt(Config.CURRENT_DIFFICULT + "Chapter" + (Config.CURRENT_CHAPTER + 1) + "LootBox2", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds 30 energy through EnergyCount and 50 to Config.STEEL, then marks LootBox3 claimed for
    /// this chapter and difficulty.
    /// </summary>
    public void OpenLootBox3()
    {
        lootBox3Icon.overrideSprite = lootBox3UnLock;

        lootBox3Icon.SetNativeSize();

        lootBox3Icon.GetComponent<Button>().enabled = false;

        EnergyCount.Instance.AddEnergy(30);

        Config.STEEL += 50;

        Toast.Instance.AddItem("30 Energy");

        Toast.Instance.AddItem("50 Steel");

        PlayerPrefs.SetInt(Config.CURRENT_DIFFICULT + "Chapter" + (Config.CURRENT_CHAPTER + 1) + "LootBox3", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Places both panels at x = 430, then slides the tab to x = 0 over 0.3 s while kim turns 180
    /// degrees. The click lock is not raised here.
    /// </summary>
    void ShowStartDifficult()
    {
        difficultTab.transform.localPosition = new Vector3(430, 0.5f);
        showDifficult.transform.localPosition = new Vector3(430, 0.5f);

        iTween.MoveTo(difficultTab.gameObject, iTween.Hash("x", 0f, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.linear));
        iTween.RotateAdd(kim, iTween.Hash("z", 180, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.linear));

        onDifficult = true;
    }

    /// <summary>
    /// Raises the click lock while the tab slides out to x = 430, and after a 0.3 s delay slides
    /// showDifficult in to x = 256. iTween calls diableLock by name on this GameObject when kim's
    /// rotation ends, which lowers the lock.
    /// </summary>
    void ShowOffDifficult()
    {
        lockClickShowDifficult.SetActive(true);

        difficultTab.transform.localPosition = new Vector3(0, 0.5f);
        showDifficult.transform.localPosition = new Vector3(430, 0.5f);

        iTween.MoveTo(difficultTab.gameObject, iTween.Hash("x", 430f, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.linear));
        iTween.MoveTo(showDifficult.gameObject, iTween.Hash("x", 256f, "time", 0.3f, "delay", 0.3f, "isLocal", true, "easeType", iTween.EaseType.linear));
        iTween.RotateAdd(kim, iTween.Hash("z", -180, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "onComplete", "diableLock"));

        // The collapsed panel shows the difficulty name itself.
        difficult.text = Config.CURRENT_DIFFICULT;

        onDifficult = false;
    }

    /// <summary>
    /// Mirrors ShowOffDifficult: showDifficult leaves first, and the tab returns to x = 0 after the
    /// 0.3 s delay. kim turns back 180 degrees, and the end of that rotation lowers the lock.
    /// </summary>
    void ShowOnDifficult()
    {
        lockClickShowDifficult.SetActive(true);

        difficultTab.transform.localPosition = new Vector3(430, 0.5f);
        showDifficult.transform.localPosition = new Vector3(256, 0.5f);

        iTween.MoveTo(difficultTab.gameObject, iTween.Hash("x", 0f, "time", 0.3f, "delay", 0.3f, "isLocal", true, "easeType", iTween.EaseType.linear));
        iTween.MoveTo(showDifficult.gameObject, iTween.Hash("x", 430f, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.linear));
        iTween.RotateAdd(kim, iTween.Hash("z", 180, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "onComplete", "diableLock"));

        onDifficult = true;
    }

    /// <summary>
    /// This method must keep its exact name, because both tweens refer to it by string.
    /// </summary>
    void diableLock()
    {
        lockClickShowDifficult.SetActive(false);
    }

    public void ShowOnOffDifficult()
    {
        if (onDifficult)
        {
            ShowOffDifficult();
        }
        else
        {
            ShowOnDifficult();
        }
    }

    /// <summary>
    /// Walks the difficulty toggles in sibling order and selects the first one whose current
    /// chapter is not cleared. If every difficulty is cleared, it falls back to the toggle named
    /// Hell.
    /// </summary>
    void GetHighestDifficult()
    {
        foreach (Transform toggle in difficultTab.transform)
        {
            Chapter chapter = GetDataSaveChapter(toggle.name, Config.CURRENT_CHAPTER + 1);
            if (!chapter.listPage[chapter.listPage.Length - 1].unlock)
            {
                Config.CURRENT_DIFFICULT = toggle.name;

                foreach (Transform toggle2 in difficultTab.transform)
                {
                    Toggle toggleBt = toggle2.gameObject.GetComponent<Toggle>();
                    if (toggleBt.name.Equals(toggle.name))
                    {
                        // Setting isOn to the value it already has raises no onValueChanged, so in
                        // that case the chapter is drawn here directly.
                        if (toggleBt.isOn)
                        {
                            ShowChapter();
                        }
                        toggleBt.isOn = true;
                    }
                }

                return;
            }
        }

        Config.CURRENT_DIFFICULT = "Hell";
        foreach (Transform toggle in difficultTab.transform)
        {
            Toggle toggleBt = toggle.gameObject.GetComponent<Toggle>();
            if (toggleBt.name.Equals("Hell"))
            {
                if (toggleBt.isOn)
                {
                    ShowChapter();
                }
                toggleBt.isOn = true;
            }
        }
    }

    public void ComingSoon()
    {
        ThongBao.Instance.ShowInfo(LanguageManager.GetText("ComingSoon"));
    }

    /// <summary>
    /// Loads the chapter layout JSON from the asset bundle when one is loaded, otherwise from
    /// Resources. If progress is saved under difficulty + "Chapter" + index, the saved pages are
    /// used, and yPos, maxStar, hasBoss and levelUnlock are copied over from layout pages with the
    /// same index. Saved unlock and star values are kept. Pages present only in the layout are not
    /// added.
    /// </summary>
    public static Chapter GetDataSaveChapter(string difficult, int index)
    {
        string textNew = string.Empty;
        if (Config.assetBundle != null)
        {
            textNew = Config.assetBundle.LoadAsset<TextAsset>("Assets/Kungfu/Bundle/Resources/data/Chapter/" + index + ".json").text;
        }
        else
        {
            textNew = Resources.Load<TextAsset>("data/Chapter/" + index + "").text;
        }

        string textOld = PlayerPrefs.GetString(difficult + "Chapter" + index);

        Chapter chapter;
        if (textOld.Equals(string.Empty))
        {
            chapter = JsonUtility.FromJson<Chapter>(textNew);
        }
        else
        {
            Chapter chapterNew = JsonUtility.FromJson<Chapter>(textNew);
            chapter = JsonUtility.FromJson<Chapter>(textOld);


            for (int i = 0; i < chapter.listPage.Length; i++)
            {
                for (int j = 0; j < chapterNew.listPage.Length; j++)
                {
                    if (chapter.listPage[i].index == chapterNew.listPage[j].index)
                    {
                        chapter.listPage[i].yPos = chapterNew.listPage[j].yPos;
                        chapter.listPage[i].maxStar = chapterNew.listPage[j].maxStar;
                        chapter.listPage[i].hasBoss = chapterNew.listPage[j].hasBoss;
                        chapter.listPage[i].levelUnlock = chapterNew.listPage[j].levelUnlock;
                    }
                }
            }
        }

        return chapter;
    }

    /// <summary>
    /// Returns false from level 9 upward, or when no page's index equals CURRENT_LEVEL + 2; for
    /// example, CURRENT_LEVEL 3 looks for page 5. Otherwise the player's level must reach that
    /// page's levelUnlock entry for the current difficulty index, and a shortfall shows the
    /// required level.
    /// </summary>
    public static bool CanPlayNext()
    {
        if (Config.CURRENT_LEVEL >= 9)
        {
            return false;
        }


        Chapter chapter = GetDataSaveChapter(Config.CURRENT_DIFFICULT, Config.CURRENT_CHAPTER + 1);
        Page pageNext = null;
        for (int i = 0; i < chapter.listPage.Length; i++)
        {
            if (chapter.listPage[i].index == Config.CURRENT_LEVEL + 2)
            {
                pageNext = chapter.listPage[i];
                break;
            }
        }

        if (pageNext == null)
        {
            return false;
        }

        int level = pageNext.levelUnlock[Config.GetCurrentIndexDifficult()];

        if (Config.GetLevelPlayer() >= level)
        {
            return true;
        }
        else
        {
            ThongBao.Instance.ShowInfo("Your hero must be level " + level + " to play this map");
            return false;
        }
    }

    public void AddGold()
    {
        ShopPopup.Instance.ShowGoldTab();
    }

    public void AddGem()
    {
        ShopPopup.Instance.ShowGemTab();
    }

    public void AddEnergy()
    {
        EnergyCount.Instance.BuyEnergy();
    }



    public void DailyQuest()
    {
        GameObject popup = (Instantiate(Resources.Load("Popup/DailyQuest"))) as GameObject;
    }

    /// <summary>
    /// Spends 10 energy and starts the gold stage: chapter 0, level and map 1000, difficulty forced
    /// to Normal, then LoadingGame loads. With under 10 energy it only shows NotEnoughEnergy.
    /// </summary>
    public void ChoicePage_Gold()
    {
        if (EnergyCount.energy >= 10)
        {
            EnergyCount.Instance.MinusEnergy(10);

            Config.CURRENT_CHAPTER = 0;

            Config.CURRENT_LEVEL = 1000;

            Config.CURRENT_MAP = 1000;

            Config.CURRENT_DIFFICULT = Config.CURRENT_DIFFICULT_NORMAL;

            SceneManager.LoadScene("LoadingGame");
        }
        else
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughEnergy"));
        }
    }

    /// <summary>
    /// Same as ChoicePage_Gold but with level and map 1001.
    /// </summary>
    public void ChoicePage_Steel()
    {
        if (EnergyCount.energy >= 10)
        {
            EnergyCount.Instance.MinusEnergy(10);

            Config.CURRENT_CHAPTER = 0;

            Config.CURRENT_LEVEL = 1001;

            Config.CURRENT_MAP = 1001;

            Config.CURRENT_DIFFICULT = Config.CURRENT_DIFFICULT_NORMAL;

            SceneManager.LoadScene("LoadingGame");
        }
        else
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughEnergy"));
        }
    }

    public void TouchFB()
    {
        Application.OpenURL("https://www.facebook.com/ExamplePage-000000000000000/");
    }

    public void TouchSetup()
    {
        GameObject popup = (Instantiate(Resources.Load("Popup/SettingPopup"))) as GameObject;
    }

    /// <summary>
    /// Reapplies texts after a language change. The name label is reset only when it shows the
    /// hero's own name, which is when the player name is empty.
    /// </summary>
    public void SetLanguageChangeUpdate()
    {
        for (int i = 0; i < listLanguageChangeUpdate.Count; i++)
        {
            listLanguageChangeUpdate[i].ResetText();
        }

        txtNotify.text = Config.GetInfoNotify();

        InfoCharacter info = Config.GetInfoCharacter();

        if (Config.GetPlayerName().Equals(string.Empty))
        {
            name.text = info.GetName();
        }
        
        InitIconLanguage();
    }

    /// <summary>
    /// Matches sprite names against Config.GetLanguage().ToString(). If none match, the icon keeps
    /// its previous sprite.
    /// </summary>
    public void InitIconLanguage()
    {
        for (int i = 0; i < listIconLanguage.Count; i++)
        {
            if (listIconLanguage[i].name.Equals(Config.GetLanguage().ToString()))
            {
                iconLanguage.sprite = listIconLanguage[i];
                break;
            }
        }
    }

    public void TouchTower()
    {
        towerPopup.gameObject.SetActive(true);
    }

    /// <summary>
    /// The flag is set before Instantiate, so it is already true when the popup's Awake and
    /// OnEnable run during instantiation.
    /// </summary>
    public void TouchHeros()
    {
        Config.isSelectHeros = true;

        SelectCharacterPopup characterPopup = Instantiate(selectCharacterPrefab);
    }

    public void TouchInfoPlayerPopup()
    {
        infoPlayerPopup.gameObject.SetActive(true);
    }

    public void TouchPvpArena()
    {
        pvPPopup.gameObject.SetActive(true);
    }

    public void TouchRankPopup()
    {
        // With an empty default player name, the player info popup opens instead of the rank
        // popup.
        if(Config.GetDefaultPlayerName().Equals(string.Empty))
        {
            infoPlayerPopup.gameObject.SetActive(true);
            return;
        }

        rankPopup.gameObject.SetActive(true);
    }

    public void TouchDailyRewardPopup()
    {
        dailyRewardPopup.gameObject.SetActive(true);
    }

    public void TouchOnlineRewardPopup()
    {
        onlineRewardPopup.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the remove-ads button whenever Config.CheckDayRemoveAds returns true; RemoveAdsSuccess
    /// simply reruns this check.
    /// </summary>
    public void InitButtonRemoveAds()
    {
        if (Config.CheckDayRemoveAds())
        {
            removeAdsButton.SetActive(false);
        }
        else
        {
            removeAdsButton.SetActive(true);
        }
    }

    public void TouchRemoveAdsPopup()
    {
        removeAdsPopup.gameObject.SetActive(true);
    }

    public void RemoveAdsSuccess()
    {
        InitButtonRemoveAds();
    }

    public void TouchDonateNewHeroPopup()
    {
        donateNextHeroPopup.gameObject.SetActive(true);
    }
}
