using UnityEngine;

/// <summary>
/// Floating damage number; it removes itself after TIME_SHOW seconds.
/// </summary>
public class SubHPEffect : MonoBehaviour
{
    const float TIME_SHOW = 1f;

    public void InitSubHP(int damage)
    {
        GetComponentInChildren<TextMesh>().text = "" + damage;
        Destroy(gameObject, TIME_SHOW);
    }
}
