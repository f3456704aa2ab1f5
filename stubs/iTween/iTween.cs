// Stand-in for the iTween plug-in: MoveTo, RotateAdd and ValueTo run linearly over game time as a component on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    enum Kind { Move, Rotate, Value }

    Kind kind;
    Hashtable args;
    float time, delay, elapsed;
    bool local, running, finished;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Move);
    public static void RotateAdd(GameObject target, Hashtable args) => Launch(target, args, Kind.Rotate);
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Value);

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        var clean = new Hashtable();
        foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = clean;
        tween.time = clean.Contains("time") ? Convert.ToSingle(clean["time"]) : 1f;
        tween.delay = clean.Contains("delay") ? Convert.ToSingle(clean["delay"]) : 0f;
        tween.local = clean.Contains("islocal") && (bool)clean["islocal"];
    }

    void Update()
    {
        if (finished) return;
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 0f) return;
            Begin();
        }
        elapsed += Time.deltaTime;
        // Progress here is always linear, whatever "easetype" holds. iTween itself eases with
        // easeOutExpo when no ease type is given.
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(Vector3.LerpUnclamped(from, to, t));
        if (t < 1f) return;
        finished = true;
        // Only "oncomplete" is sent at the end, and "onupdate" only for ValueTo. iTween also
        // supports "onstart" and sends "onupdate" for every tween kind.
        Callback("oncomplete");
        Destroy(this);
    }

    void Begin()
    {
        running = true;
        foreach (var other in GetComponents<iTween>())
            if (other != this && other.running && !other.finished && other.kind == kind) { other.finished = true; Destroy(other); }
        if (kind == Kind.Value)
        {
            from = Vec(args["from"]);
            to = Vec(args["to"]);
            return;
        }
        from = kind == Kind.Move ? (local ? transform.localPosition : transform.position) : (local ? transform.localEulerAngles : transform.eulerAngles);
        Vector3 given = args.Contains(kind == Kind.Move ? "position" : "amount") ? Vec(args[kind == Kind.Move ? "position" : "amount"]) : kind == Kind.Move ? from : Vector3.zero;
        if (args.Contains("x")) given.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) given.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) given.z = Convert.ToSingle(args["z"]);
        to = kind == Kind.Move ? given : from + given;
    }

    void Apply(Vector3 v)
    {
        switch (kind)
        {
            case Kind.Move: if (local) transform.localPosition = v; else transform.position = v; break;
            case Kind.Rotate: if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
            default:
                if (args.Contains("onupdate"))
                    Target("onupdatetarget").SendMessage((string)args["onupdate"], args["from"] is Vector3 ? (object)v : v.x, SendMessageOptions.DontRequireReceiver);
                break;
        }
    }

    void Callback(string name)
    {
        if (args.Contains(name)) Target(name + "target").SendMessage((string)args[name], args[name + "params"], SendMessageOptions.DontRequireReceiver);
    }

    GameObject Target(string key) => args[key] as GameObject ?? gameObject;

    static Vector3 Vec(object v) => v is Vector3 p ? p : v is Transform t ? t.position : new Vector3(Convert.ToSingle(v), 0f, 0f);
}
