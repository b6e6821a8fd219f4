using System;
using System.IO;
using RecyclingIsMurder;
using UnityEngine;

// The engine stand-in is global state: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's main scene as a player would, one 0.02 s frame at a time.
static class Play
{
    public static void Start()
    {
        Engine.Reset();
        Game.paused = false;
        Game.useAnimators = false;
        MainScene.Register();
        Engine.LoadFirstScene();
        Frames(1);
    }

    // Starts the main scene and takes the menu's Start item, as the player does.
    public static void StartPlaying()
    {
        Start();
        Button("Activate");
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step(0.02f);
    }

    public static void Button(string action)
    {
        Engine.PressButton(action);
        Frames(1);
        Engine.ReleaseButton(action);
    }

    public static void Key(KeyCode key)
    {
        Engine.Press(key);
        Frames(1);
        Engine.Release(key);
    }

    public static void Mouse(int button)
    {
        Engine.PressMouse(button);
        Frames(1);
        Engine.ReleaseMouse(button);
    }

    public static void Axis(string action, float value, int frames)
    {
        Engine.SetAxis(action, value);
        Frames(frames);
        Engine.SetAxis(action, 0f);
    }

    // Turns the head towards the object and lets Look see it.
    public static void GazeAt(GameObject target)
    {
        Object("Main Camera").transform.LookAt(target.transform);
        Frames(1);
    }

    // Looks at the object and takes the action on it.
    public static void Use(GameObject target, string action)
    {
        GazeAt(target);
        Button(action);
    }

    public static GameObject Object(string name) { return GameObject.Find(name); }

    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    // A status light with its lamp, as a prefab would bring it.
    public static StatusLight StatusLight(Transform parent)
    {
        GameObject light = Make("Status Light", parent, typeof(AudioSource));
        Make("SM_Lamp_01", light.transform, typeof(Renderer));
        return light.AddComponent<StatusLight>();
    }

    public static string Lamp(StatusLight light)
    {
        return light.transform.GetChild(0).GetComponent<Renderer>().material.name;
    }

    // What the game logs while the action runs.
    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
