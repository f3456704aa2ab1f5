/*
 * Shows queued reward texts one at a time in a single panel that stays alive across scenes.
 * AddItem only enqueues. Update counts down in unscaled time, so toasts still advance when
 * timeScale is 0. When the time runs out, it hides the panel and shows the next text in the same
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reward toasts ("+5000 Gold"): each text shows for TIME_SHOW seconds of real time, one after another.
/// </summary>
public class Toast : MonoBehaviour
{
    const float TIME_SHOW = 1.5f;
    private static Toast instance;
    public static Toast Instance { get { return instance; } }

    public GameObject panel;
    public Text txtToast;
    Queue<string> queue = new Queue<string>();
    float timeLeft;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        panel.SetActive(false);
    }

    void Update()
    {
        if (panel.activeSelf)
        {
            timeLeft -= Time.unscaledDeltaTime;
            if (timeLeft > 0)
            {
                return;
            }
            panel.SetActive(false);
            txtToast.text = string.Empty;
        }
        if (queue.Count > 0)
        {
            txtToast.text = "+" + queue.Dequeue();
            timeLeft = TIME_SHOW;
            panel.SetActive(true);
        }
    }

    public void AddItem(string info)
    {
        queue.Enqueue(info);
    }

    public void AddItem(Item item)
    {
        // An item shows its prototype's name; Update adds the "+".
        queue.Enqueue(item.itemPrototype.name);
    }
}
