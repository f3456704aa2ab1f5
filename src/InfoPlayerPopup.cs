using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Profile: name, player level and total combat power. The name is set from an input field's
/// end-edit event (SetName); an empty name is refused.
/// </summary>
public class InfoPlayerPopup : MonoBehaviour
{
    public Text txtName, txtLevel, txtCombat;
    public Image avatar;

    void OnEnable()
    {
        txtName.text = Config.GetPlayerName();
        txtLevel.text = "Lv." + Config.GetLevelPlayer();
        txtCombat.text = "" + Config.GetAllCombatPoint();
        avatar.overrideSprite = Resources.Load<Sprite>("avatar/head_" + Config.CURRENT_HERO);
    }

    public void SetName(string playerName)
    {
        playerName = playerName.Trim();
        if (playerName.Equals(string.Empty))
        {
            ThongBao.Instance.ShowInfo(LanguageManager.GetText("NameEmpty"));
            return;
        }
        Config.SetPlayerName(playerName);
        txtName.text = playerName;
        Story1Screen.Instance.SetAvatar();
    }

    public void TouchClose()
    {
        gameObject.SetActive(false);
    }
}
