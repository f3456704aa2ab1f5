using System;
using UnityEngine;

/// <summary>
/// Hit points of a fighter. MAXHP follows the level through MMInfoCharacter; every change raises
/// OnMMHpPlayerChangeHP (the HP bars listen). HP stops at 0; the callers decide the death and set
/// isDie.
/// </summary>
public class MMHPPlayer : MonoBehaviour
{
    public float MAXHP;
    public float curHP;
    public bool isDie;
    public event Action OnMMHpPlayerChangeHP;

    void Awake()
    {
        if (MAXHP <= 0)
        {
            SetLevel(1);
        }
    }

    public float GetHP()
    {
        return curHP;
    }

    /// <summary>
    /// Sets MAXHP for the level and fills the HP.
    /// </summary>
    public void SetLevel(int level)
    {
        MAXHP = GetComponent<MMInfoCharacter>().GetMaxHP(level);
        curHP = MAXHP;
        isDie = false;
        ChangeHP();
    }

    public void SubHP(int hp)
    {
        curHP = Mathf.Max(0, curHP - hp);
        ChangeHP();
    }

    public void AddHP(int hp)
    {
        curHP = Mathf.Min(MAXHP, curHP + hp);
        ChangeHP();
    }

    /// <summary>
    /// The PvP opponent: a fighter of the other player, at the opponent's level and without this
    /// player's equipment.
    /// </summary>
    public void SetNotPlayer()
    {
        MMInfoCharacter mmInfoCharacter = GetComponent<MMInfoCharacter>();
        mmInfoCharacter.isPlayer = false;
        mmInfoCharacter.SetLevel(Config.opponentHero != null ? Config.opponentHero.level : 1);
    }

    /// <summary>
    /// A hero on trial fights with the hit points it would have at the player's hero level.
    /// </summary>
    public void SetHPHero_Try()
    {
        SetLevel(Config.GetLevelHero(Config.CURRENT_HERO));
    }

    /// <summary>
    /// "Save me": the hero comes back to life with full HP.
    /// </summary>
    public void SavePlayer()
    {
        isDie = false;
        curHP = MAXHP;
        ChangeHP();
    }

    void ChangeHP()
    {
        if (OnMMHpPlayerChangeHP != null)
        {
            OnMMHpPlayerChangeHP();
        }
    }
}
