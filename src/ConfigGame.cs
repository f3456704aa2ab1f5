/*
 * Holds shared game state and static helpers: the current state code, win and lose counters,
 * lookups into Config.CAMPAIGN_DATA for the current chapter, damage calculation and time
 * formatting. Each campaign lookup first reduces level ids of 1000 and above, or of 2000 and
 * above, to an index by subtracting that base. It then walks the level, checkpoint, creepwave and
 * creep nodes. Damage is computed by GetInfoDamge, which scales by the armor difference and may
 * apply the BaoKich multiplier; GetDamageAttack_Character adds a finishing rule for SKILL_1002_R.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class ConfigGame : MonoBehaviour
{
    public static bool isTest = false;
    public static bool isSound = true;
    #region STATE GAME
    public const int STATE_START = 0;
    public const int STATE_PLAYING = 1;
    public const int STATE_WIN = 10;
    public const int STATE_LOSE = 11;
    public const int STATE_PAUSE = 12;
    public const int STATE_NEXTFLOOR = 13;
    /// <summary>
    /// END_GAME has the same value as STATE_WIN, 10.
    /// </summary>
    public enum StateGame { END_GAME = STATE_WIN }

    /// <summary>
    /// Starts as STATE_PLAYING; the touch handlers act only while it holds that value.
    /// </summary>
    public static int stateGame = STATE_PLAYING;

    public static int countWin = 0;
    public static int countLose = 0;
    #endregion


    #region TYPE EFFECT
    public const int TYPE_EFFECT_PLAYER = 0;
    public const int TYPE_EFFECT_ENEMY = 1;
    #endregion

    #region Map infomation
    //So luong quai moi checkpoint toi da
    public static int GetMaxCountEnemy_CheckPoint_Level(int level, int checkPoint)
    {
        // Example: levels 1003 and 2003 both become index 3; levels below 1000 are used unchanged.
        if (level >= 2000)
        {
            level -= 2000;
        }
        else if (level >= 1000)
        {
            level -= 1000;
        }
        int result = 0;
        JSONNode jsoncheckpoint = Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][level]["checkpoint"][checkPoint];
        JSONNode jsonCreepwave = jsoncheckpoint["creepwave"];

        for (int i = 0; i < jsonCreepwave.Count; i++)
        {
            JSONNode jsonCreep = jsonCreepwave[i]["creep"];
            for (int j = 0; j < jsonCreep.Count; j++)
            {
                // Sums the num field of every creep in every wave of this checkpoint.
                result += (int)jsonCreep[j]["num"];
            }
        }

        return result;
    }
    //So luong boss moi checkpoint toi da
    public static int GetMaxCountBoss_CheckPoint_Level(int level, int checkPoint)
    {
        if (level >= 2000)
        {
            level -= 2000;
        }
        else if (level >= 1000)
        {
            level -= 1000;
        }
        int result = 0;
        JSONNode jsoncheckpoint = Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][level]["checkpoint"][checkPoint];
        JSONNode jsonCreepwave = jsoncheckpoint["creepwave"];

        for (int i = 0; i < jsonCreepwave.Count; i++)
        {
            JSONNode jsonCreep = jsonCreepwave[i]["creep"];
            for (int j = 0; j < jsonCreep.Count; j++)
            {
                // A creep counts as a boss when the text of its name contains the lowercase string
                // boss.
                if (jsonCreep[j]["name"].ToString().Contains("boss"))
                {
                    result += (int)jsonCreep[j]["num"];
                }
            }
        }

        return result;
    }
    public static int GetTower_CreepWay_CheckPoint_Level(int level, int checkPoint, int creepWay)
    {
        if (level >= 2000)
        {
            level -= 2000;
        }
        else if (level >= 1000)
        {
            level -= 1000;
        }
        return (int)Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][level]["checkpoint"][checkPoint]["creepwave"][creepWay]["tower"];
    }
    public static List<EnemyWayInfo> GetCreepWay_CheckPoint_Level(int level, int checkPoint, int creepWay)
    {
        if (level >= 2000)
        {
            level -= 2000;
        }
        else if (level >= 1000)
        {
            level -= 1000;
        }
        // Adds one EnemyWayInfo per creep entry, in file order, holding that entry's name, num and
        // level.
        List<EnemyWayInfo> result = new List<EnemyWayInfo>();

        JSONNode jsonCreep = Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][level]["checkpoint"][checkPoint]["creepwave"][creepWay]["creep"];
        for (int i = 0; i < jsonCreep.Count; i++)
        {
            string name = (string)jsonCreep[i]["name"];
            int count = (int)jsonCreep[i]["num"];
            int creepLevel = (int)jsonCreep[i]["level"];
            result.Add(new EnemyWayInfo(name, count, creepLevel));

        }

        return result;
    }

    public static int GetMaxCreepWay_CheckPoint_Level(int level, int checkPoint, int creepWay)
    {
        if (level >= 2000)
        {
            level -= 2000;
        }
        else if (level >= 1000)
        {
            level -= 1000;
        }
        JSONNode json = Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][level]["checkpoint"][checkPoint]["creepwave"];
        // Returns 0 waves when the node is null.
        if (json != null)
        {
            return json.Count;
        }
        return 0;
    }

    public static int GetMaxCheckPoint_Level(int level)
    {
        if (level >= 2000)
        {
            level = level - 2000;

        }
        else if (level >= 1000)
        {
            level = level - 1000;

        }

        JSONNode json = Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][level]["checkpoint"];
        if (json != null)
        {
            return json.Count;
        }
        return 0;

    }
    public static List<string> GetListTypeEnemy_Level(int level)
    {
        if (level >= 2000)
        {
            level -= 2000;
        }
        else if (level >= 1000)
        {
            level -= 1000;
        }
        List<string> result = new List<string>();
        JSONNode jsoncheckpoint = Config.CAMPAIGN_DATA[Config.CURRENT_CHAPTER]["level"][level]["checkpoint"];
        for (int i = 0; i < jsoncheckpoint.Count; i++)
        {
            JSONNode jsonCreepwave = jsoncheckpoint[i]["creepwave"];
            for (int j = 0; j < jsonCreepwave.Count; j++)
            {
                JSONNode jsonCreep = jsonCreepwave[j]["creep"];

                for (int k = 0; k < jsonCreep.Count; k++)
                {
                    string name = (string)jsonCreep[k]["name"];
                    // Keeps names in the order first seen and drops duplicates across all
                    // checkpoints and waves.
                    if (!result.Contains(name))
                    {
                        result.Add(name);
                    }
                }
            }
        }
        return result;
    }
    #endregion

    #region Attack skill
    public static InfoDamage GetDamageAttack_Character(SkillType _skillType, ItemDamage _attackDamagePlayer, ItemDamage _receiveDamgeEnemy
        , MMInfoCharacter _attackObject, GameObject _receiveObject)
    {
        InfoDamage infoDamage = GetInfoDamge(_attackDamagePlayer, _receiveDamgeEnemy);

        // The damage is recorded in GameScreen before the SKILL_1002_R adjustment below, so that
        // increase is not counted.
        GameScreen.Instance.UpdateCountGayDamage(infoDamage.damage);

        if (_skillType == SkillType.SKILL_1002_R)//anh em tham minh
        {
            MMHPPlayer mMHPPlayer_Enemy = _receiveObject.GetComponent<MMHPPlayer>();

            CharacterSkillUpdate characterSkillUpdate_1002 = Config.GetCharacterSkillUpdate(1002);
            int levelSkill = PlayerPrefs.GetInt("1002SkilLevel" + 3, 1);
            // The threshold percent is 10 plus lastHit times the saved skill level, capped at
            // lastHitMax and then turned into a fraction; for example, lastHit 2 at level 5 gives
            // 20, so 0.2.
            float luckyHefReceiveDame = 10 + characterSkillUpdate_1002.listSkill[3].lastHit * levelSkill;
            float maxluckyHefReceiveDame = characterSkillUpdate_1002.listSkill[3].lastHitMax;
            if (luckyHefReceiveDame > maxluckyHefReceiveDame)
            {
                luckyHefReceiveDame = maxluckyHefReceiveDame;
            }
            luckyHefReceiveDame = 0.01f * luckyHefReceiveDame;


            Debug.Log("Tinh lai damage 1002_R");
            Debug.Log(luckyHefReceiveDame);
            Debug.Log((mMHPPlayer_Enemy.GetHP() / mMHPPlayer_Enemy.MAXHP));

            // If the target's HP ratio is below the threshold and the hit would not kill it,
            // damage is raised to HP + 10 so that it does.
            if (((mMHPPlayer_Enemy.GetHP() / mMHPPlayer_Enemy.MAXHP) < luckyHefReceiveDame) && (infoDamage.damage < mMHPPlayer_Enemy.GetHP()))
            {
                infoDamage.damage = (int)mMHPPlayer_Enemy.GetHP() + 10;
            }
        }
        return infoDamage;
    }
    public static InfoDamage GetDamageAttack_Character_Player(SkillType _skillType, ItemDamage _attackDamageEnemy, ItemDamage _receiveDamgePlayer
        , MMInfoCharacter _attackObject, GameObject _receiveObject)
    {
        return GetInfoDamge(_attackDamageEnemy, _receiveDamgePlayer);
    }

    private static InfoDamage GetInfoDamge(ItemDamage _attackDamage, ItemDamage _receiveDamge)
    {
        int damage = 0;
        // nguyen is the target's Armor minus the attacker's BreakArmor.
        float nguyen = (_receiveDamge.Armor - _attackDamage.BreakArmor);
        if (nguyen >= 0)
        {
            // Example: 100 Damage with nguyen 50 gives ceil(100 * 100 / 150) = 67; with nguyen -50
            // it gives ceil(100 * (2 - 100 / 150)) = 134, so negative values push damage toward
            // double.
            damage = Mathf.CeilToInt(_attackDamage.Damage * (100f / (100f + nguyen)));
        }
        else
        {
            damage = Mathf.CeilToInt(_attackDamage.Damage * (2f - 100 / (100f - (nguyen))));
        }

        //BaoKich
        bool isBaoKich = false;
        // The int Range gives values in 0..99; crit chance is attack crit minus target crit
        // resistance, in percent.
        float random = UnityEngine.Random.Range(0, 100);
        if (random < _attackDamage.BaoKich - _receiveDamge.KhangBaoKich)
        {
            isBaoKich = true;

            // The base multiplier is 1.5, raised for hero 1001 by its talent percent; for example,
            // a talent of 20 gives 1.7.
            float baoKichRatio = 1.5f;
            //Tuy Thien: Chí mạng tăng thêm.	
            if (Config.CURRENT_HERO == 1001)
            {
                baoKichRatio = baoKichRatio + (MMInfoTalent_1001.percent_Baokich_Damage / 100f);
            }

            damage = Mathf.CeilToInt(baoKichRatio * damage);

        }
        return new InfoDamage(damage, isBaoKich);
    }
    #endregion


    public static string FormatTime(int time)
    {
        string result = string.Empty;

        // Example: 3725 gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05; 125 gives 02:05
        // with no hour field.
        int hour = time / 3600;
        int minute = (time - hour * 3600) / 60;
        int second = time - hour * 3600 - minute * 60;

        if (hour > 0)
        {
            result = hour.ToString("00") + ":" + minute.ToString("00") + ":" + second.ToString("00");
        }
        else
        {
            result = minute.ToString("00") + ":" + second.ToString("00");
        }
        return result;
    }

    public static InfoRewardCharacter[] GetInfoRewardCharacterMap(InfoRewardMap[] rewardMaps, int _chapter, int _level)
    {
        // Example: chapter 2, level 3 gives map id 1000 + 10 + 3 = 1013; the method returns null
        // when no entry matches.
        int _idMap = 1000 + (_chapter - 1) * 10 + _level;
        for (int i = 0; i < rewardMaps.Length; i++)
        {
            if (rewardMaps[i].map == _idMap)
            {
                return rewardMaps[i].reward;

            }
        }
        return null;
    }
}
