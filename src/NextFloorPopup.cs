/*
 * Shows GameScreen's next floor number and passes the Next touch back to GameScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextFloorPopup : MonoBehaviour
{
    public Text txtFloor;

    public void InitInfo()
    {
        txtFloor.text = LanguageManager.GetText("Tower") + " " + GameScreen.Instance.indexNextFloor;
    }

    public void TouchNext()
    {
        GameScreen.Instance.TouchNextFloorPopup();
    }
}
