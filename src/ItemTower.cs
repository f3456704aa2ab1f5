using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One floor's reward row in TowerPopup: it can be claimed once the last run reached that floor
/// (Config.GetTower), once per run (PlayerPrefs "Tower_Claim_" + floor).
/// </summary>
public class ItemTower : MonoBehaviour
{
    public Text txtFloor, txtValue;
    public Image icon;
    public Sprite[] listIconType;
    public GameObject claimedObj;
    public Button btnClaim;
    InfoItemTower infoItemTower;

    public void SetInitInfo(InfoItemTower _infoItemTower)
    {
        infoItemTower = _infoItemTower;
        txtFloor.text = "" + infoItemTower.floor;
        txtValue.text = string.Format("{0:#,0}", infoItemTower.value).Replace(",", ".");
        if (infoItemTower.type - 1 < listIconType.Length)
        {
            icon.overrideSprite = listIconType[infoItemTower.type - 1];
        }
        ShowClaim();
    }

    bool IsClaimed()
    {
        return PlayerPrefs.GetInt("Tower_Claim_" + infoItemTower.floor, 0) == 1;
    }

    void ShowClaim()
    {
        claimedObj.SetActive(IsClaimed());
        btnClaim.interactable = !CheckClaimItem();
    }

    /// <summary>
    /// True when nothing is left to claim here: already claimed, or the floor was not reached.
    /// </summary>
    public bool CheckClaimItem()
    {
        return IsClaimed() || infoItemTower.floor > Config.GetTower();
    }

    public void TouchClaim()
    {
        if (CheckClaimItem())
        {
            return;
        }
        PlayerPrefs.SetInt("Tower_Claim_" + infoItemTower.floor, 1);
        PlayerPrefs.Save();
        TowerPopup.Instance.TouchClaim(infoItemTower);
        ShowClaim();
    }

    public void ResetClaim()
    {
        PlayerPrefs.SetInt("Tower_Claim_" + infoItemTower.floor, 0);
        PlayerPrefs.Save();
        ShowClaim();
    }
}
