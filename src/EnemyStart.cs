using UnityEngine;

/// <summary>
/// Spawn intro of an enemy: it comes in facing the hero (a positive x scale faces right).
/// </summary>
public class EnemyStart : MonoBehaviour
{
    public void SetInitStartEnemy()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player == null)
        {
            return;
        }
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Abs(scale.x) * (player.transform.position.x < transform.position.x ? -1 : 1);
        transform.localScale = scale;
    }
}
