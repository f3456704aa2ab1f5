using UnityEngine;

/// <summary>
/// Sits on an attack hitbox or bullet. It names the hit class and the attacker whose stats a touch
/// of this hitbox deals; both are found on the object or its parents when not set.
/// </summary>
public class MMAttackDamage : MonoBehaviour
{
    public MMDamage mmDamage;
    public MMInfoCharacter mmInfoCharacter;

    void Awake()
    {
        if (mmDamage == null)
        {
            mmDamage = GetComponentInParent<MMDamage>();
        }
        if (mmInfoCharacter == null)
        {
            mmInfoCharacter = GetComponentInParent<MMInfoCharacter>();
        }
    }
}
