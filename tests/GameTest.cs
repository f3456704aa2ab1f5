// Test helpers: a fresh game (new data folder, engine and statics as at a new start) started as the host starts it,
// and the stand-in server, started once for the run when a test needs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static Process server;
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Firebase.Database.FirebaseDatabase.DefaultInstance.GetReference("").RemoveValueAsync();
        Restart(false);
    }

    // As a new process on the same phone: engine afresh, and the game's statics back to their first values.
    protected void Restart(bool start = true)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (var t in typeof(Config).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral) initial[f] = Copy(f.GetValue(null));
            }
        }
        foreach (var (f, v) in initial)
        {
            if (!f.IsInitOnly) f.SetValue(null, Copy(v));
            else if (f.GetValue(null) is Array array) Array.Copy((Array)v, array, array.Length);
            else if (f.GetValue(null) is IList list) { list.Clear(); foreach (var x in (IList)v) list.Add(x); }
        }
        if (start) GameSetup.Start();
    }

    static Dictionary<FieldInfo, object> initial;
    static object Copy(object v) => v is Array a ? a.Clone() : v is IList || v is IDictionary ? Activator.CreateInstance(v.GetType(), v) : v;

    // Runs start-up against the stand-in server up to Story1, as job 1 does.
    protected void StartToMenu()
    {
        SynchronizationContext.SetSynchronizationContext(null); // as in the host: database handlers run where they are raised
        EnsureServer();
        GameSetup.Start();
        Tap("LoadScene_AllLayer.Finish_AllLayer_Animation");
        WaitUntil(() => Find<LoadScene>()?.touchToStart.activeSelf == true, 20);
        Tap("LoadScene.TouchToStart");
        Wait(2);
    }

    protected static void EnsureServer([CallerFilePath] string self = "")
    {
        if (server != null || Listening()) return;
        string root = Path.GetDirectoryName(Path.GetDirectoryName(self)); // the repository, beside tests/
        server = Process.Start(new ProcessStartInfo("python3", "stubs/server/server.py 8085") { WorkingDirectory = root, UseShellExecute = false });
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(); } catch { } };
        for (int i = 0; i < 100 && !Listening(); i++) Thread.Sleep(100);
    }

    static bool Listening()
    {
        try { using var c = new TcpClient("127.0.0.1", 8085); return true; } catch (SocketException) { return false; }
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static void Tap(string call) => GameSetup.Command("tap " + call);
    protected static void Wait(float seconds) => Engine.Run(seconds);

    // Steps frames (each lets a web request on another thread progress) until the condition holds.
    protected static void WaitUntil(Func<bool> condition, float seconds)
    {
        var clock = Stopwatch.StartNew();
        while (!condition() && clock.Elapsed.TotalSeconds < seconds) { Engine.Step(); Thread.Sleep(1); }
        Assert.True(condition(), "timed out");
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
