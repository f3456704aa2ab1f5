using UnityEngine;
using UnityEngine.UI;

public class MMLevelUp : MonoBehaviour
{
    public Text txtLevel;

    private int startLevel;

    public void setStartLevel(int level)
    {
        startLevel = level;
    }

    // Shows itself only when the hero gained a level during the fight.
    public void setEndLevel(int level)
    {
        if (level > startLevel)
        {
            txtLevel.text = "Lv " + level;
            gameObject.SetActive(true);
        }
    }
}
