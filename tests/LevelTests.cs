/*
 * Tests level loading, the grid editors, wires and cable channels, the robot arm and grip, and
 * several small animated props. Each test runs in a fresh game from Play.Start or
 * Play.StartPlaying, or from Engine.Reset for the plain material factory. Loads and unloads go
 * through the SceneManager stub's queue, so every load or unload call is followed by a frame
 * before scenes are counted. Reflection fills the arm's and grip's Transform fields with made
 * parts, and Part reads them back by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RecyclingIsMurder;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    static GameObject Make(string name, params Type[] components) { return Play.Make(name, null, components); }

    [Fact]
    public void LevelLoaderAddsEachRoomOnceSwitchesOffItsHelpersAndUnloadsTheLatest()
    {
        Play.Start();
        // The LevelLoader is taken from the "Game" object that Play.Start sets up.
        var loader = Play.Get<LevelLoader>("Game");

        loader.LoadScene(1);
        Play.Frames(1);
        // One frame later, build index 1 is added next to the start scene. The two scenes are the
        // start scene and "Test_LoadScene_02".
        Assert.Equal(2, SceneManager.sceneCount);
        Scene room = SceneManager.GetSceneAt(1);
        Assert.Equal("Test_LoadScene_02", room.name);
        // In the added room only the root named "Room" is active. Every other root is switched
        // off.
        foreach (GameObject root in room.GetRootGameObjects()) Assert.Equal(root.name == "Room", root.activeSelf);
        // A second load of a room that is already open logs a message instead of adding a copy.
        Assert.Contains("Scene Test_LoadScene_02 already loaded", Play.Logged(() => loader.LoadScene(1)));

        loader.LoadScene(3);
        Play.Frames(1);
        // UnloadScene drops the latest room, index 3, which leaves "Test_LoadScene_02" at position
        // 1.
        loader.UnloadScene();
        Play.Frames(1);
        Assert.Equal("Test_LoadScene_02", SceneManager.GetSceneAt(1).name);
        loader.UnloadScene();
        Play.Frames(1);
        Assert.Equal(1, SceneManager.sceneCount);
        // With only the start scene left, a further unload logs "No more scenes to unload". The
        // room can then be loaded again.
        Assert.Contains("No more scenes to unload", Play.Logged(() => loader.UnloadScene()));
        loader.LoadScene(1);
        Play.Frames(1);
        Assert.Equal("Test_LoadScene_02", SceneManager.GetSceneAt(1).name);
    }

    [Fact]
    public void WalkingIntoTheNextLevelTriggerLoadsBuildIndexOne()
    {
        Play.StartPlaying();

        // Walks forward for 230 frames into the next-level trigger.
        Play.Axis("MoveVertical", 1f, 230);
        Play.Frames(1);

        // A Single load of build index 1 unloads every earlier scene and destroys its roots. Only
        // "Test_LoadScene_01" remains, and the character is gone.
        Assert.Equal("Test_LoadScene_01", SceneManager.GetActiveScene().name);
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Null(Play.Object("Character"));
    }

    static TileSlot[,] Grid(params string[] rows)
    {
        // Builds a grid indexed [x, z], with the width taken from the first row. A space leaves
        // the slot null, "#" gets a slot holding a Piece object, and "." gets a slot with no item.
        var grid = new TileSlot[rows[0].Length, rows.Length];
        for (int z = 0; z < rows.Length; z++)
        {
            for (int x = 0; x < rows[z].Length; x++)
            {
                if (rows[z][x] != ' ') grid[x, z] = new TileSlot { item = rows[z][x] == '#' ? new GameObject("Piece") : null };
            }
        }
        return grid;
    }

    [Fact]
    public void FindWallsMarksTheOccupiedNeighboursOfEachOccupiedTile()
    {
        Play.Start();
        var editor = Make("Wall Editor").AddComponent<WallEditor>();

        // Row z = 0 is "##.", z = 1 is "#. " and z = 2 is " # ". The expectations show that top
        // means z + 1, bottom z - 1, right x + 1 and left x - 1.
        TileNeighbours[,] walls = editor.FindWalls(Grid("##.", "#. ", " # "));

        TileNeighbours corner = walls[0, 0];
        Assert.True(corner.empty);
        // (0, 0) is occupied and both (0, 1) above and (1, 0) to the right hold pieces, so top and
        // right are set. Left and bottom lie outside the grid.
        Assert.True(corner.top);
        Assert.True(corner.right);
        Assert.False(corner.left);
        Assert.False(corner.bottom);
        // (1, 0) has an empty slot to its right at (2, 0) and an empty slot above at (1, 1), so
        // both flags stay false.
        Assert.False(walls[1, 0].right);
        Assert.False(walls[1, 0].top);
        Assert.True(walls[0, 1].bottom);
        Assert.False(walls[0, 1].top);
        // A null slot still gets an entry with its coordinates, here x = 2.
        Assert.Equal(2, walls[2, 1].position.x);
        Assert.False(walls[2, 1].empty);
        // (2, 0) holds no piece, so it marks no wall even though (1, 0) is occupied.
        Assert.False(walls[2, 0].left);
        Assert.False(walls[1, 2].left);
        Assert.False(walls[1, 2].top);
    }

    class Tray : BaseEditor
    {
        /// <summary>
        /// Exposes the editor's WorldCoordinate so the test can call it directly.
        /// </summary>
        public Vector3 At(int x, int z, int xOffset, int zOffset) { return WorldCoordinate(x, z, xOffset, zOffset); }
    }

    [Fact]
    public void BaseEditorPlacesGridCoordinatesAndShowsOrHidesItself()
    {
        Play.Start();
        var tray = Make("Tray").AddComponent<Tray>();

        // Grid cell (2, 1) with offsets (3, 2) maps to world (8.75, 0, 4.5).
        Assert.Equal(new Vector3(8.75f, 0, 4.5f), tray.At(2, 1, 3, 2));
        tray.Deactivate();
        Assert.False(tray.gameObject.activeSelf);
        tray.Activate();
        Assert.True(tray.gameObject.activeSelf);
    }

    [Fact]
    public void WireDrawsAtFloorHeightPulsesGreenAndTakesAColour()
    {
        Play.Start();
        var wire = Make("Wire").AddComponent<Wire>();
        // Both end points are drawn with y forced to 0.1, whatever heights are passed.
        wire.SetEndPoints(new Vector3(1, 2, 3), new Vector3(4, 5, 6));
        var line = wire.GetComponent<LineRenderer>();
        Assert.Equal(new Vector3(1, 0.1f, 3), line.GetPosition(0));
        Assert.Equal(new Vector3(4, 0.1f, 6), line.GetPosition(1));
        Assert.Equal(Color.red, line.material.color);
        Assert.Equal("Unlit/Color", line.material.shader.name);

        // During a pulse the green channel starts at 0.515, peaks at 1 on frame 33 and drops to
        // 0.5 by frame 67. It is rising again by frame 79 and never falls below 0.5.
        wire.Pulse();
        var greens = new List<float>();
        for (int i = 0; i < 80; i++)
        {
            Play.Frames(1);
            greens.Add(line.material.color.g);
        }
        Assert.Equal(0.515f, greens[0], 3);
        Assert.Equal(1f, greens[33], 3);
        Assert.Equal(0.5f, greens[67], 3);
        Assert.True(greens[79] > greens[67]);
        Assert.InRange(greens.Min(), 0.5f, 1f);

        wire.ChangeColor(Color.green);
        // After ChangeColor, three frames later the line is plain green. A new pair of end points
        // again has its y set to 0.1.
        Play.Frames(3);
        Assert.Equal(Color.green, line.material.color);
        wire.SetEndPoints(Vector3.zero, Vector3.one);
        Assert.Equal(new Vector3(1, 0.1f, 1), line.GetPosition(1));
    }

    [Fact]
    public void DrawLineToGateFollowsAnLShapedPathAndLaysACableChannelAlongEachSegment()
    {
        Play.Start();
        var wire = Make("Wire").AddComponent<Wire>();

        wire.SetEndPoints(Vector3.zero, Vector3.one);
        // From (0, 0, 0) to (4, 0, 3) the line runs along x first to a corner at (4, 0.2, 0), then
        // along z to the end point.
        wire.DrawLineToGate(Vector3.zero, new Vector3(4, 0, 3), Color.green);

        var line = wire.GetComponent<LineRenderer>();
        Assert.Equal(new Vector3(4, 0.2f, 0), line.GetPosition(1));
        Assert.Equal(new Vector3(4, 0, 3), line.GetPosition(2));
        var channels = new List<Transform>();
        // The channel clones are found among the active scene's roots by their clone name.
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (root.name == "Cablechannel_straight_3lines(Clone)") channels.Add(root.transform);
        }
        Assert.Equal(2, channels.Count);
        // Each channel sits at the middle of its segment and is turned along it: yaw 90 for the x
        // run and 0 for the z run. Its z scale is one less than the segment length, 4 giving 3 and
        // 3 giving 2.
        Assert.Equal(new Vector3(2, 0, 0), channels[0].position);
        Assert.Equal(new Vector3(1, 1, 3), channels[0].localScale);
        Assert.Equal(90f, channels[0].rotation.eulerAngles.y, 2);
        Assert.Equal(new Vector3(4, 0, 1.5f), channels[1].position);
        Assert.Equal(new Vector3(1, 1, 2), channels[1].localScale);
        Assert.Equal(0f, channels[1].rotation.eulerAngles.y, 2);
    }

    // An arm whose parts stand in a chain, as the model's hierarchy holds them; the cylinders hang
    // off the arm's root.
    static RobotArm Arm()
    {
        GameObject go = Make("Robot Arm");
        var arm = go.AddComponent<RobotArm>();
        Transform chain = go.transform;
        int i = 0;
        // Every Transform field of RobotArm, public or private, gets a fresh part with the field's
        // name and is written back into the arm.
        foreach (FieldInfo f in typeof(RobotArm).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
        {
            if (f.FieldType != typeof(Transform)) continue;
            Transform part = Play.Make(f.Name, i < 6 ? chain : go.transform).transform;
            // Each part gets a different offset so that no two parts share a position. For
            // example, i = 5 gives (0.1, 0.5, 0.5).
            part.localPosition = new Vector3(0.1f * (i % 4), 0.5f, 0.1f * i);
            if (i < 6) chain = part;
            f.SetValue(arm, part);
            i++;
        }
        arm.testCube = Make("Test Cube");
        return arm;
    }

    static Transform Part(RobotArm arm, string name)
    {
        // Reads a Transform field by name, public or private, for the assertions.
        return (Transform)typeof(RobotArm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(arm);
    }

    /// <summary>
    /// Vectors count as equal within a distance of 1e-3. On failure the message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual); }

    [Fact]
    public void RobotControllerDrivesTheJointsAndKeepsTheChosenSumsAndBallJointRotation()
    {
        Play.Start();
        RobotArm arm = Arm();
        var controller = arm.gameObject.AddComponent<RobotController>();
        controller.rotateJoint1 = 100;
        controller.rotateHold = 30;
        Play.Frames(1);
        // Only the forward axis is compared, so this checks the joint's pitch of 100 and not its
        // roll.
        Near(Quaternion.Euler(100, 0, 0) * Vector3.forward, Part(arm, "joint1").localRotation * Vector3.forward);

        controller.keepHoldBaseAngle = controller.keepHoldRotation = controller.keepBallJointRotation = true;
        Play.Frames(1);
        Quaternion kept = arm.ballJoint.rotation;
        // With the keep flags on, raising joint1 by 10 is expected to move joint4 to -10 and the
        // hold from 30 to 20. The ball joint's world forward and up axes stay where they were.
        controller.rotateJoint1 = 110;
        controller.rotateBase = 100;
        controller.showTestCube = false;
        Play.Frames(1);
        Assert.Equal(-10f, controller.rotateJoint4, 3);
        Assert.Equal(20f, controller.rotateHold, 3);
        Near(kept * Vector3.forward, arm.ballJoint.rotation * Vector3.forward);
        Near(kept * Vector3.up, arm.ballJoint.rotation * Vector3.up);
        Assert.False(arm.testCube.activeSelf);
    }

    [Fact]
    public void RobotArmKeepsItsCylinderHalvesAimedAtEachOtherWhileMoving()
    {
        Play.Start();
        RobotArm arm = Arm();
        Transform female = Part(arm, "cylinderBaseLeft"), male = Part(arm, "cylinderElbowDownLeft");
        Transform finger = Part(arm, "cylinderFingerTopFemale"), fingerMale = Part(arm, "cylinderFingerTopMale");
        male.position = new Vector3(1, 2, 3);
        Play.Frames(1);

        // While moving, the female half's up axis points at the male half and the male's down axis
        // points back. The finger's female half aims its x axis at its male half.
        Near((male.position - female.position).normalized, female.rotation * Vector3.up);
        Near((female.position - male.position).normalized, male.rotation * -Vector3.up);
        Near((fingerMale.position - finger.position).normalized, finger.rotation * new Vector3(1, 0, 0));
        // Once moving is cleared, moving a half no longer re-aims the other.
        arm.moving = false;
        Quaternion before = female.rotation;
        male.position = new Vector3(-3, 0, 1);
        Play.Frames(1);
        Assert.Equal(before, female.rotation);
    }

    [Fact]
    public void RobotGripBendsTurnsAndSlidesItsFingers()
    {
        Play.Start();
        GameObject go = Make("Grip");
        var grip = go.AddComponent<RobotGrip>();
        foreach (string name in new[] { "rotationAxis", "leftUpper", "leftLower", "rightUpper", "rightLower", "leftStop", "rightStop" })
        {
            // GetField without binding flags finds only public fields, so each listed grip part
            // must be public.
            typeof(RobotGrip).GetField(name).SetValue(grip, Play.Make(name, go.transform).transform);
        }
        grip.leftStop.localPosition = new Vector3(-1, 0, 0);
        grip.rightStop.localPosition = new Vector3(1, 0, 0);
        grip.degree = 30;
        grip.rotation = 45;
        grip.position = 0.5f;
        Play.Frames(1);

        // With degree 30, rotation 45 and position 0.5, the axis turns to yaw 45. The upper-left
        // and lower-right fingers tilt to 330 (-30) and the lower-left to 30. With the stops at x
        // = -1 and 1, the lower fingers sit at -0.5 and 0.5.
        Assert.Equal(45f, grip.rotationAxis.rotation.eulerAngles.y, 2);
        Assert.Equal(330f, grip.leftUpper.localRotation.eulerAngles.x, 2);
        Assert.Equal(30f, grip.leftLower.localRotation.eulerAngles.x, 2);
        Assert.Equal(330f, grip.rightLower.localRotation.eulerAngles.x, 2);
        Assert.Equal(new Vector3(-0.5f, 0, 0), grip.leftLower.localPosition);
        Assert.Equal(new Vector3(0.5f, 0, 0), grip.rightLower.localPosition);
    }

    [Fact]
    public void GearSpinsAndPulleysStartAtRandomAngles()
    {
        Play.Start();
        var gear = Make("Gear").AddComponent<Gear>();
        gear.rotationSpeed = 90;
        var pulley = Make("Pulley").AddComponent<Pulley>();
        pulley.pulleys = new[] { Make("Wheel 1"), Make("Wheel 2") };
        Play.Frames(10);

        // Ten frames at a speed of 90 leave the gear at 18 degrees about z. The two pulley wheels
        // are expected to differ in angle.
        Assert.Equal(18f, gear.transform.rotation.eulerAngles.z, 2);
        Assert.NotEqual(pulley.pulleys[0].transform.rotation.eulerAngles.z, pulley.pulleys[1].transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void DrawerSelectionOpensTheNextReceiverAndClosesTheOthersAndSenderLogsOncePerTick()
    {
        Play.Start();
        var receivers = new[] { Make("Drawer 1").AddComponent<Receiver>(), Make("Drawer 2").AddComponent<Receiver>(), Make("Drawer 3").AddComponent<Receiver>() };
        var selection = Make("Selection").AddComponent<TestDrawerSelection>();
        selection.drawers = receivers.Select(r => r.gameObject).ToArray();
        var sender = Make("Sender").AddComponent<Sender>();
        Play.Frames(1);

        for (int step = 1; step <= 3; step++)
        {
            selection.selectNext = true;
            Play.Frames(1);
            // After step s, only drawer s mod 3 is out at z 0.25 and the others are at 0. Steps 1,
            // 2 and 3 open drawers 1, 2 and 0.
            for (int i = 0; i < 3; i++) Assert.Equal(i == step % 3 ? 0.25f : 0f, receivers[i].transform.localPosition.z);
        }

        sender.sendMessage = true;
        // Over three frames with sendMessage set, "Message send" is logged exactly once.
        string log = Play.Logged(() => Play.Frames(3));
        Assert.Single(log.Split('\n'), l => l == "Message send");
    }

    [Fact]
    public void ArrowKeysSpinTheWheelWhoseSpeedSetsTheClampedMotionAmount()
    {
        Play.Start();
        GameObject go = Make("Wheel", typeof(Rigidbody));
        var wheel = go.AddComponent<ExampleWheelController>();
        wheel.acceleration = 50;
        wheel.motionVectorRenderer = Make("Blur", typeof(Renderer)).GetComponent<Renderer>();
        wheel.motionVectorRenderer.material = new Material(Shader.Find("Unlit/Color"));
        int motion = Shader.PropertyToID("_MotionAmount");
        Play.Frames(1);

        // Holding Up for 11 frames spins the wheel to -10 about x and sets the motion amount to
        // 0.1. After 100 more frames the speed is -100 but the amount stops at 0.25, where the
        // earlier ratio would give 1.
        Engine.Press(KeyCode.UpArrow);
        Play.Frames(11);
        Assert.Equal(-10f, go.GetComponent<Rigidbody>().angularVelocity.x, 3);
        Assert.Equal(0.1f, wheel.motionVectorRenderer.material.GetFloat(motion), 3);
        Play.Frames(100);
        Engine.Release(KeyCode.UpArrow);
        Assert.Equal(-100f, go.GetComponent<Rigidbody>().angularVelocity.x, 3);
        Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat(motion));
        // Pressing Down for 11 frames takes the spin from -100 back to -90.
        Engine.Press(KeyCode.DownArrow);
        Play.Frames(11);
        Assert.Equal(-90f, go.GetComponent<Rigidbody>().angularVelocity.x, 3);
    }

    [Fact]
    public void MaterialFactoryMakesOneMaterialPerShaderAndDisposesThem()
    {
        // The factory is plain C#, so only the engine is reset and no game is started.
        Engine.Reset();
        var factory = new MaterialFactory();

        Material material = factory.Get("Unlit/Color");
        Assert.Equal("PostFX - Color", material.name);
        Assert.Equal(HideFlags.DontSave, material.hideFlags);
        // The same shader name returns the same material, named "PostFX - Color" and flagged
        // DontSave. An unknown shader name throws ArgumentException.
        Assert.Same(material, factory.Get("Unlit/Color"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Unknown"));

        factory.Dispose();
        // After Dispose, one engine step destroys the material, so it compares equal to null, and
        // the next Get builds a new one.
        Engine.Step(0.02f);
        Assert.True(material == null);
        Assert.NotSame(material, factory.Get("Unlit/Color"));
    }
}
