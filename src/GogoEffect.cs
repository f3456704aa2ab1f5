using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "GO GO" arrow that tells the player the way on is free.
/// </summary>
public class GogoEffect : MonoBehaviour
{
    public static GogoEffect Instance { get { return instance; } }
    private static GogoEffect instance;

    public Text txtGogo;

    void Awake()
    {
        instance = this;
    }

    public void SetGogo(bool isShow)
    {
        txtGogo.text = "GO GO >>";
        txtGogo.gameObject.SetActive(isShow);
    }
}
