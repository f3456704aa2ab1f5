using UnityEngine;

/// <summary>
/// Death effect shown where an enemy dies.
/// </summary>
public class Effect_Die : MonoBehaviour
{
}
