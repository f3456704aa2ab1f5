// The game's scenes as the host registers them, and the typed commands (shared by the start and the tests).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class GameSetup
{
    public const string FirstScene = "LoadScene";

    static SceneObject O(string name, params string[] components) => new SceneObject(name, components);
    static SceneObject Popup(string type) => new SceneObject(type, type) { active = false };
    static SceneObject Camera(params string[] extra) => new SceneObject("Camera/Main Camera", new[] { "Camera" }.Concat(extra).ToArray()) { tag = "MainCamera" };

    public static void RegisterScenes()
    {
        // The first scene holds the start-up and the services that live on (DontDestroyOnLoad; the analytics and
        // remote config sit on the database client's object, which keeps them). Purchaser and BuyEnergy are inspector
        // fields of ShopPopup and EnergyCount, so they are made under them and live on with them.
        SceneRegistry.Register(FirstScene,
            Camera(),
            O("LoadScene", "LoadScene", "AudioSource"),
            O("LoadScene_AllLayer", "LoadScene_AllLayer"),
            O("Firebase", "FirebaseDatabaseClient", "AnalyticsClient", "FirebaseRemoteConfig"),
            O("LanguageController", "LanguageController"),
            O("SoundManager", "SoundManager"),
            O("AdsManager", "AdsManager"),
            O("EnergyCount", "EnergyCount"),
            O("MMTutorial", "MMTutorial"),
            O("MMTutorial/player_0", "MMTutorial_HoiThoai", "MMTypeWriter"), // each dialogue panel types its own lines
            O("MMTutorial/player_1", "MMTutorial_HoiThoai", "MMTypeWriter"),
            O("ThreadControl", "ThreadControl"),
            new SceneObject("ShopPopup", "ShopPopup") { sizes = new[] { "ShopPopup.listIconItemCanGet=8", "ShopPopup.listPercentItemCanGet=8", "ShopPopup.listTypeItemCanGet=8",
                "PackGame.listIconItem=3", "PackGame.listBgItem=3", "PackGame.listTypeItem=3", "ChestGame.listBgToChoice=4", "ChestGame.listIconToChoice=4", "IAPGame.listIconToChoice=2" } },
            // The shop's tabs (packs, chests, gold and gems): toggles named after their index, each switching the list to it.
            O("ShopPopup/listTab", "BetterToggleGroup"), O("ShopPopup/listTab/0", "Toggle", "Toggle.onValueChanged=ShopPopup.ChangeTab(0)"),
            O("ShopPopup/listTab/1", "Toggle", "Toggle.onValueChanged=ShopPopup.ChangeTab(1)"), O("ShopPopup/listTab/2", "Toggle", "Toggle.onValueChanged=ShopPopup.ChangeTab(2)"),
            O("Rate5Popup", "Rate5Popup"),
            O("ThongBao", "ThongBao"),
            O("Toast", "Toast"),
            O("CanvasMask", "CanvasMask", "CanvasScaler"));
        SceneRegistry.Register("Story1",
            Camera(),
            // The hero list and a stage's hero pick are the Resources prefab Popup/SelectCharacter; the difficulty tabs are
            // toggles named after the difficulties; the daily reward popup holds its seven day slots.
            new SceneObject("Story1Screen", "Story1Screen", "Story1Screen.selectCharacterPrefab=$Popup/SelectCharacter", "Story1Screen.listLanguageChangeUpdate=@txtTower,@txtPvP")
                { sizes = new[] { "Story1Screen.listChapterLock=1", "Story1Screen.star=2", "PageGame.star=3", "TowerPopup.listItemTowers=10" } },
            new SceneObject("Story1Screen/pagePrefab", "PageGame", "PageGame.selectCharacter=$Popup/SelectCharacter") { active = false },
            O("Story1Screen/difficultTab", "BetterToggleGroup", "BetterToggleGroup.OnChange=Story1Screen.ChoiceDifficult"), O("Story1Screen/difficultTab/Normal", "Toggle"),
            O("Story1Screen/difficultTab/Hard", "Toggle"), O("Story1Screen/difficultTab/Insane", "Toggle"), O("Story1Screen/difficultTab/Hell", "Toggle"),
            O("Footer", "Footer"),
            // Two of the menu's fixed labels, which a language switch rewrites.
            O("Story1Screen/txtTower", "Text", "LanguageTextManager", "LanguageTextManager.LanguageID=Tower"),
            O("Story1Screen/txtPvP", "Text", "LanguageTextManager", "LanguageTextManager.LanguageID=txtPvP"),
            Popup("TowerPopup"), Popup("PvPPopup"), Popup("RankPopup"), Popup("DailyRewardPopup"),
            Popup("OnlineRewardPopup"), Popup("InfoPlayerPopup"), Popup("RemoveAdsPopup"), Popup("DonateNextHeroPopup"),
            O("DailyRewardPopup/Day0", "ItemDailyReward"), O("DailyRewardPopup/Day1", "ItemDailyReward", "ItemDailyReward.indexDay=1"),
            O("DailyRewardPopup/Day2", "ItemDailyReward", "ItemDailyReward.indexDay=2"), O("DailyRewardPopup/Day3", "ItemDailyReward", "ItemDailyReward.indexDay=3"),
            O("DailyRewardPopup/Day4", "ItemDailyReward", "ItemDailyReward.indexDay=4"), O("DailyRewardPopup/Day5", "ItemDailyReward", "ItemDailyReward.indexDay=5"),
            O("DailyRewardPopup/Day6", "ItemDailyReward", "ItemDailyReward.indexDay=6"));
        SceneRegistry.Register("LoadingGame",
            Camera(),
            new SceneObject("LoadingScreen", "LoadingScreen") { sizes = new[] { "LoadingScreen.listBG=3" } });
        SceneRegistry.Register("Game",
            Camera("ProCamera2D", "ProCamera2DNumericBoundaries", "ProCamera2DShake", // the open bounds GameScreen resets to after a checkpoint
                "ProCamera2DNumericBoundaries.LeftBoundary=-6.4", "ProCamera2DNumericBoundaries.RightBoundary=100"),
            new SceneObject("GameScreen", "GameScreen") { sizes = new[] { "WinPopup.listCodisions=3", "WinPopup.listStars=3", "WinPopup.listItemWinRewards=3", "MMInfoBoss.listHpBoss=7" } },
            O("ButtonController", "ButtonController"),
            O("MMDataMission", "MMDataMission"),
            // The fight's clock ticks in the HUD; the lose popup plays its own animation.
            O("MMTime", "MMTime"), new SceneObject("GameScreen/losePopup", "LosePopup", "Animator") { active = false },
            O("HitsEffect", "HitsEffect"),
            O("GogoEffect", "GogoEffect"),
            // HUD objects that are live in the scene (their Start hides or ticks them): the two fighters' bars, the skill buttons in ButtonController's field order.
            O("GameScreen/mmInfoPlayer", "MMInfoPlayer"), O("GameScreen/mmEnemyInfoPlayer", "MMInfoPlayer"),
            O("ButtonController/buttonSkill_W", "ButtonSkillController", "ButtonSkillController.buttonSkillType=SKILL_W"),
            O("ButtonController/buttonSkill_Q", "ButtonSkillController", "ButtonSkillController.buttonSkillType=SKILL_Q"),
            O("ButtonController/buttonSkill_E", "ButtonSkillController", "ButtonSkillController.buttonSkillType=SKILL_E"), O("ButtonController/buttonSkill_R", "ButtonSkill3Controller"),
            O("ButtonController/buttonSkill_F", "ButtonSkill2Controller"),
            // The missing level art's placeholders: the arena walls' owner and one blank floor on "Ground" with its top at y = -1.15.
            O("map", "MapGenerator"),
            O("ground", "BoxCollider2D", "layer=29", "BoxCollider2D.size=2000,1", "BoxCollider2D.offset=900,-1.65"));
    }

    // Clears the engine, registers the scenes, loads the first one and runs a few frames so Awake and Start happen.
    public static void Start()
    {
        Engine.Reset();
        RegisterScenes();
        SceneManager.LoadScene(FirstScene);
        Engine.Run(0.1f);
    }

    public static void End() => PlayerPrefs.Save();

    // One typed command; false when the game should end.
    public static bool Command(string line)
    {
        var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return true;
        switch (parts[0])
        {
            case "tap" when parts.Length > 1: Tap(parts[1], parts.Skip(2).ToArray()); break;
            case "wait" when parts.Length > 1:
                float s = float.Parse(parts[1], CultureInfo.InvariantCulture);
                for (int i = 0; i < s / Engine.FrameTime && !Engine.QuitRequested; i++) Engine.Step();
                break;
            case "show": Console.Write(Show()); break;
            case "quit": return false;
            default: Console.WriteLine("Commands: tap [name/]Type[#N].Method [args] | wait S | show | quit"); break;
        }
        return !Engine.QuitRequested;
    }

    // Calls a public method on the active component of a type (or of the named object), as a button or animation event would.
    public static bool Tap(string target, params string[] args)
    {
        string objName = null;
        int slash = target.LastIndexOf('/'), dot = target.LastIndexOf('.');
        if (slash >= 0) { objName = target.Substring(0, slash); target = target.Substring(slash + 1); dot = target.LastIndexOf('.'); }
        if (dot < 0) { Console.WriteLine("tap: expected Type.Method"); return false; }
        string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
        int nth = typeName.Contains('#') ? int.Parse(typeName.Substring(typeName.IndexOf('#') + 1)) - 1 : 0; // Type#N: the N-th of several rows
        if (typeName.Contains('#')) typeName = typeName.Substring(0, typeName.IndexOf('#'));
        if (typeName == "GameObject" && method == "SetActive" && objName != null && objName.Contains('/')) // a clip switching a child: tap Root/child/path/GameObject.SetActive true
        {
            var go = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.parent == null && t.name == objName.Split('/')[0])?.Find(objName.Substring(objName.IndexOf('/') + 1))?.gameObject;
            if (go == null) { Console.WriteLine("tap: no object " + objName); return false; }
            go.SetActive(args.Length == 0 || bool.Parse(args[0]));
            Engine.Step();
            return true;
        }
        var type = Engine.FindType(typeName);
        if (type == null) return false;
        var comp = Object.FindObjectsOfType(type).Cast<Component>()
            .Where(c => objName == null || c.name == objName || c.transform.root.name + "/" + c.name == objName)
            .Where(c => c.gameObject.activeInHierarchy).Skip(nth).FirstOrDefault();
        if (comp == null) { Console.WriteLine("tap: no active " + typeName + (objName != null ? " named " + objName : "")); return false; }
        var m = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) // animation events may call private methods
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null) { Console.WriteLine("tap: " + typeName + " has no " + method + " with " + args.Length + " argument(s)"); return false; }
        object[] values;
        try { values = m.GetParameters().Select((p, i) => Arg(p.ParameterType, args[i])).ToArray(); }
        catch (Exception e) { Console.WriteLine("tap: bad argument: " + e.Message); return false; }
        try { m.Invoke(comp, values); }
        catch (TargetInvocationException e) { Console.WriteLine("[frame " + Time.frameCount + "] Exception in " + typeName + "." + method + ": " + e.InnerException); }
        Engine.Step();
        return true;
    }

    static object Arg(Type t, string s)
    {
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(string)) return s == "\"\"" ? "" : s; // "" types an empty string
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    // The stand-in's screen: the active objects of the scene as a tree, with the text they show.
    public static string Show()
    {
        var sb = new StringBuilder("Scene " + SceneManager.GetActiveScene().name + " (t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s)\n");
        foreach (var t in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Tree(t, 1, sb);
        return sb.ToString();
    }

    static void Tree(Transform t, int depth, StringBuilder sb)
    {
        var comps = t.GetComponents<Component>().Where(c => !(c is Transform)).ToArray();
        sb.Append(new string(' ', depth * 2)).Append(t.name);
        if (comps.Length > 0) sb.Append(" [").Append(string.Join(", ", comps.Select(c => c.GetType().Name))).Append(']');
        foreach (var c in comps)
        {
            var p = c.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
            var f = c.GetType().GetField("text", BindingFlags.Public | BindingFlags.Instance);
            if ((p != null ? p.GetValue(c) : f?.GetValue(c)) is string s && s.Length > 0)
                sb.Append(" \"").Append(s.Replace("\n", "\\n")).Append('"');
            if (c is UnityEngine.UI.Selectable sel && !sel.interactable) sb.Append(" (disabled)"); // a button that takes no touch
            if (c is MMHPPlayer hp) sb.Append(FormattableString.Invariant($" HP {hp.curHP:0}/{hp.MAXHP:0}")); // a fighter's hit points
            if (c is MMHPPlayer || c is Camera) sb.Append(FormattableString.Invariant($" at ({t.position.x:0.00},{t.position.y:0.00})"));
        }
        sb.Append('\n');
        foreach (Transform ch in t) if (ch.gameObject.activeSelf) Tree(ch, depth + 1, sb);
    }
}
