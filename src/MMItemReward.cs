using UnityEngine;

/// <summary>
/// An item an enemy drops: its icon and name show where the enemy died, then fade out.
/// </summary>
public class MMItemReward : MonoBehaviour
{
    const float TIME_SHOW = 1.5f;

    public void InitReward(InfoRewardCharacter infoReward)
    {
        GetComponentInChildren<SpriteRenderer>().sprite = Config.GetSpriteItemPrototype(infoReward.item.prototypeId);
        GetComponentInChildren<TextMesh>().text = infoReward.item.itemPrototype.name;
        Destroy(gameObject, TIME_SHOW);
    }
}
