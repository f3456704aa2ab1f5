/*
 * Shows and upgrades the current hero's nine talents. Choosing a hero on basicPopup calls
 * ChoiceHero, which reloads the levels and passes each talent's tier and state to its TalentGame.
 * It then clears the selection and refreshes the hints. Tapping a talent calls one of the Choice
 * methods, which set index, the only selection UpdateOne acts on. UpdateOne saves the next level,
 * reruns ChoiceHero and reselects the same talent so the text is fresh.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Talent tree of the current hero (Resources "Popup/Talent"), the rules Footer.ReHint states: nine
/// talents, level -1 locked, 0 open (a parent has a level), 1..10 learned (PlayerPrefs hero +
/// "TalentLevel" + i, only 1..10 are saved); a tier opens at hero level 5/10/15/20/25; the hero has
/// (level - 1) * 2 points minus the levels spent; a level costs 1 point and 100 + priceTalenGold * level gold.
/// </summary>
public class TalentPopup : MonoBehaviour
{
    const int MAX_LEVEL = 10;
    static readonly int[] LEVEL_UNLOCK = { 5, 10, 10, 15, 15, 15, 20, 20, 25 };
    /// <summary>
    /// PARENTS[i] lists the talents whose learned level opens talent i, so talent 4 opens once
    /// talent 1 or talent 2 has a level.
    /// </summary>
    static readonly int[][] PARENTS = { new int[0], new[] { 0 }, new[] { 0 }, new[] { 1 }, new[] { 1, 2 }, new[] { 2 }, new[] { 3, 4 }, new[] { 4, 5 }, new[] { 6, 7 } };

    static TalentPopup instance;
    public static TalentPopup Instance { get { return instance; } }

    public BasicPopup basicPopup;
    public TalentGame[] listTalent;
    public Text txtPoint, txtInfo, txtPrice;
    public GameObject btnUpgrade;
    int[] currentLevel = new int[9];
    int index = -1;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
        basicPopup.choiceHero += ChoiceHero;
    }

    void ChoiceHero()
    {
        LoadLevel();
        for (int i = 0; i < listTalent.Length; i++)
        {
            listTalent[i].levelUnlockLimit = LEVEL_UNLOCK[i];
            listTalent[i].SetTalent(i);
            listTalent[i].SetTalentUnlock(currentLevel[i]);
        }
        ChoiceTalentCanNotUpgrade(-1, string.Empty);
        ReHint();
    }

    void LoadLevel()
    {
        for (int i = 0; i < currentLevel.Length; i++)
        {
            currentLevel[i] = PlayerPrefs.GetInt(Config.CURRENT_HERO + "TalentLevel" + i, -1);
            // A missing or locked entry opens only for talent 0 or when a parent has level 1 or
            // more. A 0 is never saved, so it is recomputed on every load. Each parent has a lower
            // index, so it is already loaded in this pass.
            if (currentLevel[i] == -1 && (i == 0 || System.Array.Exists(PARENTS[i], p => currentLevel[p] > 0)))
            {
                currentLevel[i] = 0;
            }
        }
    }

    int GetPoint()
    {
        // Example: a level 6 hero has (6 - 1) * 2 = 10 points, and with talents at 3 and 2 it has
        // 5 left. Levels -1 and 0 subtract nothing.
        int point = (Config.GetLevelHero() - 1) * 2;
        for (int i = 0; i < currentLevel.Length; i++)
        {
            if (currentLevel[i] > 0)
            {
                point -= currentLevel[i];
            }
        }
        return point;
    }

    int GetPrice(int i)
    {
        // Example: with priceTalenGold 50, a talent at level 3 costs 100 + 50 * 3 = 250 gold.
        return 100 + EnergyCount.Instance.configUI.priceTalenGold * currentLevel[i];
    }

    public void ChoiceTalentCanUpgrade(int _index)
    {
        index = _index;
        int level = currentLevel[index];
        float[] value = Config.GetCharacterTalent(Config.CURRENT_HERO).listTalent[index].value;
        // At level 0 only the next value shows (value[0]). At level 10 only the current value
        // shows (value[9]), and the button is hidden.
        txtInfo.text = "Lv." + level + "/" + MAX_LEVEL + (level > 0 ? ": " + value[level - 1] : string.Empty)
            + (level < MAX_LEVEL ? " -> " + value[level] : string.Empty);
        txtPrice.text = "" + GetPrice(index);
        btnUpgrade.SetActive(level < MAX_LEVEL);
    }

    public void ChoiceTalentCanNotUpgrade(int _index, string reason)
    {
        index = -1;
        txtInfo.text = reason;
        txtPrice.text = string.Empty;
        btnUpgrade.SetActive(false);
    }

    public void UpdateOne()
    {
        if (index < 0 || currentLevel[index] >= MAX_LEVEL)
        {
            return;
        }
        if (GetPoint() <= 0)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughPoint"));
            return;
        }
        int price = GetPrice(index);
        if (Config.GOLD < price)
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NotEnoughGold"));
            return;
        }
        // The index is copied because ChoiceHero resets it to -1 through
        // ChoiceTalentCanNotUpgrade.
        int i = index;
        Config.GOLD -= price;
        PlayerPrefs.SetInt(Config.CURRENT_HERO + "TalentLevel" + i, currentLevel[i] + 1);
        PlayerPrefs.Save();
        ChoiceHero();
        ChoiceTalentCanUpgrade(i);
        basicPopup.UpdateBalance();
        EnergyCount.Instance.ReHint();
    }

    public void ReHint()
    {
        LoadLevel();
        int point = GetPoint();
        txtPoint.text = "" + point;
        for (int i = 0; i < listTalent.Length; i++)
        {
            listTalent[i].notifi.SetActive(point > 0 && currentLevel[i] >= 0 && currentLevel[i] < MAX_LEVEL
                && Config.GetLevelHero() >= LEVEL_UNLOCK[i] && Config.GOLD >= GetPrice(i));
        }
    }
}
