/*
 * Shows a tower floor number after the localized Tower label; OK hands control back to GameScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishFloorPopup : MonoBehaviour
{
    public Text txtFloor;

    public void InitInfo(int tower)
    {
        txtFloor.text = LanguageManager.GetText("Tower") + " " + tower;
    }

    public void TouchOk()
    {
        GameScreen.Instance.TouchOk_FinishFloorPopup();
    }
}
