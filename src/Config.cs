/*
 * Stores the player profile as PlayerPrefs keys behind static getters and setters, and every write
 * is saved at once. It also holds the menu state that screens set before a match, plus game data
 * parsed on demand. Hero level is derived from stored EXP, and combat points combine that level
 * with character data and the summed equipment stats. Both feed the player level, the combat total
 * and the User records built for PvP. The item catalogue and UI prices are cached after their
 * first parse. The campaign node is re-parsed only when the file it needs changes. Chests roll one
 * weighted entry and pay it as gold, steel or an inventory item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Player profile and save data (PlayerPrefs), the menu's current selections, the loaded asset
/// bundles and the game data files. A data file "X" is read from the config bundle
/// ("Assets/Kungfu/Bundle/Resources/data/X.json") when it is loaded, else from Resources "data/X".
/// </summary>
public static class Config
{
    public enum LANGUAGE_ENUM { zz, vn, en }

    public const string CURRENT_DIFFICULT_NORMAL = "Normal";
    public const string CURRENT_DIFFICULT_HARD = "Hard";
    public const string CURRENT_DIFFICULT_INSANE = "Insane";
    /// <summary>
    /// "Hell" has no constant but can still be returned by index 3.
    /// </summary>
    static readonly string[] DIFFICULTS = { CURRENT_DIFFICULT_NORMAL, CURRENT_DIFFICULT_HARD, CURRENT_DIFFICULT_INSANE, "Hell" };
    /// <summary>
    /// The six heroes that the player level, combat total, user data and bots go through, in this
    /// order.
    /// </summary>
    static readonly int[] HERO_IDS = { 1001, 1002, 1005, 1006, 1022, 1023 };
    static readonly string[] BOT_NAMES = { "Long", "Hoa", "Minh", "Lan", "Tuan", "Mai", "Hung", "Linh", "Nam", "Thu" };
    public static readonly string[] COLOR_RANK = { "#ffffff", "#00ff00", "#0099ff", "#cc00ff", "#ff9900" };

    /// <summary>
    /// CURRENT_LEVEL also chooses the campaign file: values below 1000 are story stages, 1000 to
    /// 1999 are event levels, and 2000 and above are the tower.
    /// </summary>
    public static int CURRENT_CHAPTER, CURRENT_LEVEL, CURRENT_MAP, HERO_TRY;
    public static string CURRENT_DIFFICULT = CURRENT_DIFFICULT_NORMAL;
    public static bool online, isFinishPvP, isFinishTower, isSelectHeros;
    public static bool isMusic = true, isSound = true;
    public static AssetBundle assetBundle, assetBundle_Enemy, assetBundle_Player_1001, assetBundle_Player_1002,
        assetBundle_Player_1005, assetBundle_Player_1006, assetBundle_Player_1022, assetBundle_Player_1023;
    public static List<InfoPvpEntry> listInfoPvpServer = new List<InfoPvpEntry>();
    public static Hero opponentHero;
    public static InfoPvpEntry opponentPvPEntry;
    /// <summary>Equipment bonus of the hero about to play, set by LoadHeroEquipment.</summary>
    public static ItemPrototype HERO_EQUIPMENT = new ItemPrototype();

    /// <summary>
    /// Lazily filled caches, kept for the life of the process once set.
    /// </summary>
    static string server;
    static JSONNode campaign;
    static string campaignName;
    static ItemPrototype[] items;
    static ConfigUI configUI;
    /// <summary>
    /// EXP held until a match is saved or discarded; only the methods below touch it.
    /// </summary>
    static int pendingExp;

    /// <summary>The server base address: Resources "server", or env var GAME_SERVER if set.</summary>
    public static string SERVER
    {
        get
        {
            if (server == null)
            {
                string env = Environment.GetEnvironmentVariable("GAME_SERVER");
                // GAME_SERVER takes precedence when it is set and not empty. Either value is
                // trimmed and then cached, so a later change to it is not seen.
                server = string.IsNullOrEmpty(env) ? Resources.Load<TextAsset>("server").text.Trim() : env.Trim();
            }
            return server;
        }
    }

    public static string LoadData(string path)
    {
        if (assetBundle != null)
        {
            // An asset missing from the bundle falls through to Resources, so the bundle may carry
            // only some of the data files.
            TextAsset text = assetBundle.LoadAsset<TextAsset>("Assets/Kungfu/Bundle/Resources/data/" + path + ".json");
            if (text != null)
            {
                return text.text;
            }
        }
        return Resources.Load<TextAsset>("data/" + path).text;
    }

    /// <summary>
    /// Unix seconds in UTC, used for the daily-reward and remove-ads timestamps.
    /// </summary>
    static long Now() => (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;

    /// <summary>
    /// Each write is saved immediately, so progress survives the app being killed right after.
    /// </summary>
    static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    #region Currencies and selections
    /// <summary>
    /// Until the first set, the getters return the starting amounts of a new profile.
    /// </summary>
    public static int GOLD { get => PlayerPrefs.GetInt("Gold", 5000); set => SetInt("Gold", value); }
    public static int GEM { get => PlayerPrefs.GetInt("Gem", 100); set => SetInt("Gem", value); }
    public static int STEEL { get => PlayerPrefs.GetInt("Steel", 50); set => SetInt("Steel", value); }
    public static int CURRENT_HERO { get => PlayerPrefs.GetInt("CurrentHero", 1001); set => SetInt("CurrentHero", value); }

    public static void AddDonate_IAP_Ingame_Point(int point) => SetInt("DonatePoint", PlayerPrefs.GetInt("DonatePoint", 0) + point);
    #endregion

    #region Heroes
    public static int GetLevelHero() => GetLevelHero(CURRENT_HERO);

    /// <summary>
    /// EXP curve: going from level L to L + 1 costs 100 * L EXP, so level L starts at
    /// 50 * L * (L - 1) total EXP (level 2 at 100, 3 at 300, 10 at 4500); the cap is 100.
    /// </summary>
    public static int GetLevelHero(int heroId)
    {
        int exp = PlayerPrefs.GetInt(heroId + "Exp", 0);
        int level = 1;
        // Worked example: with exp 350, the 100 threshold passes (level 2), 300 passes (level 3),
        // and 600 fails, so the result is level 3.
        while (level < 100 && 50 * level * (level + 1) <= exp)
        {
            level++;
        }
        return level;
    }

    public static float PercentLevelHero()
    {
        int level = GetLevelHero();
        // Progress within the current level, for example exp 200: level 2 starts at 100 and spans
        // 200, giving (200 - 100) / 200 = 0.5.
        return (PlayerPrefs.GetInt(CURRENT_HERO + "Exp", 0) - 50f * level * (level - 1)) / (100f * level);
    }

    /// <summary>EXP won in a match waits here until SaveCurrentHeroEXP or NotSaveCurrentHeroEXP.</summary>
    public static void AddToCurrentHeroEXP(int exp) => pendingExp += exp;

    public static void SaveCurrentHeroEXP()
    {
        // The EXP goes to whichever hero is CURRENT_HERO when this runs, not when it was earned.
        SetInt(CURRENT_HERO + "Exp", PlayerPrefs.GetInt(CURRENT_HERO + "Exp", 0) + pendingExp);
        pendingExp = 0;
    }

    public static void NotSaveCurrentHeroEXP() => pendingExp = 0;

    /// <summary>The player level is the highest level of the player's heroes.</summary>
    public static int GetLevelPlayer()
    {
        int level = 1;
        foreach (int id in HERO_IDS)
        {
            // Locked heroes have no stored EXP, so they count as level 1 and never raise the
            // result.
            level = Mathf.Max(level, GetLevelHero(id));
        }
        return level;
    }

    public static int GetCombatPointHero(int heroId) => GetCombatPoint(GetInfoCharacter(heroId), GetLevelHero(heroId), HeroEquipment(heroId));

    /// <summary>
    /// Combat points = hp / 10 + damage + armor + armor break + 10 * (crit + crit resist), each stat
    /// at the hero's level plus its equipment.
    /// </summary>
    static int GetCombatPoint(InfoCharacter c, int level, ItemPrototype e)
    {
        // Level 1 uses the base stats; each level above it adds the per-level amounts once.
        int l = level - 1;
        float hp = c.hp + c.addHpPerLevel * l + e.hp;
        float damage = c.damage + c.addDamagePerLevel * l + e.attack;
        float armor = c.armor + c.addArmorPerLevel * l + e.armor;
        float breakArmor = c.breakArmor + c.breakArmorPerLevel * l + e.armorpierce;
        // Crit and crit resist, with their growth and equipment, are summed before the tenfold
        // weight. For example, 2 + 3 adds 50 points.
        float crit = c.baokich + c.baokichPerLevel * l + e.critical + c.khangbaokich + c.khangbaokichPerLevel * l + e.criticalblock;
        // The cast truncates, so a total of 812.9 becomes 812.
        return (int)(hp / 10 + damage + armor + breakArmor + 10 * crit);
    }

    public static long GetAllCombatPoint()
    {
        long result = 0;
        foreach (int id in HERO_IDS)
        {
            // Only owned heroes add to the total.
            if (GetHeroUnlock(id + ""))
            {
                result += GetCombatPointHero(id);
            }
        }
        return result;
    }

    /// <summary>Hero 1001 is owned from the start.</summary>
    public static bool GetHeroUnlock(string heroId) => heroId == "1001" || PlayerPrefs.GetInt("HeroUnlock" + heroId, 0) == 1;
    public static void SetHeroUnlock(string heroId) => SetInt("HeroUnlock" + heroId, 1);
    public static InfoCharacter GetInfoCharacter() => GetInfoCharacter(CURRENT_HERO);

    /// <summary>A new copy each call, so a caller may change it.</summary>
    public static InfoCharacter GetInfoCharacter(int id) => JsonUtility.FromJson<InfoCharacter>(LoadData("Character/" + id));

    public static InfoHeroUnlock GetInfoHeroUnlock(string heroId)
    {
        foreach (InfoHeroUnlock info in JsonHelper.FromJsonWrapped<InfoHeroUnlock>(LoadData("heroUnlock")))
        {
            // Ids are matched as strings. When no entry matches, a fresh record with an empty sku
            // is returned instead of null.
            if (info.id + "" == heroId)
            {
                return info;
            }
        }
        InfoHeroUnlock none = new InfoHeroUnlock();
        none.sku = string.Empty;
        return none;
    }

    public static CharacterSkillUpdate GetCharacterSkillUpdate() => GetCharacterSkillUpdate(CURRENT_HERO);
    public static CharacterSkillUpdate GetCharacterSkillUpdate(int heroId) => JsonUtility.FromJson<CharacterSkillUpdate>(LoadData("SkillUpdate/" + heroId));
    public static CharacterTalent GetCharacterTalent(int heroId) => JsonUtility.FromJson<CharacterTalent>(LoadData("Talent/" + heroId));
    public static void LoadHeroEquipment() => HERO_EQUIPMENT = HeroEquipment(HERO_TRY != 0 ? HERO_TRY : CURRENT_HERO);

    /// <summary>
    /// Sum of the stats of the hero's equipped items (PlayerPrefs hero + "Equiped"); item i grows by
    /// percentAdd per level of blacksmith slot i above 1.
    /// </summary>
    static ItemPrototype HeroEquipment(int heroId)
    {
        ItemPrototype sum = new ItemPrototype();
        string json = PlayerPrefs.GetString(heroId + "Equiped", string.Empty);
        // A hero with nothing saved gets an all-zero bonus without reading configUI.
        if (json.Equals(string.Empty))
        {
            return sum;
        }
        configUI = configUI ?? JsonUtility.FromJson<ConfigUI>(LoadData("configUI"));
        Item[] equiped = JsonHelper.FromJsonWrapped<Item>(json);
        for (int i = 0; i < equiped.Length; i++)
        {
            // Empty slots and items without a prototype add nothing.
            ItemPrototype p = equiped[i] == null ? null : equiped[i].itemPrototype;
            if (p == null)
            {
                continue;
            }
            // The slot index is the item's position in the saved array. For example, percentAdd
            // 0.1 with slot level 3 gives a rate of 1 + 0.1 * 2 = 1.2; slot level 1 gives 1.
            float rate = 1 + configUI.percentAdd * (PlayerPrefs.GetInt(heroId + "SlotLevel" + i, 1) - 1);
            sum.hp += p.hp * rate;
            sum.attack += p.attack * rate;
            sum.armor += p.armor * rate;
            sum.armorpierce += p.armorpierce * rate;
            sum.critical += p.critical * rate;
            sum.criticalblock += p.criticalblock * rate;
        }
        return sum;
    }
    #endregion

    #region Campaign
    /// <summary>
    /// [chapter]["level"][level]["checkpoint"][i] = {x, y, width, creepwave[{tower, creep[{name, num,
    /// level}]}]}. Story levels read "campaign"; Gold, Steel and PvP/try (CURRENT_LEVEL 1000, 1001,
    /// 1002 = level 0, 1, 2) read "campaign_event"; the tower (2000) reads "campaign_tower".
    /// </summary>
    public static JSONNode CAMPAIGN_DATA
    {
        get
        {
            // Switching between story, event and tower levels re-parses the file each time.
            // Staying within one kind reuses the parsed node.
            string name = CURRENT_LEVEL >= 2000 ? "campaign_tower" : CURRENT_LEVEL >= 1000 ? "campaign_event" : "campaign";
            if (campaign == null || campaignName != name)
            {
                campaign = JSONNode.Parse(LoadData(name));
                campaignName = name;
            }
            return campaign;
        }
    }

    /// <summary>
    /// An unknown difficulty name gives IndexOf -1, which this turns into 0, the Normal slot.
    /// </summary>
    public static int GetCurrentIndexDifficult() => Mathf.Max(0, Array.IndexOf(DIFFICULTS, CURRENT_DIFFICULT));
    /// <summary>
    /// The index must be 0 to 3, matching the DIFFICULTS array.
    /// </summary>
    public static string GetCurrentStringDifficult(int index) => DIFFICULTS[index];

    /// <summary>Whether stage listPage[page] of chapter (from 0) is won on that difficulty.</summary>
    public static bool GetUnlockChapter(string difficult, int chapter, int page)
    {
        // Saved chapters are numbered from 1 while this chapter argument counts from 0. A page
        // past the end counts as not won.
        Page[] pages = Story1Screen.GetDataSaveChapter(difficult, chapter + 1).listPage;
        return page < pages.Length && pages[page].unlock;
    }

    /// <summary>Marks the story stage just won and keeps its best star count (at most maxStar).</summary>
    public static void SaveStarToChapter(int stars)
    {
        // Event, PvP and tower levels (1000 and up) keep no stars.
        if (CURRENT_LEVEL >= 1000)
        {
            return;
        }
        Chapter chapter = Story1Screen.GetDataSaveChapter(CURRENT_DIFFICULT, CURRENT_CHAPTER + 1);
        foreach (Page page in chapter.listPage)
        {
            // page.index counts from 1 and CURRENT_LEVEL from 0, hence the + 1.
            if (page.index == CURRENT_LEVEL + 1)
            {
                page.unlock = true;
                // A best score never drops. For example, stars 3, maxStar 2 and a saved 1 give 2.
                page.star = Mathf.Max(page.star, Mathf.Min(stars, page.maxStar));
            }
        }
        // The whole chapter is rewritten under the same key it was read from.
        SetString(CURRENT_DIFFICULT + "Chapter" + (CURRENT_CHAPTER + 1), JsonUtility.ToJson(chapter));
    }
    #endregion

    #region Items and chests
    /// <summary>The catalogue entry of id at a rank: stats and upgrade price times the rank.</summary>
    public static ItemPrototype GetItemPrototype(int prototypeId, int rank)
    {
        items = items ?? JsonHelper.FromJsonWrapped<ItemPrototype>(LoadData("item"));
        foreach (ItemPrototype p in items)
        {
            if (p.id == prototypeId)
            {
                // The JSON round trip makes a separate copy, so scaling it leaves the cached
                // catalogue unchanged.
                ItemPrototype r = JsonUtility.FromJson<ItemPrototype>(JsonUtility.ToJson(p));
                // A rank of 0 or below is treated as 1. For example, rank 3 with attack 10 gives
                // 30 and triples the upgrade price.
                int k = Mathf.Max(1, rank);
                r.rank = k;
                r.upgradeprice *= k;
                r.hp *= k;
                r.attack *= k;
                r.armor *= k;
                r.armorpierce *= k;
                r.critical *= k;
                r.criticalblock *= k;
                return r;
            }
        }
        // An unknown id returns null.
        return null;
    }

    public static Sprite GetSpriteItemPrototype(int prototypeId) => Resources.Load<Sprite>("Item/" + prototypeId);

    /// <summary>The inventory is PlayerPrefs "Equipment" (default Resources "data/chest").</summary>
    public static void AddItemToInventory(Item[] newItems)
    {
        // Without a saved inventory, the list starts from the default chest file. The whole list
        // is then written back.
        List<Item> list = new List<Item>(JsonHelper.FromJsonWrapped<Item>(PlayerPrefs.GetString("Equipment", Resources.Load<TextAsset>("data/chest").text)));
        foreach (Item item in newItems)
        {
            // Dropped steel is counted, not stored as an item.
            if (item.prototypeId == 42000) STEEL += 1; else list.Add(item);
        }
        SetString("Equipment", JsonHelper.ToJson(list.ToArray()));
    }

    public static void AddItemToInventory(Item item) => AddItemToInventory(new Item[] { item });
    public static void OpenGoldChest() => OpenChest("chest_gold");
    public static void OpenOrangeChest() => OpenChest("chest_orange");
    public static void OpenPurpleChest() => OpenChest("chest_purple");

    /// <summary>The same weighted roll as ChestGame.OpenChest, on the shop chest with that SKU.</summary>
    static void OpenChest(string sku)
    {
        // The shop file is parsed on every call. An SKU that matches no chest opens nothing.
        foreach (InfoChest chest in JsonUtility.FromJson<Shop>(LoadData("shop")).listChest)
        {
            if (chest.SKU != sku)
            {
                continue;
            }
            // listID and listPercent are parallel dash-separated lists, where weight i belongs to
            // id i.
            string[] ids = chest.listID.Split('-');
            string[] weights = chest.listPercent.Split('-');
            int total = 0;
            foreach (string w in weights)
            {
                total += int.Parse(w);
            }
            // The roll lies in 0 up to total - 1.
            int roll = UnityEngine.Random.Range(0, total);
            int i = 0;
            // Each weight is subtracted in turn, and the loop stops at the first entry the roll
            // falls inside. For example, with weights 50-30-20, roll 65 goes 65 - 50 = 15, then 15
            // - 30 < 0, so i = 1; roll 49 stops at i = 0. The last id is taken without
            // subtracting.
            while (i < ids.Length - 1 && (roll -= int.Parse(weights[i])) >= 0)
            {
                i++;
            }
            Item item = new Item();
            item.prototypeId = int.Parse(ids[i]);
            item.rank = 1;
            string toast = null;
            // These ids pay the chest's gold amount instead of adding an item.
            if (item.prototypeId == 40101 || item.prototypeId == 40103 || item.prototypeId == 40107)
            {
                GOLD += chest.gold;
                toast = chest.gold + " Gold";
            }
            else if (item.prototypeId == 42000)
            {
                STEEL += chest.steel;
                toast = chest.steel + " Steel";
            }
            else
            {
                AddItemToInventory(item);
            }
            // The toast is shown only if a Toast object exists. Currency wins show a text line;
            // items show the item itself.
            if (Toast.Instance != null)
            {
                if (toast != null)
                {
                    Toast.Instance.AddItem(toast);
                }
                else
                {
                    Toast.Instance.AddItem(item);
                }
            }
            // Only the first chest with the SKU is opened.
            return;
        }
    }
    #endregion

    #region Asset bundles
    /// <summary>
    /// Without the enemy bundle, the prefab comes from Resources/Enemy.
    /// </summary>
    public static GameObject GetEnemy_AssetBundle(string name) => assetBundle_Enemy != null ? assetBundle_Enemy.LoadAsset<GameObject>(name) : Resources.Load<GameObject>("Enemy/" + name);

    public static GameObject GetPlayer_AssetBundle(int heroId)
    {
        // An id outside the six heroes, or a bundle not loaded, falls back to Resources/Player.
        AssetBundle bundle = heroId == 1001 ? assetBundle_Player_1001 : heroId == 1002 ? assetBundle_Player_1002
            : heroId == 1005 ? assetBundle_Player_1005 : heroId == 1006 ? assetBundle_Player_1006
            : heroId == 1022 ? assetBundle_Player_1022 : heroId == 1023 ? assetBundle_Player_1023 : null;
        return bundle != null ? bundle.LoadAsset<GameObject>("Player_" + heroId) : Resources.Load<GameObject>("Player/Player_" + heroId);
    }

    public static int GetBundleVersion() => PlayerPrefs.GetInt("BundleVersion", 0);
    public static void SetBundleVersion(int version) => SetInt("BundleVersion", version);
    public static int GetBundleItemVersion(string bundle) => PlayerPrefs.GetInt("BundleVersion_" + bundle, 0);
    public static void SetBundleItemVersion(string bundle, int version) => SetInt("BundleVersion_" + bundle, version);
    #endregion

    #region Settings and profile
    public static bool GetSound() => PlayerPrefs.GetInt("Sound", 1) == 1;

    public static void SetSound(bool on)
    {
        isSound = on;
        SetInt("Sound", on ? 1 : 0);
    }

    public static bool GetMusic() => PlayerPrefs.GetInt("Music", 1) == 1;

    public static void SetMusic(bool on)
    {
        isMusic = on;
        SetInt("Music", on ? 1 : 0);
    }

    /// <summary>zz until a language is stored.</summary>
    public static LANGUAGE_ENUM GetLanguage()
    {
        LANGUAGE_ENUM language;
        // A stored value that is not an enum name also yields zz.
        return Enum.TryParse(PlayerPrefs.GetString("Language", "zz"), out language) ? language : LANGUAGE_ENUM.zz;
    }

    public static void SetLanguage(LANGUAGE_ENUM language) => SetString("Language", language.ToString());

    /// <summary>The name the player chose; empty until then.</summary>
    public static string GetPlayerName() => PlayerPrefs.GetString("PlayerName", string.Empty);
    public static string GetDefaultPlayerName() => GetPlayerName();
    public static void SetPlayerName(string playerName) => SetString("PlayerName", playerName);
    public static string GetInfoNotify() => LanguageManager.GetText("Notify");
    #endregion

    #region Daily reward and ads
    /// <summary>Days claimed in the current 7-day round (0..6).</summary>
    public static int GetDailyReward() => PlayerPrefs.GetInt("DailyReward", 0) % 7;
    public static void SetDailyReward(int day) => SetInt("DailyReward", day);

    /// <summary>True when nothing was claimed yet today (UTC).</summary>
    public static bool CheckDailyRewardLastTime()
    {
        // "0" means never claimed. Days are compared as UTC calendar dates, so a claim at 23:50
        // UTC allows another at 00:10 the next day.
        long last = long.Parse(PlayerPrefs.GetString("DailyRewardLastTime", "0"));
        return last == 0 || new DateTime(1970, 1, 1).AddSeconds(last).Date < DateTime.UtcNow.Date;
    }

    public static void SetDailyRewardLastTime() => SetString("DailyRewardLastTime", Now() + string.Empty);

    /// <summary>Ads stay removed for 30 days after the purchase.</summary>
    public static bool CheckDayRemoveAds()
    {
        long day = long.Parse(PlayerPrefs.GetString("DayRemoveAds", "0"));
        // 30 * 24 * 3600 is 2,592,000 seconds. A stored 0 means remove-ads was never bought.
        return day != 0 && Now() - day < 30 * 24 * 3600;
    }

    public static void SetDayRemoveAds() => SetString("DayRemoveAds", Now() + string.Empty);
    #endregion

    #region Tower
    public static InfoTower GetInfoTower() => JsonUtility.FromJson<InfoTower>(LoadData("tower"));
    /// <summary>
    /// A new profile starts with the maxTicket from the tower data.
    /// </summary>
    public static int GetTicketTower() => PlayerPrefs.GetInt("Tower_Ticket", GetInfoTower().maxTicket);
    public static void SetTicketTower(int ticket) => SetInt("Tower_Ticket", ticket);

    /// <summary>The highest floor reached in the current tower run.</summary>
    public static int GetTower() => PlayerPrefs.GetInt("Tower", 0);
    public static void SetTower(int floor) => SetInt("Tower", floor);
    #endregion

    #region PvP
    /// <summary>
    /// The value is stored as an int, so the setter narrows the long it is given.
    /// </summary>
    public static long GetPlayerRankPoint() => PlayerPrefs.GetInt("PvP_RankPoint", 4000);
    public static void SetPlayerRankPoint(long rankPoint) => SetInt("PvP_RankPoint", (int)rankPoint);

    /// <summary>Ten rank rewards, every 100 points from 4100; -1 once all are taken.</summary>
    public static int GetPvPRankPointNextReward() => GetPvPReward() < 10 ? 4100 + 100 * GetPvPReward() : -1;
    public static int GetPvPReward() => PlayerPrefs.GetInt("PvP_Reward", 0);
    public static void SetPvPReward(int count) => SetInt("PvP_Reward", count);
    public static int GetPVP_Win_Add() => PlayerPrefs.GetInt("PvP_Win_Add", 0);
    public static void SetPVP_Win_Add(int value) => SetInt("PvP_Win_Add", value);
    public static int GetPVP_Lose_Add() => PlayerPrefs.GetInt("PvP_Lose_Add", 0);
    public static void SetPVP_Lose_Add(int value) => SetInt("PvP_Lose_Add", value);
    public static void SetPVPWinCount(int count) => SetInt("PvP_WinCount", count);
    public static void SetPVPLoseCount(int count) => SetInt("PvP_LoseCount", count);

    /// <summary>Start time (Unix seconds) of the season the saved PvP values belong to.</summary>
    public static long Get_PvPUnitTime() => long.Parse(PlayerPrefs.GetString("PvP_UnitTime", "0"));
    public static void Set_PvPUnitTime(long time) => SetString("PvP_UnitTime", time + string.Empty);

    /// <summary>The level of the user's main hero.</summary>
    public static int GetPvPUserLevel(User user)
    {
        // The level of the main hero is returned as soon as it is found. Otherwise the result is
        // the highest level seen, or 1 when the user has no heroes.
        int level = 1;
        if (user != null && user.listHero != null && user.listHero.Heroes != null)
        {
            foreach (Hero hero in user.listHero.Heroes)
            {
                if (hero.baseId == user.heroDefaultId)
                {
                    return hero.level;
                }
                level = Mathf.Max(level, hero.level);
            }
        }
        return level;
    }

    public static User GetUserDataJson()
    {
        List<Hero> heroes = new List<Hero>();
        foreach (int id in HERO_IDS)
        {
            if (GetHeroUnlock(id + ""))
            {
                // Only owned heroes are listed, each with its current level and combat points.
                heroes.Add(NewHero(id, GetLevelHero(id), GetCombatPointHero(id)));
            }
        }
        return NewUser(GetPlayerName(), CURRENT_HERO, GetPlayerRankPoint(), heroes.ToArray());
    }

    /// <summary>
    /// Every six bots share a level. For example, index 7 gives level 1 + 7 / 6 = 2.
    /// </summary>
    public static User GetUserBotDataJson(int index) => GetUserBotDataJson_PVP(index, 1 + index / 6);

    /// <summary>Bot index plays hero HERO_IDS[index % 6] at that level, unequipped.</summary>
    public static User GetUserBotDataJson_PVP(int index, int level)
    {
        int heroId = HERO_IDS[index % HERO_IDS.Length];
        // A bot's combat points use the base stats at its level with no equipment.
        Hero hero = NewHero(heroId, level, GetCombatPoint(GetInfoCharacter(heroId), level, new ItemPrototype()));
        // For example, index 7 at level 2 plays HERO_IDS[1], is named BOT_NAMES[7] followed by 7,
        // and has rank points 3900 + 40 + 5 = 3945.
        return NewUser(BOT_NAMES[index % BOT_NAMES.Length] + index, heroId, 3900 + 20 * level + 5 * (index % 6), new Hero[] { hero });
    }

    static Hero NewHero(int id, int level, int combatPoint)
    {
        Hero hero = new Hero();
        hero.baseId = id;
        hero.level = level;
        hero.combatPoint = combatPoint;
        return hero;
    }

    static User NewUser(string username, int heroId, long rankpoint, Hero[] heroes)
    {
        User user = new User();
        user.username = username;
        user.heroDefaultId = heroId;
        user.rankpoint = rankpoint;
        user.listHero = new HeroList();
        user.listHero.Heroes = heroes;
        return user;
    }
    #endregion

    /// <summary>Sets the tag and layer of root and all objects below it.</summary>
    public static void AddTagRecursively(Transform root, string tag, int layer)
    {
        // Each child is visited depth-first, one call per level of the hierarchy.
        root.gameObject.tag = tag;
        root.gameObject.layer = layer;
        foreach (Transform child in root)
        {
            AddTagRecursively(child, tag, layer);
        }
    }
}
