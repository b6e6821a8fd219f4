/*
 * Register hands the engine one layout callback per scene name, and the engine calls that callback
 * to create the objects when the scene loads. LayOut builds the player's rig first, then the menu,
 * then a room, because MakeMenu needs the Movement component created earlier. The helpers build or
 * wire the objects that the scripts expect to find, and they return those objects so the caller
 * can set references on them. Make creates each object at a local position under an optional
 * parent. Set writes the private fields that Menu keeps, through reflection.
 */
using System.Reflection;
using cakeslice;
using RecyclingIsMurder;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

// The build's scenes, laid out in code as their scene files would lay them out: the main scene
// (game, player, menu and one room to play) and the four room scenes that Game names.
public static class MainScene
{
    public static readonly string[] Rooms = { "Test_LoadScene_01", "Test_LoadScene_02", "Test_LoadScene_03", "Test_LoadScene_04" };

    public static void Register()
    {
        // Main is added before the rooms, and Engine.LoadFirstScene loads the build's first scene.
        Engine.AddScene("Main", LayOut);
        // All four rooms use the same layout callback, so they differ only by name.
        foreach (string room in Rooms) Engine.AddScene(room, LayOutRoom);
    }

    static void LayOut()
    {
        Make("Game", null, Vector3.zero).AddComponent<ManualLevelLoad>();
        Make("EventSystem", null, Vector3.zero).AddComponent<EventSystem>();

        // The character's origin is 1.07 above the ground. The head at local y 0.6 therefore puts
        // the camera at world height 1.67, the same height as the key and the lock in MakeRoom.
        // The teleport aim at local y -1.07 lands at height 0.
        GameObject character = Make("Character", null, new Vector3(0, 1.07f, 0));
        character.tag = "Player";
        var controller = character.AddComponent<Controller>();
        var movement = character.AddComponent<Movement>();
        movement.moveSpeed = 1.5f;
        movement.turnSpeedHorizontal = 50f;
        movement.turnSpeedVertical = 50f;
        // The camera is a child of the character, so it moves with it. Both cameraContainer and
        // camera point at this one object.
        GameObject head = Make("Main Camera", character.transform, new Vector3(0, 0.6f, 0));
        head.tag = "MainCamera";
        head.AddComponent<Camera>();
        head.AddComponent<Look>();
        head.AddComponent<PostProcessingBehaviour>();
        movement.cameraContainer = head;
        movement.camera = head;
        Make("Body", character.transform, new Vector3(0, -0.2f, 0));
        controller.leftHand = MakeHand(character.transform, "Left", -0.3f);
        controller.rightHand = MakeHand(character.transform, "Right", 0.3f);
        // Only the right hand's flag is set; the left hand keeps the default of false.
        controller.rightHand.GetComponent<Hand>().rightHand = true;
        character.AddComponent<Teleport>().teleportAim = Make("Teleport Aim", character.transform, new Vector3(0, -1.07f, 2));
        // The counter is a child of the head, 1 unit ahead and 0.3 below, so it turns with the
        // view.
        GameObject counter = Make("FPS Counter", head.transform, new Vector3(0, -0.3f, 1));
        counter.tag = "FPSCounter";
        counter.AddComponent<Text>();
        counter.AddComponent<FPSCounter>();

        // MakeMenu runs after Movement exists, because the menu stores that component in its
        // movement field.
        controller.menu = MakeMenu(movement);
        MakeRoom();
    }

    static GameObject MakeHand(Transform character, string side, float x)
    {
        GameObject hand = Make(side + " Hand", character, new Vector3(x, 0.1f, 0.3f));
        var script = hand.AddComponent<Hand>();
        hand.AddComponent<Animator>();
        hand.AddComponent<AudioSource>();
        Make("hand_2", hand.transform, Vector3.zero).AddComponent<Renderer>();
        // The shoulder and the rest point are children of the character, not of the hand, so they
        // stay in place while the hand moves. For the left hand (x = -0.3), the rest point is at
        // (-0.3, 0.1, 0.3) and the shoulder is at (-0.3, 0.4, 0).
        script.attachedShoulder = Make(side + " Shoulder", character, new Vector3(x, 0.4f, 0)).transform;
        script.restingPos = Make(side + " Rest", character, new Vector3(x, 0.1f, 0.3f)).transform;
        return hand;
    }

    // The menu rides with the player around the head: each item is 2 units away at its own pitch and yaw.
    static Menu MakeMenu(Movement movement)
    {
        // The menu's origin sits at the head's local offset, so every item 2 units out is centred
        // on the eye.
        GameObject menuObject = Make("Menu", movement.transform, new Vector3(0, 0.6f, 0));
        menuObject.tag = "Menu";
        var menu = menuObject.AddComponent<Menu>();
        GameObject root = Make("Menu Root", menuObject.transform, Vector3.zero);
        GameObject main = Make("Main Screen", root.transform, Vector3.zero);
        GameObject options = Make("Options Screen", root.transform, Vector3.zero);
        GameObject credits = Make("Credits Screen", root.transform, Vector3.zero);
        // Only the main screen starts active. Options and credits stay hidden until they are
        // shown.
        options.SetActive(false);
        credits.SetActive(false);
        Make("Credits Text", credits.transform, new Vector3(0, 0, 2)).AddComponent<Text>().text = "Credits";

        // The screen tabs have pitch -15, which places them above eye level because a negative x
        // angle turns forward upward. Their yaws are -30, 0 and 30. Exit, with pitch +15, sits
        // below the Start button.
        MakeItem("Main", "Main", root, -15, -30);
        MakeItem("Options", "Options", root, -15, 0);
        MakeItem("Credits", "Credits", root, -15, 30);
        GameObject start = MakeItem("Start", "Start", main, 0, 0);
        MakeItem("Resume", "Resume", main, 0, 30);
        GameObject restart = MakeItem("Restart", "Restart", main, 0, -30);
        restart.SetActive(false);
        MakeItem("Exit", "Exit", main, 15, 0);
        GameObject fps = MakeItem("ShowFPS", "Show FPS Count", options, 0, 0);
        GameObject effects = MakeItem("ToggleEffects", "Effects off", options, 0, 30);

        // A name that Menu lacks as a private instance field makes GetField return null, and
        // SetValue then throws.
        Set(menu, "menu", root);
        Set(menu, "main", main);
        Set(menu, "options", options);
        Set(menu, "credits", credits);
        Set(menu, "movement", movement);
        Set(menu, "startButton", start);
        Set(menu, "restartButton", restart);
        Set(menu, "effectsButton", effects);
        Set(menu, "fpsButton", fps);
        return menu;
    }

    static GameObject MakeItem(string name, string label, GameObject screen, float pitch, float yaw)
    {
        Quaternion facing = Quaternion.Euler(pitch, yaw, 0);
        // The item sits 2 units out along its facing, and it is turned by the same rotation. For
        // example, pitch -15 and yaw -30 give (0, 0.52, 1.93) after the pitch, then (-0.97, 0.52,
        // 1.67) after the yaw.
        GameObject item = Make(name, screen.transform, facing * new Vector3(0, 0, 2));
        item.transform.localRotation = facing;
        item.tag = "MenuItem";
        item.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.3f, 0.05f);
        Make("Text", item.transform, Vector3.zero).AddComponent<Text>().text = label;
        return item;
    }

    // A key straight ahead, behind the menu; its lock to the right opens the door at the end of
    // the room, behind which the next level starts.
    static void MakeRoom()
    {
        GameObject door = Make("Door", null, new Vector3(0, 1.5f, 6));
        door.AddComponent<Animator>();
        door.AddComponent<AudioSource>();
        // The door starts closed, and the lock below lists it in triggerTargets.
        door.AddComponent<DoorSlide>().isClosed = true;

        GameObject key = Make("Key", null, new Vector3(0, 1.67f, 3.5f));
        key.AddComponent<Outline>();
        key.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        var keyScript = key.AddComponent<Key>();
        keyScript.interactiveType = InteractiveType.Key;
        // Type A matches the lock's matchingKeys.
        keyScript.keyType = KeyType.A;

        // The same 30° yaw moves the lock from straight ahead to (1.25, 1.67, 2.17), which is to
        // the right of the key at (0, 1.67, 3.5). The lock is also turned to face back toward the
        // start.
        GameObject lockObject = Make("Lock", null, Quaternion.Euler(0, 30, 0) * new Vector3(0, 1.67f, 2.5f));
        lockObject.transform.rotation = Quaternion.Euler(0, 30, 0);
        lockObject.AddComponent<Outline>();
        lockObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.2f);
        GameObject status = Make("Status Light", lockObject.transform, new Vector3(0, 0.3f, 0));
        status.AddComponent<AudioSource>();
        Make("SM_Lamp_01", status.transform, Vector3.zero).AddComponent<Renderer>();
        var lockScript = lockObject.AddComponent<RecyclingIsMurder.Lock>();
        lockScript.interactiveType = InteractiveType.Lock;
        lockScript.openLight = status.AddComponent<StatusLight>();
        lockScript.keySlot = Make("Key Slot", lockObject.transform, new Vector3(0, 0, -0.1f)).transform;
        lockScript.matchingKeys = new[] { KeyType.A };
        lockScript.triggerTargets = new[] { door };

        // The 2×2×1 trigger centred at z 7.5 spans z 7 to 8, past the door at z 6. It reaches from
        // the ground to a height of 2.
        GameObject next = Make("Next Level", null, new Vector3(0, 1f, 7.5f));
        var trigger = next.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(2, 2, 1);
        next.AddComponent<NextLevel>();
    }

    static void LayOutRoom()
    {
        Make("SceneEditHelper", null, Vector3.zero);
        Make("Camera", null, new Vector3(0, 2, -4)).AddComponent<Camera>();
        Make("Light", null, new Vector3(0, 4, 0)).AddComponent<Light>();
        Make("Room", null, Vector3.zero).AddComponent<Room>();
    }

    static GameObject Make(string name, Transform parent, Vector3 localPosition)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so the offset is measured from the parent. With
        // a null parent, it is a world position.
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    // A scene file sets private serialized fields too.
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
