using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily quests (Resources "Popup/DailyQuest"): shows the counters that the blacksmith, skills and
/// fights feed during this run of the game.
/// </summary>
public class DailyQuestPopup : MonoBehaviour
{
    public static int QUEST_BLACKSMITH, QUEST_SKILL, QUEST_ENEMY, QUEST_BOSS;

    public Text txtBlacksmith, txtSkill, txtEnemy, txtBoss;

    void Start()
    {
        txtBlacksmith.text = "" + QUEST_BLACKSMITH;
        txtSkill.text = "" + QUEST_SKILL;
        txtEnemy.text = "" + QUEST_ENEMY;
        txtBoss.text = "" + QUEST_BOSS;
    }

    public void TouchClose()
    {
        Destroy(gameObject);
    }
}
