/*
 * Holds named float constants for horizontal and vertical attack forces; each name ends in the
 * value it holds.
 */
using UnityEngine;

public class ConfigForceAttack : MonoBehaviour
{
    public const float FORCE_X_0 = 0f;
    public const float FORCE_X_2 = 2f;
    public const float FORCE_X_3 = 3f;
    public const float FORCE_X_4 = 4f;
    public const float FORCE_X_5 = 5f;
    public const float FORCE_X_6 = 6f;
    public const float FORCE_X_9 = 9f;

    public const float FORCE_Y_0 = 0f;
    public const float FORCE_Y_1 = 1f;
    public const float FORCE_Y_3 = 3f;
    public const float FORCE_Y_6 = 6f;
    public const float FORCE_Y_9 = 9f;

}
