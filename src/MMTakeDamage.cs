/*
 * Applies a hit when an attack object touches this one, through either a trigger or a physical
 * collision. Each handler checks the attacker's tag against this object's tag. "AttackPlayer" on
 * an "Enemy" or "Obstruct" applies damage and adds a combo hit, "AttackEnemy" on a "Player"
 * applies damage and adds a PVP point, and any other pairing is ignored. Damage, force and skill
 * type come from the attacker's MMAttackDamage, which also names the attacking character, and are
 * handed to this object's ICanTakeDamage component.
 */
using UnityEngine;

public class MMTakeDamage : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Both tags must match, so an "AttackEnemy" touching an "Enemy" does nothing here.
        if (collision.tag.Equals("AttackPlayer") && gameObject.tag.Equals("Enemy"))
        {  ///bumpbump
            ICanTakeDamage iCanTakeDamageEnemy = (ICanTakeDamage)GetComponent(typeof(ICanTakeDamage));
            // The attacker must carry MMAttackDamage and this object a component implementing
            // ICanTakeDamage, or these lookups throw on null.
            MMDamage mmDamage = collision.GetComponent<MMAttackDamage>().mmDamage;
            MMInfoCharacter mMOtherInforCharacter = collision.GetComponent<MMAttackDamage>().mmInfoCharacter;
            iCanTakeDamageEnemy.TakeDamge(mmDamage.damage, mmDamage.force, mmDamage.skillType,mMOtherInforCharacter);

            // The combo counter rises for hits on enemies and obstacles, not when the player is
            // hit.
            HitsEffect.Instance.AddComboHits();
          
        }
        else if (collision.tag.Equals("AttackEnemy") && gameObject.tag.Equals("Player"))
        {
            ///bumpbump
            ICanTakeDamage iCanTakeDamagePlayer = (ICanTakeDamage)GetComponent(typeof(ICanTakeDamage));
            MMDamage mmDamage = collision.GetComponent<MMAttackDamage>().mmDamage;
            MMInfoCharacter mMOtherInforCharacter = collision.GetComponent<MMAttackDamage>().mmInfoCharacter;
            iCanTakeDamagePlayer.TakeDamge(mmDamage.damage, mmDamage.force, mmDamage.skillType, mMOtherInforCharacter);
            // The PVP enemy point is added on every hit, as in the collision handler below.
            GameScreen.Instance.PVP_Add_Point_R_Enemy();
        }
        else if (collision.tag.Equals("AttackPlayer") && gameObject.tag.Equals("Obstruct"))
        {  ///bumpbump
            // Obstacles take damage through the same path as enemies.
            ICanTakeDamage iCanTakeDamageObstruct = (ICanTakeDamage)GetComponent(typeof(ICanTakeDamage));
            MMDamage mmDamage = collision.GetComponent<MMAttackDamage>().mmDamage;
            MMInfoCharacter mMOtherInforCharacter = collision.GetComponent<MMAttackDamage>().mmInfoCharacter;
            iCanTakeDamageObstruct.TakeDamge(mmDamage.damage, mmDamage.force, mmDamage.skillType, mMOtherInforCharacter);

            HitsEffect.Instance.AddComboHits();
        }
    }

    /// <summary>
    /// Same three pairings as the trigger handler, reading tag and components from
    /// collision.gameObject, since Collision2D is not itself a component.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("AttackPlayer") && gameObject.tag.Equals("Enemy"))
        {  ///bumpbump
            ICanTakeDamage iCanTakeDamageEnemy = (ICanTakeDamage)GetComponent(typeof(ICanTakeDamage));
            MMDamage mmDamage = collision.gameObject.GetComponent<MMAttackDamage>().mmDamage;
            MMInfoCharacter mMOtherInforCharacter = collision.gameObject.GetComponent<MMAttackDamage>().mmInfoCharacter;
            iCanTakeDamageEnemy.TakeDamge(mmDamage.damage, mmDamage.force, mmDamage.skillType, mMOtherInforCharacter);
            HitsEffect.Instance.AddComboHits();
        }
        else if (collision.gameObject.tag.Equals("AttackEnemy") && gameObject.tag.Equals("Player"))
        {
            ///bumpbump
            ICanTakeDamage iCanTakeDamagePlayer = (ICanTakeDamage)GetComponent(typeof(ICanTakeDamage));
            MMDamage mmDamage = collision.gameObject.GetComponent<MMAttackDamage>().mmDamage;
            MMInfoCharacter mMOtherInforCharacter = collision.gameObject.GetComponent<MMAttackDamage>().mmInfoCharacter;
            iCanTakeDamagePlayer.TakeDamge(mmDamage.damage, mmDamage.force, mmDamage.skillType, mMOtherInforCharacter);
            GameScreen.Instance.PVP_Add_Point_R_Enemy();
        }
        else if (collision.gameObject.tag.Equals("AttackPlayer") && gameObject.tag.Equals("Obstruct"))
        {  ///bumpbump
            ICanTakeDamage iCanTakeDamageObstruct = (ICanTakeDamage)GetComponent(typeof(ICanTakeDamage));
            MMDamage mmDamage = collision.gameObject.GetComponent<MMAttackDamage>().mmDamage;
            MMInfoCharacter mMOtherInforCharacter = collision.gameObject.GetComponent<MMAttackDamage>().mmInfoCharacter;
            iCanTakeDamageObstruct.TakeDamge(mmDamage.damage, mmDamage.force, mmDamage.skillType, mMOtherInforCharacter);
            HitsEffect.Instance.AddComboHits();
        }
    }
}
