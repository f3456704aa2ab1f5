using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Combo counter: each hit the player lands adds one and shows "N Hits"; the count ends when no hit
/// lands for TIME_COMBO seconds.
/// </summary>
public class HitsEffect : MonoBehaviour
{
    public static HitsEffect Instance { get { return instance; } }
    private static HitsEffect instance;

    const float TIME_COMBO = 2f;
    public Text txtHits;
    public int countHits;
    private float timeLastHit;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (countHits > 0 && Time.time - timeLastHit > TIME_COMBO)
        {
            countHits = 0;
            txtHits.gameObject.SetActive(false);
        }
    }

    public void AddComboHits()
    {
        countHits++;
        timeLastHit = Time.time;
        txtHits.text = countHits + " Hits";
        txtHits.gameObject.SetActive(true);
    }
}
