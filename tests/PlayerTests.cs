using cakeslice;
using RecyclingIsMurder;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// Menu items carry their caption on a Text in their first child, and the caption changes to
    /// name what the next press will do.
    /// </summary>
    static string Label(GameObject item) { return item.transform.GetChild(0).GetComponent<Text>().text; }

    [Fact]
    public void GameStartsPausedInTheMenuAndStartTakesThePlayerIn()
    {
        Play.Start();
        GameObject root = Play.Object("Menu Root");
        GameObject start = Play.Object("Start");
        // Before any input the game is paused and the gaze rests on the Start item, so the single
        // Activate press that follows picks it.
        Assert.True(Game.paused);
        Assert.Equal("Start", Play.Get<Look>("Main Camera").menuItem);

        Play.Button("Activate");

        Assert.False(root.activeSelf);
        Assert.False(Game.paused);
        // The Start item stays in the scene but relabels itself as Resume once play has begun.
        Assert.Equal("Resume", Label(start));
    }

    [Fact]
    public void WalkMovesAlongTheHeadingAtHeightOnlyPastTheDeadZoneAndNotWhilePaused()
    {
        Play.StartPlaying();
        Transform character = Play.Object("Character").transform;
        // Yaw 90 points the heading along +x, so forward motion should show on x and leave z at 0.
        character.rotation = Quaternion.Euler(0, 90, 0);

        // 50 frames of full stick is 1 s of walking: ending at x = 1.5 means 1.5 units covered,
        // while y stays at the standing height 1.07.
        Play.Axis("MoveVertical", 1f, 50);
        Assert.Equal(1.5f, character.position.x, 2);
        Assert.Equal(0f, character.position.z, 2);
        Assert.Equal(1.07f, character.position.y, 3);

        // A stick value of 0.09 lies inside the dead zone, so another second of it leaves x at
        // 1.5.
        Play.Axis("MoveVertical", 0.09f, 50);
        Assert.Equal(1.5f, character.position.x, 2);

        // Escape pauses, after which even full sideways stick leaves z unchanged.
        Play.Key(KeyCode.Escape);
        Play.Axis("MoveHorizontal", 1f, 50);
        Assert.Equal(0f, character.position.z, 2);
    }

    [Fact]
    public void ComfortModeSnapsOncePerPushReArmsAtRestAndSmoothTurnFollowsTheStick()
    {
        Play.StartPlaying();
        Transform character = Play.Object("Character").transform;
        Play.Frames(20);

        // Holding full stick for 20 frames still yields a single 30° snap, not one per frame.
        Play.Axis("LookHorizontal", 1f, 20);
        Assert.Equal(30f, character.rotation.eulerAngles.y, 1);
        // The rest frame re-arms the snap, and a one-frame push left then brings the heading back
        // to 0°.
        Play.Frames(1);
        Play.Axis("LookHorizontal", -1f, 1);
        // The expression measures distance from 0° across the 360° wrap: y = 0 gives |180 - 180| =
        // 0 and y = 359.9 gives |179.9 - 180| = 0.1, both within the tolerance.
        Assert.Equal(0f, Mathf.Abs(Mathf.Abs(character.rotation.eulerAngles.y - 180f) - 180f), 1);
        Play.Frames(1);
        // After another rest frame, a one-frame push right still leaves the heading at 0°.
        Play.Axis("LookHorizontal", 1f, 1);
        Assert.Equal(0f, Mathf.Abs(Mathf.Abs(character.rotation.eulerAngles.y - 180f) - 180f), 1);

        // With comfort mode off the turn is smooth: half stick for 10 frames (0.2 s) turns the
        // character by 5°.
        Play.Get<Movement>("Character").comfortMode = false;
        Play.Axis("LookHorizontal", 0.5f, 10);
        Assert.Equal(5f, character.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void PitchStopsAt85DegreesUpAndDown()
    {
        Play.StartPlaying();
        Transform head = Play.Object("Main Camera").transform;

        // 100 frames of full stick end clamped at 85°.
        Play.Axis("LookVertical", 1f, 100);
        Assert.Equal(85f, head.rotation.eulerAngles.x, 1);
        // 275° is how Unity reports -85°, so 200 frames of opposite stick cross the whole range
        // and stop at the other limit.
        Play.Axis("LookVertical", -1f, 200);
        Assert.Equal(275f, head.rotation.eulerAngles.x, 1);
    }

    [Fact]
    public void CrouchButtonLowersHeadAndBodyAndASecondPressRaisesThem()
    {
        Play.StartPlaying();
        Transform head = Play.Object("Main Camera").transform, body = Play.Object("Body").transform;

        // The crouch toggle answers both the LeftControl key and the Crouch button. The first
        // press lowers the head to 0 and the body to -0.8.
        Play.Key(KeyCode.LeftControl);
        Assert.Equal(0f, head.localPosition.y, 3);
        Assert.Equal(-0.8f, body.localPosition.y, 3);

        // The second press, from the other input, restores head 0.6 and body -0.2.
        Play.Button("Crouch");
        Assert.Equal(0.6f, head.localPosition.y, 3);
        Assert.Equal(-0.2f, body.localPosition.y, 3);
    }

    [Fact]
    public void DPadMovesTheAimAndTheStickButtonJumpsToIt()
    {
        Play.StartPlaying();
        Transform character = Play.Object("Character").transform, aim = Play.Object("Teleport Aim").transform;

        // Each D-pad press moves the teleport aim, and after right and up it sits at (2, 0, 4).
        Play.Button("DRight");
        Play.Button("DUp");
        Assert.Equal(new Vector3(2, 0, 4), aim.position);

        // The stick button moves the character to the aim but keeps the standing height 1.07, not
        // the aim's ground height 0.
        Play.Button("RightStickButton");
        Assert.Equal(new Vector3(2, 1.07f, 4), character.position);
    }

    [Fact]
    public void GrabButtonsSwitchTheActiveHandAndItsMaterials()
    {
        Play.StartPlaying();
        var controller = Play.Get<Controller>("Character");
        Renderer left = Play.Object("Left Hand").transform.GetChild(0).GetComponent<Renderer>();
        Renderer right = Play.Object("Right Hand").transform.GetChild(0).GetComponent<Renderer>();

        // Q chooses the left hand. The chosen hand gets the plain hand material and the other hand
        // gets the ghost one.
        Play.Key(KeyCode.Q);
        Assert.Same(controller.leftHand, controller.activeHand);
        Assert.Equal("hand", left.material.name);
        Assert.Equal("hand_ghost", right.material.name);

        // The GrabRight button swaps the choice and both materials.
        Play.Button("GrabRight");
        Assert.Same(controller.rightHand, controller.activeHand);
        Assert.Equal("hand", right.material.name);
        Assert.Equal("hand_ghost", left.material.name);
    }

    [Fact]
    public void GazeSelectsTheLookedAtObjectMovesItsIndicatorAndDropsItsOutlineOnAWall()
    {
        Play.Start();
        // While the menu is up, the UI event system has the Start item selected.
        Assert.Same(Play.Object("Start"), EventSystem.current.currentSelectedGameObject);
        Play.Button("Activate");
        GameObject key = Play.Object("Key"), lockObject = Play.Object("Lock");
        // LookMonitor records the gazed-at object as text, in the component's own string form.
        var monitor = new GameObject("Monitor").AddComponent<LookMonitor>();
        GameObject focus = null;
        Look.focusChange = target => focus = target;
        try
        {
            Play.GazeAt(lockObject);
            Play.Frames(1);
        }
        finally
        {
            Look.focusChange = null;
        }

        Assert.Same(lockObject, focus);
        // Only the looked-at object is outlined.
        Assert.True(lockObject.GetComponent<Outline>().enabled);
        Assert.False(key.GetComponent<Outline>().enabled);
        Assert.Equal("Lock (RecyclingIsMurder.Lock)", monitor.lookedAtObject);
        // The indicator placed on the lock is the not-reachable one. GameObject.Find sees only
        // active objects, so the null means no reachable indicator is showing.
        GameObject notReachable = Play.Object("P_NotReachableIndicator(Clone)");
        Assert.Equal(lockObject.transform.position, notReachable.transform.position);
        Assert.Null(Play.Object("P_ReachableIndicator(Clone)"));

        // The wall is a bare collider: moving the gaze from the key onto it must drop every
        // outline, not just move the highlight.
        GameObject wall = Play.Make("Wall", null, typeof(BoxCollider));
        wall.transform.position = new Vector3(0, 1.67f, -3);
        Play.GazeAt(key);
        Play.GazeAt(wall);
        Assert.False(key.GetComponent<Outline>().enabled);
        Assert.False(lockObject.GetComponent<Outline>().enabled);

        var look = Play.Get<Look>("Main Camera");
        // Gazing at drawer, then wall, then drawer checks that looking back at a drawer makes it
        // Look's drawer again.
        var drawer = Play.Make("Drawer", null, typeof(Animator), typeof(BoxCollider)).AddComponent<Drawer>();
        drawer.transform.position = new Vector3(1, 1.67f, 1.5f);
        Play.GazeAt(drawer.gameObject);
        Play.GazeAt(wall);
        Play.GazeAt(drawer.gameObject);
        Assert.Same(drawer, look.drawer);
    }

    [Fact]
    public void ActivateAndAbortReachTheLookedAtObjectAndTheHandReachesForALock()
    {
        Play.StartPlaying();
        var controller = Play.Get<Controller>("Character");
        GameObject key = Play.Object("Key");
        Vector3 keyPlace = key.transform.position;

        // The turn and the 40-frame walk set up the spot from which Space sends the right hand
        // moving.
        Play.Frames(15);
        Play.Axis("LookHorizontal", 1f, 1);
        Play.Axis("MoveVertical", 1f, 40);
        Play.Key(KeyCode.Space);
        Assert.Equal(Handgesture.Moving, controller.rightHand.GetComponent<Hand>().moving);

        Play.GazeAt(key);
        // Left mouse acts as Activate on the gazed-at key: the key goes into the right hand and
        // into the inventory.
        Play.Mouse(0);
        Assert.Same(controller.rightHand.transform, key.transform.parent);
        Assert.Contains(key, controller.inventory);
        Play.GazeAt(key);
        // Right mouse acts as Abort: the key leaves the hand, returns to the place noted before
        // pickup, and the inventory empties.
        Play.Mouse(1);
        Assert.Null(key.transform.parent);
        Assert.Equal(keyPlace, key.transform.position);
        Assert.Empty(controller.inventory);
    }

    [Fact]
    public void HandGrabsATargetInReachHoldsItAndRetreatsWhenItLeavesOrOnF()
    {
        Play.StartPlaying();
        var hand = Play.Get<Hand>("Right Hand");
        Transform rest = Play.Object("Right Rest").transform;
        var target = new GameObject("Target").transform;
        // A target at (0.3, 1.5, 1.5) is close enough for the hand to reach and grab it within 60
        // frames (1.2 s).
        target.position = new Vector3(0.3f, 1.5f, 1.5f);

        hand.Move(target);
        Play.Frames(60);
        Assert.Equal(Handgesture.Grabbed, hand.moving);
        // Once the hand has grabbed, it copies a small target move exactly within one frame.
        target.position = new Vector3(0.3f, 1.5f, 1.6f);
        Play.Frames(1);
        Assert.Equal(target.position, hand.transform.position);

        // At z = 5 the target is out of reach, so the hand lets go and heads back, and 60 frames
        // later it sits on the rest point.
        target.position = new Vector3(0.3f, 1.5f, 5f);
        Play.Frames(1);
        Assert.Equal(Handgesture.Retreating, hand.moving);
        Play.Frames(60);
        Assert.Equal(rest.position, hand.transform.position);

        // Move marks the hand Grabbed at once, before any frame, even for a target 10 units away.
        // F then sends it back.
        target.position = new Vector3(0, 0, 10);
        hand.Move(target);
        Assert.Equal(Handgesture.Grabbed, hand.moving);
        Play.Key(KeyCode.F);
        Assert.Equal(Handgesture.Retreating, hand.moving);
    }

    static void Choose(string item)
    {
        // Looks at a menu item by name and presses Activate on it, as the player picks menu
        // entries.
        Play.Use(Play.Object(item), "Activate");
    }

    [Fact]
    public void MenuTabsShowOneScreenAndToggleEffectsSwitchesTheCameraEffects()
    {
        Play.Start();
        GameObject main = Play.Object("Main Screen");
        var effects = Play.Get<PostProcessingBehaviour>("Main Camera");

        // Only one menu screen is active at a time.
        Choose("Options");
        GameObject options = Play.Object("Options Screen");
        Assert.True(options.activeSelf);
        Assert.False(main.activeSelf);
        GameObject toggle = Play.Object("ToggleEffects");
        // ToggleEffects flips the camera's post-processing, and its caption switches between the
        // two texts shown.
        Choose("ToggleEffects");
        Assert.False(effects.enabled);
        Assert.Equal("Effect on", Label(toggle));
        Choose("ToggleEffects");
        Assert.True(effects.enabled);
        Assert.Equal("Effects off", Label(toggle));

        Choose("Credits");
        Assert.True(Play.Object("Credits Screen").activeSelf);
        Assert.False(options.activeSelf);
        Choose("Main");
        Assert.True(main.activeSelf);
        // Assert.False on a GameObject uses Unity's bool conversion. GameObject.Find returns null
        // for an inactive object, so the hidden Credits screen reads as false.
        Assert.False(Play.Object("Credits Screen"));
    }

    [Fact]
    public void MenuOpensInTheGazeAfterWalkingAndResumeRestartAndExitItems()
    {
        Play.StartPlaying();
        GameObject character = Play.Object("Character");
        // 67 frames of sideways walking move the player off the start point, so the menu must open
        // where the gaze now points for Start to be the looked-at item.
        Play.Axis("MoveHorizontal", 1f, 67);
        Play.Key(KeyCode.Escape);
        Play.Frames(1);
        Assert.True(Game.paused);
        Assert.Equal("Start", Play.Get<Look>("Main Camera").menuItem);
        GameObject start = Play.Object("Start");

        Choose("Resume");
        Assert.False(Game.paused);
        Assert.False(start.activeSelf);
        // GameObject.Find skips inactive objects, so null here means the menu root was hidden.
        Assert.Null(Play.Object("Menu Root"));

        Play.Key(KeyCode.Escape);
        // Restart reloads the scene. One frame later the old character reads as destroyed through
        // Unity's bool conversion, a fresh one exists, and the game is paused in the menu again.
        Choose("Restart");
        Play.Frames(1);
        Assert.False(character);
        Assert.NotNull(Play.Object("Character"));
        Assert.True(Game.paused);

        Choose("Exit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void EscapePAndIKeysAndTheComfortAndPauseToggles()
    {
        Play.StartPlaying();
        var menu = Play.Get<Menu>("Menu");
        var counter = Play.Get<FPSCounter>("FPS Counter");

        // Escape toggles the menu and the pause, in both directions.
        Play.Key(KeyCode.Escape);
        Assert.True(Play.Object("Menu Root").activeSelf);
        Assert.True(Game.paused);
        Play.Key(KeyCode.Escape);
        Assert.Null(Play.Object("Menu Root"));
        Assert.False(Game.paused);

        Play.Key(KeyCode.P);
        Assert.False(Play.Get<PostProcessingBehaviour>("Main Camera").enabled);
        Play.Key(KeyCode.I);
        Assert.True(counter.showFPS);

        // The menu's toggle methods can also be called directly with the wanted state.
        menu.ToggleComfortMode(false);
        Assert.False(Play.Get<Movement>("Character").comfortMode);
        menu.TogglePause(true);
        Assert.True(Game.paused);
    }

    [Fact]
    public void FpsCounterShowsTheMeasuredRateOnlyWhileShown()
    {
        Play.Start();
        var text = Play.Get<Text>("FPS Counter");
        Choose("Options");
        GameObject item = Play.Object("ShowFPS");

        Choose("ShowFPS");
        // Ten frames of 0.02 s measure 1 / 0.02 = 50 frames per second.
        Play.Frames(10);
        Assert.Equal("50 FPS", text.text);
        Assert.Equal("Hide FPS Count", Label(item));

        // Hiding clears the counter's text to empty and restores the Show caption.
        Choose("ShowFPS");
        Assert.Equal("", text.text);
        Assert.Equal("Show FPS Count", Label(item));
    }
}
