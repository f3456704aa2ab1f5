using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions queued from other threads (database continuations) in the next frame's Update.
/// Put one in the first scene, or one is made on first use; it survives scene loads.
/// </summary>
public class ThreadControl : MonoBehaviour
{
    static readonly Queue<Action> queue = new Queue<Action>();
    static ThreadControl instance;

    public static void QueueOnMainThread(Action action)
    {
        lock (queue)
        {
            queue.Enqueue(action);
            if (instance == null)
            {
                new GameObject("ThreadControl").AddComponent<ThreadControl>();
            }
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        while (true)
        {
            Action action;
            lock (queue)
            {
                if (queue.Count == 0) return;
                action = queue.Dequeue();
            }
            action();
        }
    }
}
