/*
 * Drives the skill upgrade popup for the current hero. When the basic popup reports a hero choice,
 * it loads four skill icons, the skill config and each skill's saved level, then shows the first
 * skill. Selecting a tab calls ShowSkill, which builds the current and next-level stats, prices
 * and button states from the shared currentLevel array. UpdateOne and ClickUpdateByGem raise the
 * shown skill by one level for gold or gems, and UpdateAll spends gold over all skills in turn.
 * Levels persist in PlayerPrefs per hero and skill index, and ReHint flags skills that can be
 * upgraded now.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkillPopup : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; a newly woken popup destroys the GameObject of the one it replaces.
    /// </summary>
    private static SkillPopup instance;
    public static SkillPopup Instance
    {
        get
        {
            return SkillPopup.instance;
        }
    }

    public BasicPopup basicPopup;

    public Text[] skill;
    public GameObject[] hint;
    public GameObject infoPart;
    public Text infoText;
    public Text priceUpgrade;
    public Text priceGemUpgrade;
    public Text upgradeLabel, upgradeAllLabel;
    public Text lvBefore, lvAfter;
    public Text infoBefore, infoAfter;
    public Text descriptionText;
    public GameObject updateOne, updateAll;
    /// <summary>
    /// Saved level of each skill, indexed 0 to 3 in SkillName order; filled by ChoiceHero and kept
    /// in step with PlayerPrefs by the upgrade methods.
    /// </summary>
    private int[] currentLevel = new int[4];

    private CharacterSkillUpdate characterSkillUpdate;
    /// <summary>
    /// One-based number of the skill on screen; every method converts it with index - 1 before
    /// reading the arrays.
    /// </summary>
    private int index = 1;
    public BetterToggleGroup skillTab;
    public Image skillQIcon, skillWIcon, skillEIcon, skillRIcon;
    void Awake()
    {
        if (instance != null)
            Destroy(instance.gameObject);
        instance = this;
        // ShowSkill and the upgrade methods read characterSkillUpdate and currentLevel, which are
        // only loaded once this handler has run.
        basicPopup.choiceHero += ChoiceHero;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void ChoiceHero()
    {
        // Icons are looked up under Resources by hero name plus a q, w, e or r suffix, then
        // resized to the sprite's own size.
        skillQIcon.overrideSprite = Resources.Load<Sprite>("iconSkill/" + Config.CURRENT_HERO + "_q");
        skillQIcon.SetNativeSize();
        skillWIcon.overrideSprite = Resources.Load<Sprite>("iconSkill/" + Config.CURRENT_HERO + "_w");
        skillWIcon.SetNativeSize();
        skillEIcon.overrideSprite = Resources.Load<Sprite>("iconSkill/" + Config.CURRENT_HERO + "_e");
        skillEIcon.SetNativeSize();
        skillRIcon.overrideSprite = Resources.Load<Sprite>("iconSkill/" + Config.CURRENT_HERO + "_r");
        skillRIcon.SetNativeSize();
        characterSkillUpdate = Config.GetCharacterSkillUpdate();
        for (int i = 0; i < skill.Length; i++)
        {
            // Keys join the hero name, "SkilLevel" and the skill index, so each hero keeps
            // separate levels; a missing key reads as level 1.
            currentLevel[i] = PlayerPrefs.GetInt(Config.CURRENT_HERO + "SkilLevel" + i, 1);
            skill[i].text = ((SkillName)i).ToString() + " (Lv." + currentLevel[i] + ")";
        }
        ShowSkill(1);
    }
    /// <summary>
    /// UI entry point for a skill tab; _index is one-based, so 1 shows the first skill and 4 the
    /// last.
    /// </summary>
    public void Click(int _index)
    {
        ShowSkill(_index);
    }

    /// <summary>
    /// Redraws the info panel for one skill and also refreshes that skill's tab label, so the label
    /// shows the new level after an upgrade.
    /// </summary>
    void ShowSkill(int _index)
    {
        index = _index;
        int i = index - 1;
        skill[i].text = ((SkillName)i).ToString() + " (Lv." + currentLevel[i] + ")";
        infoPart.SetActive(true);
        infoText.text = ((SkillName)i).ToString() + " (Lv." + currentLevel[i] + ")";
        lvBefore.text = "Lv." +currentLevel[i];
        descriptionText.text = characterSkillUpdate.listSkill[i].GetDesCription();

        //Lay theo level
        float percent = characterSkillUpdate.listSkill[i].percent * currentLevel[i];
        float dame = characterSkillUpdate.listSkill[i].dame * currentLevel[i];
        float cooldown = characterSkillUpdate.listSkill[i].cooldown * currentLevel[i];
        // Stats grow linearly with level, and last hit also starts from a base of 10, so a step of
        // 2 at level 3 gives 16.
        float lastHit = 10 + characterSkillUpdate.listSkill[i].lastHit * currentLevel[i];

        //Neu max roi thi thoi
        if (percent >= characterSkillUpdate.listSkill[i].percentMax
            && dame >= characterSkillUpdate.listSkill[i].dameMax
            && cooldown >= characterSkillUpdate.listSkill[i].cooldownMax
            && lastHit >= characterSkillUpdate.listSkill[i].lastHitMax
            )
        {

            // The buttons hide only when all four stats have reached their caps, even though only
            // three of them are shown for any one skill.
            updateOne.SetActive(false);
            updateAll.SetActive(false);
        }
        else
        {
            updateOne.SetActive(true);
            updateAll.SetActive(true);
        }
        //Lv sau
        int nextLevel = currentLevel[i] + 1;
        lvAfter.text = "Lv."+nextLevel;
        //Chi so sau
        if (percent < characterSkillUpdate.listSkill[i].percentMax)
        {
            // Shows the stat at the next level; a percent step of 5 at level 2 gives +15% here,
            // while the current value is 10.
            infoAfter.text = "+" + characterSkillUpdate.listSkill[i].percent * nextLevel + "%";
        }
        else
        {
            infoAfter.text = "<color=#00ff00ff>MAX</color>";
            // Clamps the current value to its cap, so the before text never shows more than the
            // maximum.
            percent = characterSkillUpdate.listSkill[i].percentMax;
        }

        if (dame < characterSkillUpdate.listSkill[i].dameMax)
        {
            infoAfter.text += "\n+" + characterSkillUpdate.listSkill[i].dame * nextLevel;
        }
        else
        {
            infoAfter.text += "\n<color=#00ff00ff>MAX</color>";
            dame = characterSkillUpdate.listSkill[i].dameMax;
        }

        // The skill at index 3 shows last hit in place of cooldown, here and again in the before
        // text.
        if (i == 3)
        {
            if (lastHit < characterSkillUpdate.listSkill[i].lastHitMax)
            {
                infoAfter.text += "\n" + (10 + characterSkillUpdate.listSkill[i].lastHit * nextLevel) + "%";
            }
            else
            {
                infoAfter.text += "\n<color=#00ff00ff>MAX</color>";
                lastHit = characterSkillUpdate.listSkill[i].lastHitMax;
            }
        }
        else
        {
            if (cooldown < characterSkillUpdate.listSkill[i].cooldownMax)
            {
                infoAfter.text += "\n" + characterSkillUpdate.listSkill[i].cooldown * nextLevel + "s";
            }
            else
            {
                infoAfter.text += "\n<color=#00ff00ff>MAX</color>";
                cooldown = characterSkillUpdate.listSkill[i].cooldownMax;
            }
        }

        //Ve gia tri vua nang cap
        infoBefore.text = "<color=#ff0000ff>" + LanguageManager.GetText("Attack") + ": </color>+" + percent + "%" + "\n<color=#ff0000ff>" + LanguageManager.GetText("Damage") + ": </color>+" + dame;
        if (i == 3)
        {
            infoBefore.text += "\n<color=#ff0000ff>" + LanguageManager.GetText("Last hit") + ": </color>" + lastHit + "%";
        }
        else
        {
            infoBefore.text += "\n<color=#ff0000ff>" + LanguageManager.GetText("Cooldown reduce") + ": </color>" + cooldown + "s";
        }
        if (i == 3)
        {
            // Prices grow by the configured step per level. For example, with a step of 100, a
            // normal skill at level 3 costs 500 + 300 = 800. UpdateOne, UpdateAll, ClickUpdateByGem and
            // ReHint repeat these formulas, so they must change together.
            priceUpgrade.text = (1000 + EnergyCount.Instance.configUI.priceSkillUtilGold * currentLevel[i]) + "";
            priceGemUpgrade.text = (4 + EnergyCount.Instance.configUI.priceSkillUtilGem * currentLevel[i]) + "";
        }
        else
        {
            priceUpgrade.text = (500 + EnergyCount.Instance.configUI.priceSkillGold * currentLevel[i]) + "";
            priceGemUpgrade.text = (2 + EnergyCount.Instance.configUI.priceSkillGem * currentLevel[i]) + "";
        }
        // Red means a single upgrade is allowed because the skill is below the hero level; gray
        // means the hero must level up first.
        if (currentLevel[i] < Config.GetLevelHero())
        {
            upgradeLabel.color = Color.red;
        }
        else
        {
            upgradeLabel.color = Color.gray;
        }
        // Upgrade all stays white while any skill is still below the hero level.
        if (currentLevel[0] < Config.GetLevelHero() || currentLevel[1] < Config.GetLevelHero() || currentLevel[2] < Config.GetLevelHero()|| currentLevel[3] < Config.GetLevelHero())
        {
            upgradeAllLabel.color = Color.white;
        }
        else
        {
            upgradeAllLabel.color = Color.gray;
        }

    }

    /// <summary>
    /// Buys one level of the shown skill with gold. Gold is checked before the hero-level limit, so
    /// a player short on both sees the gold message.
    /// </summary>
    public void UpdateOne()
    {
        int i = index - 1;
        int value;
        if (i == 3)
        {
            value = 1000 + EnergyCount.Instance.configUI.priceSkillUtilGold * currentLevel[i];
        }
        else
        {
            value = 500 + EnergyCount.Instance.configUI.priceSkillGold * currentLevel[i];
        }
        if (Config.GOLD < value)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughGold"));
            return;
        }
        int level = Config.GetLevelHero();
        if (currentLevel[i] >= level)
        {
            ThongBao.Instance.ShowInfo(string.Format(LanguageManager.GetText("SkillMustLevel"), currentLevel[i] + 1));
            return;
        }
        // The level is raised and saved before the panel is redrawn, so ShowSkill then prices the
        // following level.
        currentLevel[i]++;
        DailyQuestPopup.QUEST_SKILL++;
        PlayerPrefs.SetInt(Config.CURRENT_HERO + "SkilLevel" + i, currentLevel[i]);
        Config.GOLD -= value;
        ShowSkill(index);
        basicPopup.UpdateBalance();
        FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_EVENT_SKILL", new object[] {Config.CURRENT_HERO, Config.GetLevelHero(), ((SkillName)i).ToString(),currentLevel[i] });
        // ReHint reads levels back from PlayerPrefs, which is why the save above must come first.
        EnergyCount.Instance.ReHint();
    }

    public void UpdateByGem()
    {
        // ClickUpdateByGem runs only as the confirm callback of this dialog.
        ThongBao.Instance.ShowInfo(LanguageManager.GetText("ByStick"), LanguageManager.GetText("Confirm"), ClickUpdateByGem);
    }
    public void ClickUpdateByGem()
    {
        // Gem price follows the same pattern as gold with smaller bases: 4 for the skill at index
        // 3 and 2 for the others.
        int i = index - 1;
        int value;
        if (i == 3)
        {
            value = 4 + EnergyCount.Instance.configUI.priceSkillUtilGem * currentLevel[i];
        }
        else
        {
            value = 2 + EnergyCount.Instance.configUI.priceSkillGem * currentLevel[i];
        }
        if (Config.GEM < value)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughStick"));
            return;
        }

        currentLevel[i]++;
        DailyQuestPopup.QUEST_SKILL++;
        PlayerPrefs.SetInt(Config.CURRENT_HERO + "SkilLevel" + i, currentLevel[i]);
        Config.GEM -= value;
        ShowSkill(index);
        basicPopup.UpdateBalance();
        FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_EVENT_SKILL", new object[] { Config.CURRENT_HERO, Config.GetLevelHero(), ((SkillName)i).ToString(), currentLevel[i] });
        EnergyCount.Instance.ReHint();
    }
    /// <summary>
    /// Spends gold across all four skills until none of them can be raised further.
    /// </summary>
    public void UpdateAll()
    {
        int level = Config.GetLevelHero();
        if (currentLevel[0] >= level && currentLevel[1] >= level && currentLevel[2] >= level && currentLevel[3] >= level)
        {
            ThongBao.Instance.ShowInfo(string.Format(LanguageManager.GetText("SkillMustLevel"), currentLevel[0] + 1));
            // The current tutorial step is closed even when nothing could be upgraded.
            MMTutorial.Instance.FinishCur_Touch_None_Continue();
            return;
        }
        int count = 0;
        bool[] skillDone = new bool[4];
        // Each pass visits the skills in order and raises each one not yet done by a single level,
        // so gold is spread across skills rather than spent on one. A skill is marked done once it
        // is maxed, unaffordable or at the hero level, and that flag is never cleared, so the loop
        // ends when all four are done.
        while (!(skillDone[0] && skillDone[1] && skillDone[2] && skillDone[3]))
        {
            for (int i = 0; i < skill.Length; i++)
            {
                //Lay theo level
                float percent = characterSkillUpdate.listSkill[i].percent * currentLevel[i];
                float dame = characterSkillUpdate.listSkill[i].dame * currentLevel[i];
                float cooldown = characterSkillUpdate.listSkill[i].cooldown * currentLevel[i];
                float lastHit = 10 + characterSkillUpdate.listSkill[i].lastHit * currentLevel[i];
                int value;
                if (i == 3)
                {
                    value = 1000 + EnergyCount.Instance.configUI.priceSkillUtilGold * currentLevel[i];
                }
                else
                {
                    value = 500 + EnergyCount.Instance.configUI.priceSkillGold * currentLevel[i];
                }

                //Neu max roi thi thoi
                if ((percent >= characterSkillUpdate.listSkill[i].percentMax
                    && dame >= characterSkillUpdate.listSkill[i].dameMax
                    && cooldown >= characterSkillUpdate.listSkill[i].cooldownMax
                    && lastHit >= characterSkillUpdate.listSkill[i].lastHitMax
                    ) || Config.GOLD < value || currentLevel[i] >= level)
                {
                    skillDone[i] = true;
                }
                else
                {
                    currentLevel[i]++;
                    DailyQuestPopup.QUEST_SKILL++;
                    Config.GOLD -= value;
                    // Levels change only in memory inside the loop; they are written to
                    // PlayerPrefs after it.
                    basicPopup.UpdateBalance();
                }
                // Once the loop ends, count equals skill.Length, so the last skill is the one
                // selected and shown below.
                count = i + 1;
            }
        }

        foreach (Transform t in skillTab.transform)
        {
            Toggle toggle = t.gameObject.GetComponent<Toggle>();
            // Tabs are matched by GameObject name against the SkillName text of that skill.
            if (toggle.name.Equals(((SkillName)(count - 1)).ToString()))
            {
                toggle.isOn = true;
            }
        }
        for (int i = 0; i < skill.Length; i++)
        {
            skill[i].text = ((SkillName)i).ToString() + " (Lv." + currentLevel[i] + ")";
            // Every skill's level is saved here at once, including skills the loop did not raise.
            PlayerPrefs.SetInt(Config.CURRENT_HERO + "SkilLevel" + i, currentLevel[i]);
        }
        ShowSkill(count);
        MMTutorial.Instance.FinishCur_Touch();
        FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_EVENT_ALLSKILL", new object[] { Config.CURRENT_HERO, Config.GetLevelHero(), currentLevel[0] + " " + currentLevel[1] + " " + currentLevel[2] + " " + currentLevel[3] });
        EnergyCount.Instance.ReHint();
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
    /// <summary>
    /// Turns on a skill's hint when its gold price is affordable and the hero level is above the
    /// skill level. It reads saved levels rather than currentLevel, so it does not depend on
    /// ChoiceHero having run.
    /// </summary>
    public void ReHint()
    {
        for (int i = 0; i < skill.Length; i++)
        {
            int level = PlayerPrefs.GetInt(Config.CURRENT_HERO + "SkilLevel" + i, 1);
            if (i == 3)
            {
                int value = 1000 + EnergyCount.Instance.configUI.priceSkillUtilGold * level;
                if (Config.GOLD >= value && Config.GetLevelHero() > level)
                {
                    hint[i].SetActive(true);
                }
                else
                {
                    hint[i].SetActive(false);
                }

            }
            else
            {
                int value = 500 + EnergyCount.Instance.configUI.priceSkillGold * level;
                if (Config.GOLD >= value && Config.GetLevelHero() > level)
                {
                    hint[i].SetActive(true);
                }
                else
                {
                    hint[i].SetActive(false);
                }

            }
        }
    }
}
