/*
 * Tests the conveyor components by building belts and their helpers in code, then stepping the
 * game with Play and checking poses, flags, lamps and animator parameters. Each test starts the
 * game with Play.Start or Play.StartPlaying and builds its objects. It runs one frame before
 * handing payloads, pressing keys or pushing buttons. The helpers below fix the child layout that
 * Heights, Trigger and the wheel lookup rely on: child 0 is the base, child 1 is the moving part,
 * and the pulley wheel sits under the moving part.
 */
using RecyclingIsMurder;
using UnityEngine;
using Xunit;

public class ConveyorTests
{
    /// <summary>
    /// Builds a root object with no parent, so its local and world poses are the same.
    /// </summary>
    static GameObject Make(string name, params System.Type[] components) { return Play.Make(name, null, components); }

    // A belt as its prefab brings it: base and moving part, a pulley wheel, an animator.
    static ConveyorMove Belt(string name)
    {
        // The base must be made before the moving part, because Heights and the first test find
        // them by child index 0 and 1. The Animator sits on the belt root, where Trigger reads it.
        GameObject go = Make(name, typeof(Animator));
        GameObject basePart = Play.Make("Base", go.transform), movingPart = Play.Make("Moving", go.transform);
        go.AddComponent<Pulley>().pulleys = new[] { Play.Make("Wheel", movingPart.transform) };
        var belt = go.AddComponent<ConveyorMove>();
        var animate = go.AddComponent<ConveyorAnimate>();
        animate.basePart = basePart.transform;
        animate.movingPart = movingPart.transform;
        return belt;
    }

    /// <summary>
    /// Sets the payload before calling NewPayLoad. Tests that hand a belt a second object clear
    /// belt.payload first, as at the pusher and scanner loops.
    /// </summary>
    static void Hand(ConveyorMove belt, GameObject payload)
    {
        belt.payload = payload;
        belt.NewPayLoad();
    }

    /// <summary>
    /// Reads the named animator parameter as a bool. The trigger tests read it straight after the
    /// call that should set it.
    /// </summary>
    static bool Trigger(Component c, string name) { return c.GetComponent<Animator>().GetBool(name); }

    // The heights of a belt's base and moving parts.
    static Vector3 Heights(ConveyorMove belt)
    {
        // Packs the base height into x and the moving-part height into y, with z unused, so one
        // Assert.Equal checks both. For example, (-1, -0.4, 0) means the base is dropped and the
        // moving part is down.
        return new Vector3(belt.transform.GetChild(0).localPosition.y, belt.transform.GetChild(1).localPosition.y, 0);
    }

    [Fact]
    public void BeltCarriesItsPayloadFromItsEdgeToTheFarEdgeAndHandsItOnOnceTheNextIsEmpty()
    {
        Play.Start();
        ConveyorMove first = Belt("First"), second = Belt("Second");
        // The second belt already holds "Other", so the first belt must keep the box until that
        // payload is cleared near the end.
        first.nextElement = new[] { second };
        GameObject box = Make("Box"), other = Make("Other");
        second.payload = other;
        // The pulley wheel made by Belt, the only child of the moving part.
        Transform wheel = first.transform.GetChild(1).GetChild(0);
        Play.Frames(1);
        // After one frame the second belt has moved its own payload from 0.5 to somewhere in
        // [0.45, 0.5].
        Assert.InRange(other.transform.localPosition.x, 0.45f, 0.5f);
        int centre = 0;
        first.atcenter += () => centre++;
        Hand(first, box);
        // A handed payload starts at the near edge, local (0.5, 1, 0), and is expected at the far
        // edge (-0.5, 1, 0).
        Assert.Equal(new Vector3(0.5f, 1, 0), box.transform.localPosition);

        // After 12 frames the box has not yet reached the centre, so atcenter has not fired.
        Play.Frames(12);
        Assert.Equal(0, centre);
        float wheelAngle = wheel.localRotation.eulerAngles.z;
        first.stopped = true;
        // While stopped is set, the wheel's z angle must not change over 10 frames.
        Play.Frames(10);
        Assert.Equal(wheelAngle, wheel.localRotation.eulerAngles.z);
        first.stopped = false;
        // Another 20 running frames take the box past the centre once and to the far edge. It
        // stays parented to the first belt because the next belt is still occupied.
        Play.Frames(20);
        Assert.Equal(1, centre);
        Assert.Equal(new Vector3(-0.5f, 1, 0), box.transform.localPosition);
        Assert.NotEqual(wheelAngle, wheel.localRotation.eulerAngles.z);
        Assert.Same(first.transform, box.transform.parent);

        // Clearing the next belt's payload lets the box move across within one frame, and the
        // first belt's payload becomes null.
        second.payload = null;
        Play.Frames(1);
        Assert.Same(second.transform, box.transform.parent);
        Assert.Null(first.payload);
    }

    [Fact]
    public void ManualTurnAsksTheAnimatorForOneTurn()
    {
        Play.Start();
        // Switches to the animator path, so turns show up as animator parameters instead of direct
        // rotations.
        Game.useAnimators = true;
        ConveyorMove belt = Belt("Belt");
        Play.Frames(1);

        belt.manualTurn = true;
        Play.Frames(1);
        // manualTurn is consumed within the frame. It leaves rotationStep at 1 and sets "Turn
        // Left".
        Assert.False(belt.manualTurn);
        Assert.Equal(1, belt.rotationStep);
        Assert.True(Trigger(belt, "Turn Left"));
        // Lifting to Turn steps rotationStep back to 0 and sets "Turn Right".
        belt.GetComponent<ConveyorAnimate>().Lift(ConveyorHeight.Turn);
        Assert.Equal(0, belt.rotationStep);
        Assert.True(Trigger(belt, "Turn Right"));
    }

    [Fact]
    public void WithoutAnimatorsKeysStepHeightsAndQuarterTurns()
    {
        Play.Start();
        ConveyorMove belt = Belt("Belt");
        Transform basePart = belt.transform.GetChild(0), movingPart = belt.transform.GetChild(1);
        Play.Frames(1);
        // Without animators, a fresh belt faces yaw 180. Angles are compared to one decimal place.
        Assert.Equal(180f, belt.transform.rotation.eulerAngles.y, 1);

        // Each H moves the height on one stage. The first gives Low, with the base at 0 and the
        // moving part at -0.4. Two more put the moving part at +0.4.
        Play.Key(KeyCode.H);
        Assert.Equal(ConveyorHeight.Low, belt.height);
        Assert.Equal(0f, basePart.localPosition.y);
        Assert.Equal(-0.4f, movingPart.localPosition.y);
        Play.Key(KeyCode.H);
        Play.Key(KeyCode.H);
        Assert.Equal(0.4f, movingPart.localPosition.y);
        // Z turns a quarter step. Step 1 gives yaw 180 + 90 = 270.
        Play.Key(KeyCode.Z);
        Assert.Equal(1, belt.rotationStep);
        Assert.Equal(270f, belt.transform.rotation.eulerAngles.y, 1);
        // The next H reaches Hidden. The base drops to -1 and the belt shows yaw 180, and G (Turn)
        // brings it back to 270.
        Play.Key(KeyCode.H);
        Assert.Equal(ConveyorHeight.Hidden, belt.height);
        Assert.Equal(-1f, basePart.localPosition.y);
        Assert.Equal(180f, belt.transform.rotation.eulerAngles.y, 1);
        Play.Key(KeyCode.G);
        Assert.Equal(ConveyorHeight.Turn, belt.height);
        Assert.Equal(270f, belt.transform.rotation.eulerAngles.y, 1);
        // Two T presses end at step 3, which is yaw 90, the same as 180 + 3 × 90 = 450 with one
        // full turn taken off.
        Play.Key(KeyCode.T);
        Play.Key(KeyCode.T);
        Assert.Equal(3, belt.rotationStep);
        Assert.Equal(90f, belt.transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void WithAnimatorsLiftAndTurnsSendTheirTriggers()
    {
        Play.Start();
        Game.useAnimators = true;
        ConveyorMove belt = Belt("Belt");
        var animate = belt.GetComponent<ConveyorAnimate>();
        Play.Frames(1);

        // Lifting to Hidden sets "Down" and leaves "Up" clear. MoveUp then sets "Up".
        animate.Lift(ConveyorHeight.Hidden);
        Assert.True(Trigger(belt, "Down"));
        Assert.False(Trigger(belt, "Up"));
        animate.MoveUp();
        Assert.True(Trigger(belt, "Up"));
        // TurnLeft and TurnRight move rotationStep up to 1 and back to 0, and the right turn sets
        // its own trigger.
        animate.TurnLeft();
        Assert.Equal(1, belt.rotationStep);
        animate.TurnRight();
        Assert.Equal(0, belt.rotationStep);
        Assert.True(Trigger(belt, "Turn Right"));
    }

    [Fact]
    public void PusherPushesEveryTriggerAtCountCentresWithItsBeltStopped()
    {
        Play.Start();
        ConveyorMove belt = Belt("Belt");
        GameObject pusher = Make("Pusher");
        Transform front = Play.Make("Front", pusher.transform).transform;
        // A marker one unit ahead of the pusher front, on world z, since the pusher sits at the
        // origin.
        Play.Make("Marker", front).transform.localPosition = new Vector3(0, 0, 1);
        var push = pusher.AddComponent<ConveyorPush>();
        push.conveyorMove = belt;
        push.pusherFront = front;
        // The pusher should act on every second payload that reaches the centre.
        push.triggerAtCount = 2;
        Play.Frames(1);

        Hand(belt, Make("One"));
        // The first payload is counted once and leaves the belt running.
        Play.Frames(30);
        Assert.Equal(1, push.currentCount);
        Assert.False(belt.stopped);
        belt.payload = null;
        Hand(belt, Make("Two"));
        // Fourteen frames after the second payload is handed on, the count reaches the trigger and
        // the belt is stopped.
        Play.Frames(14);
        Assert.True(belt.stopped);
        // After 48 more frames the front is pushed out to between 0.95 and 1 on z. After 60 more
        // it is back at the origin and the belt runs again.
        Play.Frames(48);
        Assert.InRange(front.position.z, 0.95f, 1f);
        Play.Frames(60);
        Assert.Equal(Vector3.zero, front.position);
        Assert.False(belt.stopped);
    }

    /// <summary>
    /// Makes a loose object carrying a Key of the given type.
    /// </summary>
    static GameObject Key(KeyType type)
    {
        GameObject go = Make("Key " + type);
        go.AddComponent<Key>().keyType = type;
        return go;
    }

    [Fact]
    public void ScannerRoutesKeysAndUnlocksOnAFullStreakOfMatches()
    {
        Play.Start();
        ConveyorMove belt = Belt("Belt"), switchBelt = Belt("Switch"), stopped = Belt("Stopped");
        DoorSlide gate = Make("Gate", typeof(Animator), typeof(AudioSource)).AddComponent<DoorSlide>();
        gate.locked = true;
        GameObject go = Make("Scanner", typeof(Light));
        var scanner = go.AddComponent<ConveyorScanner>();
        scanner.conveyorMove = belt;
        scanner.scannerLight = go.GetComponent<Light>();
        scanner.openLight = Play.StatusLight(go.transform);
        scanner.conveyorSwitch = switchBelt;
        // The null entry is part of the data. The test only expects the non-null belt to end
        // stopped.
        scanner.conveyorsStopped = new[] { null, stopped };
        scanner.switchingKeys = new[] { KeyType.C, KeyType.B };
        scanner.matchingKeys = new[] { KeyType.A, KeyType.B };
        scanner.unlockTargets = new[] { gate.gameObject };
        Play.Frames(1);

        // The scanner's lamp is expected to show yellow after each A, red after C, and green after
        // the final B. Only the C key lights the scanner red; the others light it green.
        KeyType[] keys = { KeyType.A, KeyType.C, KeyType.A, KeyType.B };
        string[] lamps = { "M_Light_Yellow", "M_Light_Red", "M_Light_Yellow", "M_Light_Green" };
        for (int i = 0; i < keys.Length; i++)
        {
            // Each key is handed on an emptied belt. The scanner light is on 14 frames later and
            // off again 13 frames after that.
            belt.payload = null;
            Hand(belt, Key(keys[i]));
            Play.Frames(14);
            Assert.True(scanner.scannerLight.enabled);
            Assert.Equal(keys[i] == KeyType.C ? Color.red : Color.green, scanner.scannerLight.color);
            Assert.Equal(lamps[i], Play.Lamp(scanner.openLight));
            Play.Frames(13);
            Assert.False(scanner.scannerLight.enabled);
        }
        // After the four keys, the switch belt has turned to step 1, the listed belt is stopped
        // and the gate is unlocked.
        Assert.Equal(1, switchBelt.rotationStep);
        Assert.True(stopped.stopped);
        Assert.False(gate.locked);
    }

    [Fact]
    public void ConveyorSetAndItsLockAdaptersStopStartLiftAndHide()
    {
        Play.Start();
        ConveyorMove belt = Belt("Belt"), other = Belt("Other");
        GameObject go = Make("Set");
        go.AddComponent<ConveyorSet>().conveyors = new[] { belt };
        var starter = go.AddComponent<ConveyorStarter>();
        var stopper = go.AddComponent<ConveyorStopper>();
        var hider = go.AddComponent<ConveyorHider>();
        GameObject otherSet = Make("Other Set");
        otherSet.AddComponent<ConveyorSet>().conveyors = new[] { other };
        var unhider = otherSet.AddComponent<ConveyorUnhider>();
        Play.Frames(1);

        // As written, the starter stops the belt on Unlock and starts it on Lock. With inverse
        // set, Lock stops it instead.
        starter.Unlock();
        Assert.True(belt.stopped);
        starter.Lock();
        Assert.False(belt.stopped);
        starter.inverse = true;
        starter.Lock();
        Assert.True(belt.stopped);
        starter.Unlock();
        // After the inverted starter's Unlock, the stopper's Unlock is expected to leave the belt
        // stopped.
        stopper.Unlock();
        Assert.True(belt.stopped);

        // The hider drops the base to -1 on Unlock and raises it to 0 on Lock. The moving part
        // stays at -0.4 throughout.
        hider.Unlock();
        Assert.Equal(new Vector3(-1f, -0.4f, 0), Heights(belt));
        hider.Lock();
        Assert.Equal(new Vector3(0f, -0.4f, 0), Heights(belt));
        // Q is expected to drop the other set's base as well. The unhider's Lock raises it back to
        // 0.
        Play.Key(KeyCode.Q);
        Assert.Equal(new Vector3(-1f, -0.4f, 0), Heights(other));
        unhider.Lock();
        Assert.Equal(new Vector3(0f, -0.4f, 0), Heights(other));
    }

    [Fact]
    public void ControllerShowsItsContextControlsWhileAControlIsActiveAndHidesThemFiveSecondsAfter()
    {
        Play.StartPlaying();
        ConveyorMove belt = Belt("Belt");
        GameObject go = Make("Conveyor Controller", typeof(BoxCollider));
        // The controller is given a box collider and placed at a fixed spot in front of the
        // playing start, where the button presses reach it.
        go.transform.position = new Vector3(0, 1.67f, 1.5f);
        GameObject context = Make("Context Controls");
        context.SetActive(false);
        var controller = go.AddComponent<ConveyorController>();
        controller.interactiveType = InteractiveType.Container;
        controller.contextControls = context;
        controller.conveyors = new[] { belt };
        var single = Play.Make("Control", context.transform).AddComponent<ConveyorControlSingle>();
        single.conveyorController = controller;
        Play.Frames(1);

        // Activate shows the context controls and gives focus. Abort takes the focus away but
        // leaves the controls up.
        Play.Button("Activate");
        Assert.True(context.activeSelf);
        Assert.True(controller.currentlyInFocus);
        Play.Button("Abort");
        Assert.False(controller.currentlyInFocus);
        single.Highlight(HighlightMode.Selected);
        // While a control is highlighted, the controls stay up for 300 frames of gazing at the
        // "Lock" object.
        Play.GazeAt(Play.Object("Lock"));
        Play.Frames(300);
        Assert.True(context.activeSelf);
        single.Highlight(HighlightMode.None);
        // Once the highlight is cleared, the controls are still up 245 frames later and gone
        // within 10 more.
        Play.Frames(245);
        Assert.True(context.activeSelf);
        Play.Frames(10);
        Assert.False(context.activeSelf);

        // J sets hideAll and drops the belt's base to -1. K raises it back to 0.
        Play.Key(KeyCode.J);
        Assert.True(controller.hideAll);
        Assert.Equal(new Vector3(-1f, -0.4f, 0), Heights(belt));
        Play.Key(KeyCode.K);
        Assert.Equal(new Vector3(0f, -0.4f, 0), Heights(belt));
    }

    [Fact]
    public void PopUpShowsAndHidesItsSecondaryMenu()
    {
        Play.Start();
        GameObject secondary = Make("Secondary");
        var popUp = Make("Pop Up").AddComponent<ConveyorControllerPopUp>();
        popUp.secondaryMenu = secondary;
        // Hide is called first so the later Show is seen to switch the menu back on.
        popUp.HidePopUp();
        Assert.False(secondary.activeSelf);
        popUp.ShowPopUp();
        Assert.True(secondary.activeSelf);
    }

    [Fact]
    public void SlideTakesAHandedPayloadIntoItsContainerAndSlides()
    {
        Play.Start();
        ConveyorMove belt = Belt("Belt");
        GameObject go = Make("Slide");
        Play.Make("Slider", go.transform, typeof(Animator));
        Transform container = Play.Make("Container", go.transform).transform;
        container.position = new Vector3(3, 0, 0);
        var slide = go.AddComponent<ConveyorSlide>();
        slide.slideContainer = container;
        // Assigning the slide into a ConveyorMove array requires ConveyorSlide to derive from
        // ConveyorMove, so the belt hands to it like any next belt.
        belt.nextElement = new ConveyorMove[] { slide };
        GameObject box = Make("Box");
        Play.Frames(1);

        Hand(belt, box);
        // After 30 frames the box is parented to the container and sits at the container's world
        // position (3, 0, 0). The Slider child's animator has "Slide" set.
        Play.Frames(30);
        Assert.Same(container, box.transform.parent);
        Assert.Equal(new Vector3(3, 0, 0), box.transform.position);
        Assert.True(go.transform.GetChild(0).GetComponent<Animator>().GetBool("Slide"));
    }

    [Fact]
    public void CardSlotTurnsAQuarterStepAndTurnsItsFreeConveyorOnce()
    {
        Play.StartPlaying();
        ConveyorMove belt = Belt("Belt");
        GameObject go = Make("Card Slot", typeof(BoxCollider));
        go.transform.position = new Vector3(0, 1.67f, 1.5f);
        // The slot is turned to yaw 90, so the later checks can show that turning changes local z
        // and keeps the yaw.
        go.transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject snap = Play.Make("Snap", go.transform);
        Play.Make("Card", snap.transform, typeof(Card));
        var slot = go.AddComponent<CardSlot>();
        slot.interactiveType = InteractiveType.Tile;
        slot.startRotation = 3;
        slot.controlledTileGO = belt.gameObject;
        Play.Frames(1);

        // The first Activate wraps startRotation from 3 to 0 and sets local z to 0. The belt turns
        // to step 1 one frame later.
        Play.Button("Activate");
        Assert.Equal(0, slot.startRotation);
        Assert.Equal(0f, go.transform.localRotation.eulerAngles.z, 1);
        Play.Frames(1);
        Assert.Equal(1, belt.rotationStep);
        // The second Activate gives local z 270, keeps yaw 90 and takes the belt to step 2.
        Play.Button("Activate");
        Play.Frames(1);
        Assert.Equal(270f, go.transform.localRotation.eulerAngles.z, 1);
        Assert.Equal(90f, go.transform.localRotation.eulerAngles.y, 1);
        Assert.Equal(2, belt.rotationStep);

        // With fixedTile set, Activate logs "Tile cannot be turned", and startRotation reads 1
        // afterwards.
        slot.fixedTile = true;
        Assert.Contains("CardSlot: Tile cannot be turned", Play.Logged(() => Play.Button("Activate")));
        Assert.Equal(1, slot.startRotation);
    }
}
