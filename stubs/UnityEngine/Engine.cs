// Stand-in for the Unity engine's player loop, Time and Application: scenes registered by name (the
// build list), the life cycle (Awake, OnEnable, Start, FixedUpdate, Update, OnLevelWasLoaded) and
// coroutines. The host calls RunFrame for each frame and Reset between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    // One frame lasts this many seconds of unscaled time.
    public const float frameTime = 0.05f;

    // An asynchronous load finishes after this many seconds of unscaled time.
    public const float asyncLoadTime = 2f;

    public static bool quitRequested;

    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static double time;
    internal static double unscaledTime;
    internal static double levelLoadTime;
    internal static string loadedLevelName = string.Empty;
    internal static AsyncOperation asyncLoad;

    private static readonly List<string> sceneNames = new List<string>();
    private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    private static List<MonoBehaviour> building;
    private static string asyncLevelName;
    private static double asyncLoadAt;
    private static int frameCount;

    internal class Routine
    {
        public IEnumerator enumerator;
        public string name;
        public object wait;
        public double resumeAt;
        public int frame;
    }

    public static GameObject[] Objects
    {
        get { return objects.ToArray(); }
    }

    public static void AddScene(string name, Action build)
    {
        if (!scenes.ContainsKey(name))
        {
            sceneNames.Add(name);
        }
        scenes[name] = build;
    }

    public static void Reset()
    {
        foreach (GameObject go in objects.ToArray())
        {
            Destroy(go);
        }
        time = unscaledTime = levelLoadTime = 0;
        Time.timeScale = 1f;
        loadedLevelName = string.Empty;
        asyncLoad = null;
        quitRequested = false;
        PlayerPrefs.Reload();
    }

    public static void RunFrame()
    {
        if (asyncLoad != null && unscaledTime >= asyncLoadAt)
        {
            AsyncOperation operation = asyncLoad;
            asyncLoad = null;
            LoadLevel(asyncLevelName);
            operation.isDone = true;
        }

        frameCount++;
        unscaledTime += frameTime;
        time += Time.deltaTime;

        List<MonoBehaviour> scripts = Scripts();
        foreach (MonoBehaviour mb in scripts)
        {
            if (IsRunning(mb) && !mb.started)
            {
                mb.started = true;
                Call(mb, "Start");
            }
        }
        if (Time.timeScale != 0f)
        {
            // FixedUpdate runs once per frame whenever timeScale is not zero, unlike Unity, which
            // runs it on its own fixed timestep, zero or more times per frame.
            SendToStarted(scripts, "FixedUpdate");
        }
        SendToStarted(scripts, "Update");
        foreach (MonoBehaviour mb in scripts)
        {
            RunRoutines(mb);
        }
    }

    internal static void LoadLevel(string name)
    {
        foreach (GameObject go in objects.ToArray())
        {
            if (go.transform.parent is null && !go.keep)
            {
                Destroy(go);
            }
        }

        building = new List<MonoBehaviour>();
        scenes[name]();
        List<MonoBehaviour> built = building;
        building = null;
        loadedLevelName = name;
        levelLoadTime = time;

        foreach (MonoBehaviour mb in built)
        {
            if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Wake(mb);
            }
        }
        Broadcast("OnLevelWasLoaded", sceneNames.IndexOf(name));
    }

    internal static AsyncOperation LoadLevelAsync(string name)
    {
        asyncLoad = new AsyncOperation();
        asyncLevelName = name;
        // The load completes after a fixed 2 seconds of unscaled time, 40 frames at 0.05 s each,
        // unlike Unity, where it completes when the scene has loaded.
        asyncLoadAt = unscaledTime + asyncLoadTime;
        return asyncLoad;
    }

    // Sends a message to every running script that has the method.
    internal static void Broadcast(string methodName, params object[] args)
    {
        foreach (MonoBehaviour mb in Scripts())
        {
            if (IsRunning(mb))
            {
                Call(mb, methodName, args);
            }
        }
    }

    internal static void Added(Component component)
    {
        MonoBehaviour mb = component as MonoBehaviour;
        if (mb is null)
        {
            return;
        }
        if (building != null)
        {
            building.Add(mb);
        }
        else if (mb.gameObject.activeInHierarchy)
        {
            Wake(mb);
        }
    }

    internal static void Activated(GameObject go)
    {
        if (building != null || !go.activeInHierarchy)
        {
            return;
        }
        foreach (Component c in go.components.ToArray())
        {
            if (c is MonoBehaviour mb && !mb.destroyed)
            {
                Wake(mb);
            }
        }
        foreach (Transform child in go.transform.children.ToArray())
        {
            Activated(child.gameObject);
        }
    }

    /// <summary>
    /// Destruction happens at once here, unlike Unity's Object.Destroy, which is delayed until
    /// after the current Update loop.
    /// </summary>
    internal static void Destroy(Object o)
    {
        GameObject go = o as GameObject;
        if (go is null)
        {
            ((Component)o).gameObject.components.Remove((Component)o);
        }
        else
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.transform.parent = null;
            objects.Remove(go);
        }
        o.destroyed = true;
    }

    // Calls the method if the component has it, logging an exception as Unity does.
    internal static bool Call(Component target, string methodName, params object[] args)
    {
        foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (method.Name == methodName && method.GetParameters().Length == args.Length)
            {
                try
                {
                    method.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                }
                return true;
            }
        }
        return false;
    }

    internal static void StartRoutine(MonoBehaviour owner, IEnumerator enumerator, string name)
    {
        Routine routine = new Routine { enumerator = enumerator, name = name };
        owner.routines.Add(routine);
        Advance(owner, routine);
    }

    private static void Advance(MonoBehaviour owner, Routine routine)
    {
        routine.frame = frameCount;
        if (!routine.enumerator.MoveNext())
        {
            owner.routines.Remove(routine);
            return;
        }
        routine.wait = routine.enumerator.Current;
        if (routine.wait is WaitForSeconds wait)
        {
            routine.resumeAt = time + wait.seconds;
        }
    }

    private static void RunRoutines(MonoBehaviour owner)
    {
        foreach (Routine routine in owner.routines.ToArray())
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy || !owner.routines.Contains(routine)
                || routine.frame == frameCount
                || (routine.wait is WaitForSeconds && time < routine.resumeAt)
                || (routine.wait is AsyncOperation operation && !operation.isDone))
            {
                continue;
            }
            Advance(owner, routine);
        }
    }

    private static void SendToStarted(List<MonoBehaviour> scripts, string message)
    {
        foreach (MonoBehaviour mb in scripts)
        {
            if (IsRunning(mb) && mb.started)
            {
                Call(mb, message);
            }
        }
    }

    private static void Wake(MonoBehaviour mb)
    {
        if (!mb.awoken)
        {
            mb.awoken = true;
            Call(mb, "Awake");
        }
        if (mb.enabled && !mb.destroyed)
        {
            Call(mb, "OnEnable");
        }
    }

    private static bool IsRunning(MonoBehaviour mb)
    {
        return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    private static List<MonoBehaviour> Scripts()
    {
        List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        foreach (GameObject go in objects.ToArray())
        {
            scripts.AddRange(go.GetComponents<MonoBehaviour>());
        }
        return scripts;
    }
}

public static class Time
{
    public static float timeScale = 1f;

    public static float deltaTime
    {
        // deltaTime is a fixed 0.05 s times timeScale, unlike Unity, where it is the measured
        // length of the last frame.
        get { return Engine.frameTime * timeScale; }
    }

    public static float timeSinceLevelLoad
    {
        get { return (float)(Engine.time - Engine.levelLoadTime); }
    }
}

public static class Application
{
    public static string loadedLevelName
    {
        get { return Engine.loadedLevelName; }
    }

    public static bool isLoadingLevel
    {
        get { return Engine.asyncLoad != null; }
    }

    public static void LoadLevel(string name)
    {
        Engine.LoadLevel(name);
    }

    public static AsyncOperation LoadLevelAsync(string name)
    {
        return Engine.LoadLevelAsync(name);
    }

    public static void Quit()
    {
        // Quit only sets a flag that the host loop checks, unlike Unity, where it closes the
        // running player.
        Engine.quitRequested = true;
    }
}

public class AsyncOperation
{
    public bool isDone;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}
