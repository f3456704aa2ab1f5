using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PvP result. A win gives 20 rank points, a loss costs 15, each less the more levels the winner
/// had over the loser (diffLevel = half the level gap, positive when the player is stronger).
/// The streaks (PVP_Win_Add / PVP_Lose_Add) steer the next match, see PvPPopup.CheckPvPbyRankPoint.
/// </summary>
public class FinishPvPPopup : MonoBehaviour
{
    public GameObject winGroup;
    public GameObject loseGroup;
    public Text txtRankPoint;
    public Text txtTotalRankPoint;

    public void InitInfo(bool isWin, int diffLevel)
    {
        int point;
        if (isWin)
        {
            point = Mathf.Clamp(20 - diffLevel, 10, 30);
            Config.SetPVP_Win_Add(Config.GetPVP_Win_Add() + 1);
            Config.SetPVP_Lose_Add(0);
            Config.SetPVPWinCount(PlayerPrefs.GetInt("PvP_WinCount", 0) + 1);
        }
        else
        {
            point = -Mathf.Clamp(15 + diffLevel, 5, 25);
            Config.SetPVP_Lose_Add(Config.GetPVP_Lose_Add() + 1);
            Config.SetPVP_Win_Add(0);
            Config.SetPVPLoseCount(PlayerPrefs.GetInt("PvP_LoseCount", 0) + 1);
        }
        Config.SetPlayerRankPoint(System.Math.Max(0, Config.GetPlayerRankPoint() + point));

        winGroup.SetActive(isWin);
        loseGroup.SetActive(!isWin);
        txtRankPoint.text = (point > 0 ? "+" : string.Empty) + point;
        txtTotalRankPoint.text = string.Empty + Config.GetPlayerRankPoint();
    }

    public void TouchOk()
    {
        GameScreen.Instance.TouchOk_FinishPvPPopup();
    }
}
