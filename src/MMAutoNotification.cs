/*
 * Shows its own object while isAuto is true and hides it otherwise.
 */
using UnityEngine;

public class MMAutoNotification : MonoBehaviour
{
    public void SetNotif(bool isAuto)
    {
        gameObject.SetActive(isAuto);
    }
}
