using UnityEngine;

/// <summary>
/// Hit spark. While one plays, GameScreen shows no other of the same side (player or enemy);
/// the side is free again when it ends.
/// </summary>
public class Effup_Effup : MonoBehaviour
{
    const float TIME_SHOW = 0.3f;
    private int typeEffect;

    public void InitEffup()
    {
        InitEffup(ConfigGame.TYPE_EFFECT_ENEMY);
    }

    public void InitEffup(int type)
    {
        typeEffect = type;
        GameScreen.Instance.SetEffect_Effup(type);
        Invoke("FinishEffup", TIME_SHOW);
    }

    void FinishEffup()
    {
        GameScreen.Instance.ResetEffect_Effup(typeEffect);
        Destroy(gameObject);
    }
}
