using UnityEngine;
using UnityEngine.UI;

public class MMTime : MonoBehaviour
{
    public Text txtTime;

    [HideInInspector]
    public int time;

    private float timeCount;

    // The clock runs only while the fight is being played (not before the start, in pause or after the end).
    void Update()
    {
        if (ConfigGame.stateGame == ConfigGame.STATE_PLAYING)
        {
            timeCount += Time.deltaTime;
            time = (int)timeCount;
            txtTime.text = ConfigGame.FormatTime(time);
        }
    }
}
