using RecyclingIsMurder;
using UnityEngine;

// Drives the example's main scene as a player would, one 0.02 s frame at a time.
static class Play
{
    public static void Start()
    {
        Engine.Reset();
        Game.paused = false;
        MainScene.Register();
        Engine.LoadFirstScene();
        Frames(1);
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

    public static GameObject Object(string name) { return GameObject.Find(name); }

    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
}
