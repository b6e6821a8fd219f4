using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Does the engine's part of starting the game: registers the build's scenes, loads the first and
// runs frames of 0.02 s on input from standard input, one line a frame. A word is a KeyCode name
// (held; down in its first frame), a Rewired button action (pressed) or Action=value (a Rewired
// axis held); "*N" at the end holds the line for N frames; an empty line is one idle frame.
public static class Program
{
    public static void Main()
    {
        Engine.Reset();
        MainScene.Register();
        Engine.LoadFirstScene();
        var held = new HashSet<string>();
        var axes = new HashSet<string>();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = new List<string>(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
            int frames = 1;
            if (words.Count > 0 && words[words.Count - 1].StartsWith("*"))
            {
                frames = int.Parse(words[words.Count - 1].Substring(1));
                words.RemoveAt(words.Count - 1);
            }
            var now = new HashSet<string>();
            foreach (string axis in axes) Engine.SetAxis(axis, 0f);
            axes.Clear();
            foreach (string word in words)
            {
                int eq = word.IndexOf('=');
                if (eq < 0) now.Add(word);
                else
                {
                    axes.Add(word.Substring(0, eq));
                    Engine.SetAxis(word.Substring(0, eq), float.Parse(word.Substring(eq + 1), CultureInfo.InvariantCulture));
                }
            }
            foreach (string word in held) if (!now.Contains(word)) Hold(word, false);
            foreach (string word in now) if (!held.Contains(word)) Hold(word, true);
            held = now;
            for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step(0.02f);
        }
    }

    static void Hold(string word, bool down)
    {
        KeyCode key;
        if (char.IsLetter(word[0]) && Enum.TryParse(word, out key))
        {
            if (down) Engine.Press(key);
            else Engine.Release(key);
        }
        else if (down) Engine.PressButton(word);
        else Engine.ReleaseButton(word);
    }
}
