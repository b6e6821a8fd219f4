/*
 * Builds puzzle pieces from bare GameObjects and drives them through Activate, Deactivate, Lock
 * and Unlock, checking animator flags, status-lamp materials, positions and the game log. Helpers
 * make a closed DoorSlide, a lock of any Lock type with a status light, matching key A and trigger
 * targets, and code fields with a Text child for their value. Most tests call Play.Start or
 * Play.StartPlaying first so the scene and engine clock exist, then step one frame so new
 * components can set themselves up before the first call. Several tests use the scene's key: an
 * Activate press right after StartPlaying puts it in the player's hand and inventory, where locks
 * matching key A use it up.
 */
using System.Collections.Generic;
using cakeslice;
using RecyclingIsMurder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests
{
    /// <summary>
    /// Puzzle objects built here stand at the scene root.
    /// </summary>
    static GameObject Make(string name, params System.Type[] components) { return Play.Make(name, null, components); }

    // A closed sliding door: an ILock and IActive target.
    static DoorSlide Door(string name)
    {
        var door = Make(name, typeof(Animator), typeof(AudioSource)).AddComponent<DoorSlide>();
        door.isClosed = true;
        return door;
    }

    /// <summary>
    /// The door classes drive their animators through a Closed bool, so reading it shows the state
    /// they last asked for.
    /// </summary>
    static bool Closed(Component door) { return door.GetComponent<Animator>().GetBool("Closed"); }

    static T Locked<T>(string name, params GameObject[] triggerTargets) where T : RecyclingIsMurder.Lock
    {
        // Every lock made here has a status light, accepts only key A, and runs the given trigger
        // targets after opening.
        GameObject go = Make(name, typeof(Animator), typeof(AudioSource));
        var lockScript = go.AddComponent<T>();
        lockScript.openLight = Play.StatusLight(go.transform);
        lockScript.matchingKeys = new[] { KeyType.A };
        lockScript.triggerTargets = triggerTargets;
        return lockScript;
    }

    [Fact]
    public void CardGoesToTheActiveHandAndInventoryAndBackToItsPlace()
    {
        Play.StartPlaying();
        var controller = Play.Get<Controller>("Character");
        // The card's parent is a shelf, yet Abort later leaves the card at the scene root: its
        // world position comes back, but its parent does not.
        Transform shelf = Make("Shelf").transform;
        shelf.position = new Vector3(0, 1, 0);
        GameObject card = Play.Make("Card", shelf, typeof(BoxCollider));
        // 1.67 is the eye height, the character's 1.07 plus the camera's local 0.6, so the card
        // sits in the gaze of the first Activate press.
        card.transform.position = new Vector3(0, 1.67f, 1.5f);
        card.AddComponent<Card>().interactiveType = InteractiveType.Card;
        var key = Play.Make("Key 2", shelf).AddComponent<Key>();
        key.transform.position = new Vector3(1, 1, 1);
        // Q makes the left hand the active one, so the card should land there.
        Play.Key(KeyCode.Q);

        Play.Button("Activate");
        Assert.Same(controller.leftHand.transform, card.transform.parent);
        // A held item sits 0.1 in front of the hand.
        Assert.Equal(new Vector3(0, 0, 0.1f), card.transform.localPosition);
        Assert.True(controller.leftHand.GetComponent<AudioSource>().isPlaying);
        Assert.Contains(card, controller.inventory);

        Play.Use(card, "Abort");
        Assert.Null(card.transform.parent);
        Assert.Equal(new Vector3(0, 1.67f, 1.5f), card.transform.position);
        Assert.Empty(controller.inventory);
        // Activate followed by Deactivate on a key in place returns it to where it was.
        key.Activate();
        key.Deactivate();
        Assert.Equal(new Vector3(1, 1, 1), key.transform.position);
    }

    [Fact]
    public void LockUsesUpAMatchingKeyAndRunsEachTargetAfterItsDelay()
    {
        Play.StartPlaying();
        GameObject key = Play.Object("Key");
        // Picks up the scene's key so the lock finds a matching key in the inventory.
        Play.Button("Activate");
        DoorSlide gate = Door("Gate"), hatch = Door("Hatch");
        gate.locked = true;
        // Plain has no IActive, so the lock can only log about it; the hatch is the working
        // trigger target.
        var lockScript = Locked<RecyclingIsMurder.Lock>("Lock 2", Make("Plain"), hatch.gameObject);
        lockScript.unlockTargets = new[] { gate.gameObject };
        // With 0.02 s frames, the 0.1 s unlock delay is 5 frames and the 0.2 s trigger delay is 10
        // frames after Activate.
        lockScript.unlockDelay = 0.1f;
        lockScript.triggerDelay = 0.2f;
        // The missing-IActive warning appears during the first frame, before any activation.
        Assert.Contains("TriggerTarget Plain (UnityEngine.GameObject) is missing component IActive", Play.Logged(() => Play.Frames(1)));

        lockScript.Activate();
        // After 4 frames (0.08 s) the key has been used up and destroyed and the lamp is green,
        // but the gate's unlock is still pending.
        Play.Frames(4);
        Assert.False(key);
        Assert.Empty(Play.Get<Controller>("Character").inventory);
        Assert.Equal("M_Light_Green", Play.Lamp(lockScript.openLight));
        Assert.True(gate.locked);
        // The fifth frame reaches 0.1 s and unlocks the gate, while the hatch waits for its own
        // delay.
        Play.Frames(1);
        Assert.False(gate.locked);
        Assert.True(Closed(hatch));
        // Frames 6 to 10 reach 0.2 s: the hatch opens, and the plain target is reported as having
        // no activate target.
        Assert.Contains("Lock: no activate target found", Play.Logged(() => Play.Frames(5)));
        Assert.False(Closed(hatch));
    }

    [Fact]
    public void LockWithoutAKeyBlinksAndAbortClosesIt()
    {
        Play.StartPlaying();
        var lockScript = Play.Get<RecyclingIsMurder.Lock>("Lock");
        // Gazing first makes the Activate press reach this scene lock while the player holds no
        // key.
        Play.GazeAt(lockScript.gameObject);

        Play.Button("Activate");
        // With no key the lamp shows yellow and the scene door stays closed.
        Assert.Equal("M_Light_Yellow", Play.Lamp(lockScript.openLight));
        Assert.True(Closed(Play.Object("Door").transform));
        Play.Button("Abort");
        // Abort closes the lock again, shown red.
        Assert.Equal("M_Light_Red", Play.Lamp(lockScript.openLight));
        // Deactivate with no status light must not throw, because any exception fails the test.
        lockScript.openLight = null;
        lockScript.Deactivate();
    }

    [Fact]
    public void KeycardSlotKeepsTheKeyAndSlidesItIn()
    {
        Play.StartPlaying();
        GameObject key = Play.Object("Key");
        Play.Button("Activate");
        // A keycard slot is a lock that keeps the matching key instead of destroying it.
        var slot = Locked<KeycardSlot>("Keycard Slot");
        Play.Frames(1);

        slot.Activate();
        // The key is parented to the slot at local height 0.2 and stops being interactive: its Key
        // component and outline are disabled.
        Assert.Same(slot.transform, key.transform.parent);
        Assert.Equal(0.2f, key.transform.localPosition.y, 3);
        Assert.False(key.GetComponent<Key>().enabled);
        Assert.False(key.GetComponent<Outline>().enabled);
        // Over 30 frames (0.6 s) the key slides down to between -0.05 and -0.035 and still exists.
        Play.Frames(30);
        Assert.True(key);
        Assert.InRange(key.transform.localPosition.y, -0.05f, -0.035f);
    }

    [Fact]
    public void FuseBoxAnimatesAndSoundsOnUnlockAndLock()
    {
        Play.StartPlaying();
        Play.Button("Activate");
        var fuseBox = Locked<FuseBox>("Fuse Box");
        Play.Frames(1);

        // For a fuse box, Activate sets the Closed flag and plays its sound, and Deactivate clears
        // the flag.
        fuseBox.Activate();
        Assert.True(Closed(fuseBox));
        Assert.True(fuseBox.GetComponent<AudioSource>().isPlaying);
        fuseBox.Deactivate();
        Assert.False(Closed(fuseBox));
    }

    [Fact]
    public void ButtonOpensItsTargetsOnlyOnceALockHasUnlockedIt()
    {
        Play.StartPlaying();
        Play.Button("Activate");
        DoorSlide hatch = Door("Hatch");
        // The button is itself a lock: its hatch target opens only after the opener's unlock has
        // reached it.
        var button = Locked<RecyclingIsMurder.Button>("Button", hatch.gameObject);
        var opener = Locked<RecyclingIsMurder.Lock>("Opener");
        opener.unlockTargets = new[] { button.gameObject };
        Play.Frames(1);
        // Locked, the button's lamp starts gray.
        Assert.Equal("M_Light_Gray", Play.Lamp(button.openLight));

        // Pressed while still locked, the button only shows yellow.
        button.Activate();
        Assert.Equal("M_Light_Yellow", Play.Lamp(button.openLight));
        // The opener uses the held key, and a frame later its unlock reaches the button, whose
        // lamp turns red.
        opener.Activate();
        Play.Frames(1);
        Assert.Equal("M_Light_Red", Play.Lamp(button.openLight));
        // Pressed now, the button turns green and opens the hatch.
        button.Activate();
        Play.Frames(1);
        Assert.Equal("M_Light_Green", Play.Lamp(button.openLight));
        Assert.False(Closed(hatch));
    }

    static CodeField Field(string name, int startValue)
    {
        // A code field shows its value on a Text in its first child, and startValue is where that
        // value begins.
        GameObject go = Make(name);
        Play.Make("Text", go.transform, typeof(Text));
        var field = go.AddComponent<CodeField>();
        field.startValue = startValue;
        return field;
    }

    [Fact]
    public void CodeFieldsStepWhileTheEntryIsActiveAndAMatchLocksThemAndOpens()
    {
        Play.Start();
        DoorSlide gate = Door("Gate"), hatch = Door("Hatch");
        gate.locked = true;
        var entry = Locked<CodeEntry>("Code Entry", hatch.gameObject);
        CodeField first = Field("First", 9), second = Field("Second", 0);
        first.codeEntry = second.codeEntry = entry;
        // The entry opens when the fields read 0 and 9 in order; they start at 9 and 0, the
        // reverse.
        entry.codes = new[] { 0, 9 };
        entry.codeFields = new[] { first, second };
        entry.unlockTargets = new[] { gate.gameObject };
        Play.Frames(1);

        // Before the entry is unlocked, the field ignores Activate and keeps 9.
        first.Activate();
        Assert.Equal(9, first.currentValue);
        entry.Unlock();
        // Once the entry is unlocked, Activate steps the value up and wraps past 9, so 9 becomes
        // 0.
        first.Activate();
        Assert.Equal(0, first.currentValue);
        // The fields now read 0 and 0, not the code, so the lamp is yellow.
        Assert.Equal("M_Light_Yellow", Play.Lamp(entry.openLight));
        // Deactivate steps down with wrap, so 0 becomes 9 and the text shows it. The fields now
        // read 0 and 9, which is the code.
        second.Deactivate();
        Assert.Equal("9", second.transform.GetChild(0).GetComponent<Text>().text);
        // On a match the field text turns black and the lamp goes green. A frame later the gate
        // unlocks and the hatch opens.
        Assert.Equal(Color.black, first.transform.GetChild(0).GetComponent<Text>().color);
        Assert.Equal("M_Light_Green", Play.Lamp(entry.openLight));
        Play.Frames(1);
        Assert.False(gate.locked);
        Assert.False(Closed(hatch));
        // A solved entry freezes its fields, so Activate leaves 0 alone.
        first.Activate();
        Assert.Equal(0, first.currentValue);

        // Lock makes the entry inactive and turns its lamp gray.
        entry.Lock();
        Assert.False(entry.active);
        Assert.Equal("M_Light_Gray", Play.Lamp(entry.openLight));
    }

    static DoorSlideUp TwoLeafDoor()
    {
        // There are two leaves, child 0 at the origin and child 1 one unit above, and openSpeed 10
        // lets them finish within the frames the tests wait.
        GameObject go = Make("Two Leaf Door");
        Play.Make("SM_Wall_Door_Down", go.transform);
        Play.Make("SM_Wall_Door_Up", go.transform).transform.localPosition = new Vector3(0, 1, 0);
        var door = go.AddComponent<DoorSlideUp>();
        door.isClosed = true;
        door.openSpeed = 10;
        return door;
    }

    static CodeField PlayedField(string name, CodeEntry2 entry, float x)
    {
        CodeField field = Field(name, 0);
        field.interactiveType = InteractiveType.CodeField;
        field.codeEntry2 = entry;
        field.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.05f);
        field.transform.position = new Vector3(x, 1.67f, 1.5f);
        return field;
    }

    [Fact]
    public void CodeEntry2IsPlayedThroughItsFieldsAndOnAMatchOpensItsDoorUnlocksItsTargetsOnceAndPulsesItsWire()
    {
        Play.StartPlaying();
        DoorSlide gate = Door("Gate");
        gate.locked = true;
        DoorSlideUp door = TwoLeafDoor();
        GameObject panel = Make("Panel", typeof(Wire));
        var entry = Play.Make("Code Entry 2", panel.transform).AddComponent<CodeEntry2>();
        entry.openLight = Play.StatusLight(entry.transform);
        CodeField first = PlayedField("First", entry, -0.2f), second = PlayedField("Second", entry, 0.2f);
        // The code is 1 then 9, and both fields start at 0.
        entry.codes = new[] { 1, 9 };
        entry.codeFields = new[] { first, second };
        entry.door = door;
        entry.targets = new[] { gate.gameObject };
        Play.Frames(1);
        // The wire on the parent panel reads red before the code is solved.
        Material wire = panel.GetComponent<LineRenderer>().material;
        Assert.Equal(Color.red, wire.color);

        // While the entry is locked, gaze and Activate leave the field at 0.
        Play.Use(first.gameObject, "Activate");
        Assert.Equal(0, first.currentValue);
        // Unlocking goes through the ILock interface.
        entry.GetComponent<ILock>().Unlock();
        // Now each Activate steps its field up to 1. The values 1 and 1 miss the code, so the lamp
        // is red and the door stays shut.
        Play.Use(first.gameObject, "Activate");
        Play.Use(second.gameObject, "Activate");
        Assert.Equal("M_Light_Red", Play.Lamp(entry.openLight));
        Assert.True(door.isClosed);

        // Two Aborts step the second field down with wrap, 1 to 0 to 9, which completes 1 and 9:
        // the lamp goes green and the two-leaf door opens.
        Play.Use(second.gameObject, "Abort");
        Play.Use(second.gameObject, "Abort");
        Assert.Equal(9, second.currentValue);
        Assert.Equal("M_Light_Green", Play.Lamp(entry.openLight));
        Assert.False(door.isClosed);
        // A frame later the gate is unlocked. Locking it again and waiting a frame shows the entry
        // does not unlock it a second time.
        Play.Frames(1);
        Assert.False(gate.locked);
        gate.Lock();
        Play.Frames(1);
        Assert.True(gate.locked);
        // After the solve, the wire's green channel is above 0.5.
        Assert.True(wire.color.g > 0.5f);
    }

    [Fact]
    public void DoorOpensAndClosesUnlessLockedAndSlidingDoorFollowsProximity()
    {
        Play.Start();
        DoorSlide door = Door("Door 2");
        Play.Frames(1);
        // Activate opens the door. While it is locked, Deactivate cannot close it; after Unlock it
        // can.
        door.Activate();
        Assert.False(Closed(door));
        door.Lock();
        door.Deactivate();
        Assert.False(Closed(door));
        door.Unlock();
        door.Deactivate();
        Assert.True(Closed(door));

        // A door that opens on proximity needs a trigger collider. A visitor collider 0.5 away
        // opens it within a frame, and at 4 away the door closes again.
        door.openOnProximity = true;
        door.transform.position = new Vector3(5, 0, 5);
        door.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        GameObject visitor = Make("Visitor", typeof(BoxCollider));
        visitor.transform.position = new Vector3(5, 0, 5.5f);
        Play.Frames(1);
        Assert.False(Closed(door));
        visitor.transform.position = new Vector3(5, 0, 9);
        Play.Frames(1);
        Assert.True(Closed(door));
    }

    [Fact]
    public void BarrierFollowsItsLockAndItsLight()
    {
        Play.Start();
        GameObject go = Make("Barrier", typeof(Animator), typeof(AudioSource));
        var barrier = go.AddComponent<Barrier>();
        barrier.isClosed = true;
        barrier.openLight = Play.StatusLight(go.transform);
        Play.Frames(1);
        Assert.True(Closed(barrier));

        // Locked, Activate keeps the barrier closed and the lamp gray. Unlocking through ILock
        // opens it and turns the lamp red.
        barrier.Lock();
        barrier.Activate();
        Assert.True(Closed(barrier));
        Assert.Equal("M_Light_Gray", Play.Lamp(barrier.openLight));
        go.GetComponent<ILock>().Unlock();
        Assert.False(Closed(barrier));
        Assert.Equal("M_Light_Red", Play.Lamp(barrier.openLight));
    }

    [Fact]
    public void HingedDoorEasesTowardsItsOpenAndClosedYawAndSounds()
    {
        Play.Start();
        var door = Make("Hinged Door", typeof(AudioSource)).AddComponent<DoorHinged>();
        // The door opens to yaw 90 and starts at 45, and the first frame puts it at its closed yaw
        // 0.
        door.opened = 90;
        door.openSpeed = 10;
        door.transform.rotation = Quaternion.Euler(0, 45, 0);
        Play.Frames(1);
        Assert.Equal(0f, door.transform.rotation.eulerAngles.y, 1);

        // Each Activate call is one easing step towards 90: the first lands between 10° and 25°
        // and starts the sound.
        door.Activate();
        Assert.True(door.GetComponent<AudioSource>().isPlaying);
        Assert.InRange(door.transform.rotation.eulerAngles.y, 10f, 25f);
        // 60 steps reach 90 within a degree, and 60 Deactivate steps return the door to 0.
        for (int i = 0; i < 60; i++) door.Activate();
        Assert.Equal(90f, door.transform.rotation.eulerAngles.y, 0);
        for (int i = 0; i < 60; i++) door.Deactivate();
        Assert.Equal(0f, door.transform.rotation.eulerAngles.y, 0);
        // Locked, Activate no longer moves the door.
        door.Lock();
        door.Activate();
        Assert.Equal(0f, door.transform.rotation.eulerAngles.y, 0);
    }

    [Fact]
    public void TwoLeafDoorMovesItsLeaves13ApartAndBack()
    {
        Play.Start();
        DoorSlideUp door = TwoLeafDoor();
        Transform down = door.transform.GetChild(0), up = door.transform.GetChild(1);
        Play.Frames(1);

        // Over 40 frames each leaf moves 1.3: the lower one to -1.3 and the upper one from 1 to
        // 2.3.
        door.Activate();
        Play.Frames(40);
        Assert.Equal(new Vector3(0, -1.3f, 0), down.position);
        Assert.Equal(new Vector3(0, 2.3f, 0), up.position);
        // Setting isClosed directly brings both leaves back to their starting places.
        door.isClosed = true;
        Play.Frames(40);
        Assert.Equal(Vector3.zero, down.position);
        Assert.Equal(new Vector3(0, 1, 0), up.position);
        // Deactivate three frames into an opening closes the door again: after 60 frames the lower
        // leaf is back at 0 and isClosed is true.
        door.Activate();
        Play.Frames(3);
        door.Deactivate();
        Play.Frames(60);
        Assert.Equal(Vector3.zero, down.position);
        Assert.True(door.isClosed);
    }

    [Fact]
    public void BoxTogglesOpenAndDeactivateLeavesItClosedForTheNextActivate()
    {
        Play.Start();
        GameObject go = Make("Box", typeof(Animator), typeof(BoxCollider));
        var box = go.AddComponent<Box>();
        Play.Frames(1);

        // Activate sets Open and turns the collider off, and Deactivate clears Open and restores
        // the collider.
        box.Activate();
        Assert.True(go.GetComponent<Animator>().GetBool("Open"));
        Assert.False(go.GetComponent<BoxCollider>().enabled);
        box.Deactivate();
        Assert.False(go.GetComponent<Animator>().GetBool("Open"));
        Assert.True(go.GetComponent<BoxCollider>().enabled);
        // After Deactivate, the next Activate opens the box again.
        box.Activate();
        Assert.True(go.GetComponent<Animator>().GetBool("Open"));
    }

    [Fact]
    public void DrawerOpensAndClosesAndDresserTriggersAndHighlightsItsDoors()
    {
        Play.Start();
        GameObject go = Make("Drawer", typeof(Animator), typeof(AudioSource), typeof(BoxCollider));
        var drawer = go.AddComponent<Drawer>();
        var inlay = Play.Make("Inlay", go.transform).AddComponent<DrawerInlay>();
        GameObject dresserObject = Make("Dresser", typeof(Animator));
        foreach (string side in new[] { "Left", "Right" })
        {
            // Two door parts, left then right, each carrying an Outline and an Interactive.
            Play.Make("Prop_Cupboard_Door_" + side + "_01", dresserObject.transform, typeof(Outline), typeof(Interactive));
        }
        var dresser = dresserObject.AddComponent<Dresser>();
        Play.Frames(1);

        // Activate clears Closed and disables the collider while the drawer is open.
        drawer.Activate();
        Assert.False(go.GetComponent<Animator>().GetBool("Closed"));
        Assert.False(go.GetComponent<BoxCollider>().enabled);
        // With openDrawer false, Deactivate closes the drawer. Set back to true, the field reopens
        // the drawer on the next frame, so the drawer follows it.
        drawer.openDrawer = false;
        drawer.Deactivate();
        Assert.True(go.GetComponent<Animator>().GetBool("Closed"));
        Assert.True(go.GetComponent<BoxCollider>().enabled);
        drawer.openDrawer = true;
        Play.Frames(1);
        Assert.False(go.GetComponent<Animator>().GetBool("Closed"));
        // The inlay's private parentDrawer, read by reflection, holds the drawer the inlay sits
        // in.
        Assert.Same(drawer, typeof(DrawerInlay).GetField("parentDrawer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(inlay));

        dresser.Activate();
        Assert.True(dresserObject.GetComponent<Animator>().GetBool("DresserOpen"));
        dresser.Deactivate();
        Assert.True(dresserObject.GetComponent<Animator>().GetBool("DresserClose"));
        // Highlighting the dresser as Selected turns on the outline of child 1, the right door.
        dresser.Highlight(HighlightMode.Selected);
        Assert.True(dresserObject.transform.GetChild(1).GetComponent<Outline>().enabled);
    }

    [Fact]
    public void TableTopAddsListsAndDropsItemsAndInventoryTakesAtMostFive()
    {
        Play.Start();
        var key = Make("Key 2").AddComponent<Key>();
        var card = Make("Card").AddComponent<Card>();
        var table = Make("Table").AddComponent<TableTop>();
        // Items are kept in order, duplicates included: key, card, key. DropItem removes the first
        // key, leaving card, key.
        table.AddItem(key);
        table.AddItem(card);
        table.AddItem(key);
        table.DropItem(key);
        Assert.Equal(new List<ICollectible> { card, key }, table.ListItems());

        var inventory = Make("Inventory").AddComponent<Inventory>();
        // The inventory takes five items even when all five are the same key, but the sixth add
        // returns false and the count stays 5.
        for (int i = 0; i < 5; i++) Assert.True(inventory.AddItem(key));
        Assert.False(inventory.AddItem(card));
        Assert.Equal(5, inventory.ListItems().Count);
    }

    [Fact]
    public void StatusLightShowsEachStateAndCheckStateAppliesTheCurrentOne()
    {
        Play.Start();
        StatusLight light = Play.StatusLight(null);
        // Set to Off, the lamp is gray after the first frame, but the state then reads Closed.
        light.currentState = StatusLightState.Off;
        Play.Frames(1);
        Assert.Equal("M_Light_Gray", Play.Lamp(light));
        Assert.Equal(StatusLightState.Closed, light.currentState);

        // SetOpen shows green and plays the light's sound, and each of the other setters shows its
        // own colour.
        light.SetOpen();
        Assert.Equal("M_Light_Green", Play.Lamp(light));
        Assert.True(light.GetComponent<AudioSource>().isPlaying);
        light.Warning();
        Assert.Equal("M_Light_Yellow", Play.Lamp(light));
        light.SetOff();
        Assert.Equal("M_Light_Gray", Play.Lamp(light));
        light.SetClosed();
        Assert.Equal("M_Light_Red", Play.Lamp(light));
        // CheckState reapplies whatever currentState holds, so Open shows green.
        light.currentState = StatusLightState.Open;
        light.CheckState();
        Assert.Equal("M_Light_Green", Play.Lamp(light));
    }

    [Fact]
    public void BlinkAlternatesYellowAndGrayThenEndsRed()
    {
        // Only Engine.Reset is called, because the light needs no scene.
        Engine.Reset();
        StatusLight light = Play.StatusLight(null);
        // Two phases of 0.2 s each show yellow then gray, and red should follow at about 2 × 0.2 =
        // 0.4 s.
        light.blinkPhases = 2;
        light.blinkPhaseDuration = 0.2f;
        Engine.Step(0.02f);

        light.Blink();
        var shown = new List<string> { Play.Lamp(light) };
        float redAt = 0;
        // Records each colour change frame by frame, and stops at red or after 30 frames (0.6 s).
        for (int frame = 1; frame <= 30 && redAt == 0; frame++)
        {
            Engine.Step(0.02f);
            if (Play.Lamp(light) != shown[shown.Count - 1]) shown.Add(Play.Lamp(light));
            if (Play.Lamp(light) == "M_Light_Red") redAt = frame * 0.02f;
        }

        Assert.Equal(new[] { "M_Light_Yellow", "M_Light_Gray", "M_Light_Yellow", "M_Light_Gray", "M_Light_Red" }, shown);
        // The range 0.39 to 0.43 s lets red appear on the frame at 0.4 s or the one just after.
        Assert.InRange(redAt, 0.39f, 0.43f);
    }

    [Fact]
    public void LightSwitchAndDesktopLampFollowTheirState()
    {
        Play.Start();
        GameObject go = Make("Switch", typeof(AudioSource));
        // The switch's light is on a child object, while the desk lamp's light is on its own
        // object.
        Light spot = Play.Make("Spot", go.transform, typeof(Light)).GetComponent<Light>();
        var lightSwitch = go.AddComponent<LightSwitch>();
        var lamp = Make("Desk Lamp", typeof(Light)).AddComponent<DesktopLamp>();
        Play.Frames(1);
        // The desk lamp starts switched off.
        Assert.False(lamp.GetComponent<Light>().enabled);

        // Unlock turns the child light on, and Lock turns it off and plays the switch's sound.
        lightSwitch.Unlock();
        Assert.True(spot.enabled);
        lightSwitch.Lock();
        Assert.False(spot.enabled);
        Assert.True(go.GetComponent<AudioSource>().isPlaying);
        // The lamp follows switchedOn on its next frame.
        lamp.switchedOn = true;
        Play.Frames(1);
        Assert.True(lamp.GetComponent<Light>().enabled);
    }

    [Fact]
    public void HideObjectsHidesAndShowsOnlyWhileRoomsHideOnStart()
    {
        Play.Start();
        GameObject room = Make("Room"), other = Make("Other");
        var hider = Make("Hider").AddComponent<HideObjects>();
        hider.objectToHide = room;
        hider.objectsToHide = new[] { other };
        hider.objectsToUnhide = new[] { other };
        // On its first frame the hider hides objectToHide, while Game.hideRoomsOnStart is true as
        // it is here.
        Play.Frames(1);
        Assert.False(room.activeSelf);

        // Unlock shows the room, Hide hides objectsToHide, and Show shows objectsToUnhide.
        hider.Unlock();
        Assert.True(room.activeSelf);
        hider.Hide();
        Assert.False(other.activeSelf);
        hider.Show();
        Assert.True(other.activeSelf);

        // With hideRoomsOnStart false, Lock and Hide hide nothing. The static flag is set back to
        // true before the asserts, so a failing assert cannot leave it false for later tests.
        Game.hideRoomsOnStart = false;
        hider.Lock();
        hider.Hide();
        Game.hideRoomsOnStart = true;
        Assert.True(room.activeSelf);
        Assert.True(other.activeSelf);
    }
}
