/*
 * Labels a tower floor as the localized "Tower" text, a space, then the number.
 */
using UnityEngine;
using UnityEngine.UI;

public class MMTowerInfo : MonoBehaviour
{
    public Text txtTower;

    public void ShowInfoTower(int tower)
    {
        txtTower.text = LanguageManager.GetText("Tower") + " " + tower;
    }
}
