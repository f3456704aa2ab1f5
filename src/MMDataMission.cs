using UnityEngine;

/// <summary>
/// The stage's three missions (win, finish in time, keep HP), one star each, and the gold and EXP
/// of a win, all worked out from the stage's enemies in the campaign data.
/// </summary>
public class MMDataMission : MonoBehaviour
{
    private static MMDataMission instance;
    public static MMDataMission Instance { get => instance; }

    public const int MISSION_WIN = 0;
    public const int MISSION_TIME = 1;
    public const int MISSION_HP = 2;

    public InfoMission[] requestMission;
    public int expReceive;
    public int goldReceive;

    private float hpPercent = 100;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }

    void Start()
    {
        if (Config.CURRENT_LEVEL == 2000 || Config.online)
        {
            return;
        }
        int enemy = 0;
        int boss = 0;
        for (int i = 0; i < ConfigGame.GetMaxCheckPoint_Level(Config.CURRENT_LEVEL); i++)
        {
            enemy += ConfigGame.GetMaxCountEnemy_CheckPoint_Level(Config.CURRENT_LEVEL, i);
            boss += ConfigGame.GetMaxCountBoss_CheckPoint_Level(Config.CURRENT_LEVEL, i);
        }
        // 6 s per enemy plus 30 s to finish; more EXP and gold on later chapters and harder difficulties.
        requestMission = new InfoMission[]
        {
            new InfoMission { id = MISSION_WIN },
            new InfoMission { id = MISSION_TIME, value = 30 + 6 * enemy },
            new InfoMission { id = MISSION_HP, value = 50 }
        };
        int rate = (Config.CURRENT_CHAPTER + 1) * (1 + Config.GetCurrentIndexDifficult());
        expReceive = (10 * (enemy - boss) + 50 * boss) * rate;
        goldReceive = (20 * (enemy - boss) + 100 * boss) * rate * (Config.CURRENT_LEVEL == 1000 ? 3 : 1);
    }

    // The hero's HP while the fight is played: a win refills it (the hero's new level) before the stars are counted.
    void Update()
    {
        MMHPPlayer hp = GameScreen.Instance._kungfu_mmHPPlayer;
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING && hp != null)
        {
            hpPercent = hp.GetHP() * 100f / hp.MAXHP;
        }
    }

    public bool CheckFinishMissionID(InfoMission mission)
    {
        if (mission.id == MISSION_TIME)
        {
            return GameScreen.Instance.mmTime.time <= mission.value;
        }
        if (mission.id == MISSION_HP)
        {
            return hpPercent >= mission.value;
        }
        return ConfigGame.stateGame == ConfigGame.STATE_WIN;
    }

    public int GetCountStarWin()
    {
        int count = 0;
        foreach (InfoMission mission in requestMission)
        {
            if (CheckFinishMissionID(mission))
            {
                count++;
            }
        }
        return count;
    }

    public string GetStringInfoMissionbyID(InfoMission mission)
    {
        string value = mission.id == MISSION_TIME ? ConfigGame.FormatTime(mission.value) : mission.value.ToString();
        return string.Format(LanguageManager.GetText("Mission_" + mission.id), value);
    }
}
