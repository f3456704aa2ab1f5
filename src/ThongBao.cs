/*
 * Shows one message box that stays alive across scenes; any later copy destroys itself. Awake
 * keeps OK's starting label, so the plain ShowInfo can restore it after a confirm has relabelled
 * it. Only one action is held, so a new message replaces an unanswered one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box. The plain form only informs; the confirm form relabels OK and runs its action on OK.
/// </summary>
public class ThongBao : MonoBehaviour
{
    private static ThongBao instance;
    public static ThongBao Instance { get { return instance; } }

    public GameObject popup;
    public Text txtInfo;
    public Text txtOk;
    public GameObject btnCancel;
    string okLabel;
    Action onOk;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        okLabel = txtOk.text;
        popup.SetActive(false);
    }

    public void ShowInfo(string msg)
    {
        ShowInfo(msg, okLabel, null);
        btnCancel.SetActive(false);
    }

    public void ShowInfo(string msg, string ok, Action action)
    {
        txtInfo.text = msg;
        txtOk.text = ok;
        onOk = action;
        btnCancel.SetActive(true);
        popup.SetActive(true);
    }

    public void TouchOk()
    {
        // The action is saved before TouchClose clears it, and it runs after the box has closed,
        // so it can open a new message.
        Action action = onOk;
        TouchClose();
        if (action != null)
        {
            action();
        }
    }

    public void TouchClose()
    {
        onOk = null;
        txtInfo.text = string.Empty;
        popup.SetActive(false);
    }
}
