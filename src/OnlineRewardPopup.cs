using UnityEngine;

/// <summary>
/// Online-time reward popup (Story1Screen.TouchOnlineRewardPopup). The code only opens it.
/// </summary>
public class OnlineRewardPopup : MonoBehaviour
{
    public void TouchClose()
    {
        gameObject.SetActive(false);
    }
}
