using System.Collections.Generic;
using RecyclingIsMurder;
using UnityEngine;
using Xunit;

// The engine stand-in is global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StatusLightTests
{
    [Fact]
    public void BlinkAlternatesYellowAndGrayThenEndsRed()
    {
        Engine.Reset();
        var go = new GameObject("Status");
        go.AddComponent<AudioSource>();
        var lamp = new GameObject("SM_Lamp_01");
        lamp.transform.parent = go.transform;
        var renderer = lamp.AddComponent<Renderer>();
        var light = go.AddComponent<StatusLight>();
        light.blinkPhases = 2;
        light.blinkPhaseDuration = 0.2f;
        Engine.Step(0.02f);

        light.Blink();
        var shown = new List<string> { renderer.material.name };
        float redAt = 0;
        for (int frame = 1; frame <= 30 && redAt == 0; frame++)
        {
            Engine.Step(0.02f);
            if (renderer.material.name != shown[shown.Count - 1]) shown.Add(renderer.material.name);
            if (renderer.material.name == "M_Light_Red") redAt = frame * 0.02f;
        }

        Assert.Equal(new[] { "M_Light_Yellow", "M_Light_Gray", "M_Light_Yellow", "M_Light_Gray", "M_Light_Red" }, shown);
        Assert.InRange(redAt, 0.39f, 0.43f);
        Assert.Equal(StatusLightState.Closed, light.currentState);
    }
}
