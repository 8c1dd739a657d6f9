// The host's scene builders: what Unity loads from the scene files. Each builds a scene's objects
// under an inactive root, sets their fields as the Inspector would, wires buttons and events, then
// activates it. The content is placeholder data.
using System.Collections.Generic;
using DordeNex.Data;
using DordeNex.MVCS;
using DragonBones;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Holds the builders that make each scene's object tree, plus small helpers that create a node,
/// attach a component and fill its fields in one call.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names must match the strings passed to scene loads: "Start" is loaded by
        // Program.Start and by EndScene.sceneName, "RoomMap" by InterviewVideoCtrl.nextScene, and
        // "End" by GameManager.endSceneName.
        Engine.RegisterScene("Start", BuildStart);
        Engine.RegisterScene("Interview", BuildInterview);
        Engine.RegisterScene("RoomMap", BuildRoomMap);
        Engine.RegisterScene("End", BuildEnd);
    }

    // ---------------------------------------------------------------- helpers

    public static GameObject Node(string name, GameObject parent, float x = 0, float y = 0, bool rect = false)
    {
        // rect adds a RectTransform, which the UI objects (images, texts, buttons, windows) are
        // given.
        var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // A null parent leaves the object as a scene root.
        if (parent != null) go.transform.SetParent(parent.transform);
        // Set after parenting, so x and y are relative to the parent. For example, Heart2 at x 100
        // sits 100 units right of the Health window at (-400, 300).
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Root(string name)
    {
        // Each builder hangs its objects under this root. While it is inactive, components are
        // added and filled without being activated; SetActive(true) at the end of each builder
        // switches them all on with their fields already set.
        var root = new GameObject(name);
        root.SetActive(false);
        return root;
    }

    /// <summary>
    /// A sprite that carries only a name. Screen prints this name after "image=".
    /// </summary>
    static Sprite Sprite(string name) => new Sprite { name = name };

    static Image Img(GameObject go, string sprite)
    {
        var image = go.AddComponent<Image>();
        image.sprite = Sprite(sprite);
        return image;
    }

    static Text Txt(GameObject parent, string text = "", string name = "Text")
    {
        // The Text goes on a new child node named "Text", or the given name, not on the parent
        // itself.
        var t = Node(name, parent, rect: true).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Adds a persistent listener, the kind an Inspector-wired event stores, rather than a runtime
    /// AddListener.
    /// </summary>
    static void Wire(UnityEventBase e, UnityAction call) => UnityEventTools.AddPersistentListener(e, call);

    static Button Btn(string name, GameObject parent, UnityAction onClick, float x = 0, float y = 0)
    {
        // Each button is its own named node, so a typed "click Name" finds it with
        // GameObject.Find.
        var go = Node(name, parent, x, y, true);
        Img(go, "button");
        var button = go.AddComponent<Button>();
        // The given action becomes the button's click listener, called when the Button receives a
        // click.
        Wire(button.onClick, onClick);
        return button;
    }

    static UnityArmatureComponent Arm(GameObject go) => go.AddComponent<UnityArmatureComponent>();

    /// <summary>
    /// A straight ramp from (0, 0) to (1, 1).
    /// </summary>
    static AnimationCurve Linear() => AnimationCurve.Linear(0, 0, 1, 1);

    static T Asset<T>(string name) where T : ScriptableObject, new()
    {
        // ScriptableObjects are made with CreateInstance. The name is set so Screen and lookups by
        // asset name see it.
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    static T Window<T>(string name, WindowType type, GameObject parent, float x = 0, float y = 0) where T : WindowBase
    {
        // Creates a UI node carrying the window component T, then fills in its name and window
        // type.
        var window = Node(name, parent, x, y, true).AddComponent<T>();
        window.windowName = name;
        window.windowType = type;
        return window;
    }

    static Collider2D Trigger(GameObject go, float radius = 1)
    {
        // A 2D collider marked as a trigger, with a default radius of 1.
        var col = go.AddComponent<Collider2D>();
        col.isTrigger = true;
        col.radius = radius;
        return col;
    }

    // ---------------------------------------------------------------- Start, Interview, End

    static void BuildStart()
    {
        var root = Root("Start");
        // BtnManager sits on its own node next to the two start buttons.
        Node("BtnManager", root).AddComponent<BtnManager>();
        foreach (var name in new[] { "NewGame", "Quit" })
        {
            // NewGame is placed at y 0 and Quit at y -100.
            var go = Node(name, root, 0, name == "NewGame" ? 0 : -100, true);
            Img(go, "button");
            Txt(go, name);
            var start = go.AddComponent<StartButton>();
            start.isNewGame = name == "NewGame";
            // color1 is opaque white and color2 the same white at half alpha.
            start.color1 = new Color(1, 1, 1, 1);
            start.color2 = new Color(1, 1, 1, 0.5f);
            var button = go.AddComponent<Button>();
            // The NewGame button's listener is OnClick; the Quit button's is QuitGame.
            Wire(button.onClick, start.isNewGame ? start.OnClick : start.QuitGame);
        }
        root.SetActive(true);
    }

    static void BuildInterview()
    {
        var root = Root("Interview");
        // The Animator's "Play" state lasts 3 seconds and then moves on to "End".
        var animator = Node("Video", root).AddComponent<Animator>();
        var ctrl = ScriptableObject.CreateInstance<InterviewVideoCtrl>();
        ctrl.nextScene = "RoomMap";
        animator.states.Add(new AnimatorState { name = "Play", length = 3, next = "End" });
        // The "End" state carries the InterviewVideoCtrl behaviour, whose nextScene is "RoomMap".
        animator.states.Add(new AnimatorState { name = "End", behaviours = { ctrl } });
        root.SetActive(true);
    }

    static void BuildEnd()
    {
        var root = Root("End");
        var go = Node("EndScene", root, rect: true);
        Img(go, "end");
        Txt(go, "The End");
        var end = go.AddComponent<EndScene>();
        // Clicking the end picture runs LoadScene with sceneName "Start", which brings the game
        // back to the first scene.
        end.sceneName = "Start";
        Wire(go.AddComponent<Button>().onClick, end.LoadScene);
        root.SetActive(true);
    }

    // ---------------------------------------------------------------- RoomMap

    static void BuildRoomMap()
    {
        var root = Root("RoomMap");
        Node("GameRoot", root).AddComponent<GameRootView>();
        Node("SignalPoster", root).AddComponent<SignalPoster>();
        BuildInfoMap(root);
        // Prefabs stays inactive, so the templates placed under it (the magic link and the dialog
        // bubble) are neither shown nor printed by Screen.
        var prefabs = Node("Prefabs", root);
        prefabs.SetActive(false);

        // Windows
        var wmGo = Node("WindowsManager", root, rect: true);
        // WindowsManager gets four folders: Recycle, Attention, Resident and World. Every window
        // built below starts under the Recycle folder.
        var wm = wmGo.AddComponent<WindowsManager>();
        wm.recycleFolder = Node("Recycle", wmGo, rect: true);
        wm.attentionFolder = Node("Attention", wmGo, rect: true);
        // The attention folder's image starts fully transparent, with alpha 0.
        Img(wm.attentionFolder, "attention").color = new Color(0, 0, 0, 0);
        wm.attentionFolder.AddComponent<AttentionFolder>();
        wm.residentFolder = Node("Resident", wmGo, rect: true);
        wm.worldFolder = Node("World", wmGo, rect: true);
        var recycle = wm.recycleFolder;

        var floatPrompt = Window<FloatPrompt>("FloatPrompt", WindowType.Resident, recycle, 0, 100);
        Img(floatPrompt.gameObject, "float");
        Txt(floatPrompt.gameObject);
        // The prompt opens at y 100 with tarPos (0, 150), and its time is 1.
        floatPrompt.tarPos = new Vector2(0, 150);
        floatPrompt.time = 1;

        // The bag has six slots and the potion window three. Each is told which kind of slot
        // window it is.
        var bag = SlotWindow<PotionBagSlotWindow, BagSlotItem>("Bag", 6, recycle);
        bag.slotWindowType = PotionBagSlotWindow.SlotWindowType.Bag;
        var potion = SlotWindow<PotionBagSlotWindow, PotionSlotItem>("Potion", 3, recycle);
        potion.slotWindowType = PotionBagSlotWindow.SlotWindowType.Potion;
        // The bag and potion windows share their positions and curve: shown at y -300, hidden at y
        // -600, moving along a linear curve.
        foreach (var w in new[] { bag, potion })
        {
            w.targetPos = new Vector2(0, -300);
            w.hidPos = new Vector2(0, -600);
            w.moveCurve = Linear();
        }
        // The refine window has three slots and a refineTime of 10. It holds a reference to the
        // bag window.
        var refine = SlotWindow<RefineWindow, RefineSlot>("Refine", 3, recycle);
        refine.refineTime = 10;
        refine.bag = bag;
        // The AudioSource is added to the refine window's own object, with its clip looping.
        refine.potAudio = refine.gameObject.AddComponent<AudioSource>();
        refine.potAudio.clip = new AudioClip { name = "炼药" };
        refine.potAudio.loop = true;

        var discard = Window<DiscardPrompt>("DiscardPrompt", WindowType.Attention, recycle);
        discard.text = Txt(discard.gameObject);
        // OK discards the current item and then closes the prompt; Cancel only closes it.
        Btn("DiscardOK", discard.gameObject, () => { discard.DiscardCurItem(); discard.Close(); }, -50, -50);
        Btn("DiscardCancel", discard.gameObject, () => discard.Close(), 50, -50);

        // Both prompts are built the same way. Their targetPos is filled in later, once the bag
        // button exists.
        var abtain = Prompt("AbtainPrompt", recycle);
        var itemAbtain = Prompt("ItemAbtainPrompt", recycle);

        var processBar = Window<ProcessBar>("ProcessBar", WindowType.World, recycle);
        Img(Node("Fill", processBar.gameObject, rect: true), "fill");

        var health = Window<HealthUIManager>("Health", WindowType.Resident, recycle, -400, 300);
        health.open = true;
        // Four hearts are placed at x 0, 50, 100 and 150 inside the Health window, each playing
        // its "normal" animation.
        for (int i = 0; i < 4; i++) Arm(Node("Heart" + i, health.gameObject, i * 50, 0, true)).animation.Play("normal");
        // The shadow is parented to the scene root, not to the Health window.
        health.shadow = Img(Node("Shadow", root, rect: true), "shadow");
        health.shadow.color = new Color(0, 0, 0, 1);
        health.hurtColor = new Color(1, 0, 0, 1);
        // The curve rises from 0 to 1 at time 0.5 and falls back to 0 at time 1.
        health.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));

        var magic = Window<MagicMgr>("MagicFolder", WindowType.Attention, recycle);
        magic.pointFolder = Node("Points", magic.gameObject, rect: true).transform;
        magic.pathFolder = Node("Paths", magic.gameObject, rect: true).transform;
        // The link template sits under the inactive Prefabs node.
        var link = Node("Link", prefabs, rect: true);
        Img(link, "link");
        magic.linkPrefab = link;
        for (int i = 0; i < 7; i++)
        {
            // Node i, with θ = i·60°, is placed at (100·sin θ, 100·cos θ), which puts six nodes on
            // a circle of radius 100 around Start at the origin. For example, Node1 is at (86.6,
            // 50), Node3 at (0, -100), and Node6 at about (0, 100).
            var node = Node(i == 0 ? "Start" : "Node" + i, magic.pointFolder.gameObject, i == 0 ? 0 : 100 * Mathf.Sin(i * Mathf.PI / 3), i == 0 ? 0 : 100 * Mathf.Sin(i * Mathf.PI / 3 + Mathf.PI / 2), true);
            Arm(node);
            if (i == 0) node.AddComponent<MagicStart>(); else node.AddComponent<MagicNode>();
        }

        var noteBook = BuildNoteBook(recycle);
        var dialog = Window<NoteBookDialog>("Dialog", WindowType.Resident, recycle, 0, 200);
        dialog.duration = 2;
        // The notebook and the dialog refer to each other, through dialog.mainWindow and
        // noteBook.dialog.
        dialog.mainWindow = noteBook;
        noteBook.dialog = dialog;
        Arm(Node("Armature", dialog.gameObject, rect: true));
        Txt(dialog.gameObject);
        var inventory = Node("Inventory", dialog.gameObject).AddComponent<DialogInventory>();
        // Builds 34 dialog queues with dialogID 1 to 34. Each holds a single line, "Dialog i".
        for (int i = 1; i <= 34; i++)
        {
            var queue = Asset<DialogQueue>("Dialog" + i);
            queue.dialogID = i;
            queue.textQueue = new List<string> { "Dialog " + i };
            inventory.dialogs.Add(queue);
        }

        var menu = Window<MenuPrompt>("MenuPrompt", WindowType.Attention, recycle);
        menu.text = Txt(menu.gameObject);
        Btn("MenuOK", menu.gameObject, menu.OK, -50, -50);
        Btn("MenuCancel", menu.gameObject, menu.Cancel, 50, -50);
        var menuBar = Node("Menu", root, 400, 450, true);
        // Both menu-bar buttons open the same MenuPrompt: MenuExit passes false and MenuReset
        // passes true. They sit at x 0 and 50 inside a bar at (400, 450).
        Btn("MenuExit", menuBar, () => menu.OpenMenu(false));
        Btn("MenuReset", menuBar, () => menu.OpenMenu(true), 50);
        var interactPrompt = Window<InteractPrompt>("InteractPrompt", WindowType.Attention, recycle);
        interactPrompt.text = Txt(interactPrompt.gameObject);
        Btn("InteractPromptClose", interactPrompt.gameObject, () => interactPrompt.Close());

        // The group lists the bag, potion and notebook windows, the same three windows the
        // bottom-bar popers are given.
        Node("WindowsGroup", root).AddComponent<WindowsGroup>().uis = new WindowBase[] { bag, potion, noteBook };

        // Bottom bar
        var bmGo = Node("BottomMgr", root, 0, -450, true);
        var bm = bmGo.AddComponent<BottomMgr>();
        // BottomRecycle is parented to the scene root, not to the bottom bar.
        bm.recycleFolder = Node("BottomRecycle", root, rect: true).transform;
        var joyParent = Node("JoystickArmature", bmGo, -300, 0, true);
        Arm(joyParent);
        var joyGo = Node("Joystick", joyParent, rect: true);
        var joystick = joyGo.AddComponent<JoystickMgr>();
        joystick.uiName = "Joystick";
        // The Joystick node carries both JoystickMgr and VariableJoystick. Program.Stick finds
        // this node by its name, "Joystick".
        joystick.joystick = joyGo.AddComponent<VariableJoystick>();
        joystick.joyStickArmature = joyParent.GetComponent<UnityArmatureComponent>();
        joystick.ballArmature = Arm(Node("Ball", joyGo, rect: true));
        // The Bag, Potion and NoteBook popers sit at x 100, 200 and 300 on the bar. The bag button
        // is kept for the prompts' targetPos.
        var bagButton = Poper("Bag", bag, bmGo, 100);
        Poper("Potion", potion, bmGo, 200);
        Poper("NoteBook", noteBook, bmGo, 300);
        var wandParent = Node("WandArmature", bmGo, 400, 0, true);
        Arm(wandParent);
        var wand = Node("WandButton", wandParent, rect: true).AddComponent<WandUI>();
        wand.uiName = "Wand";
        var wandImage = Node("WandImage", wand.gameObject, rect: true);
        ((RectTransform)wandImage.transform).sizeDelta = new Vector2(100, 60);
        wand.wand = Img(wandImage, "wand");
        // The wand image starts disabled, so Screen omits its image details until it is enabled.
        wand.wand.enabled = false;
        // Both obtain prompts use the bag button's transform as their targetPos.
        abtain.targetPos = bagButton.transform;
        itemAbtain.targetPos = bagButton.transform;

        var maskGo = Node("Mask", root, rect: true);
        Img(maskGo, "mask");
        var mask = maskGo.AddComponent<MaskMgr>();
        // defaultColor is black at alpha 0.5; buffColor is a purple tint at alpha 0.3.
        mask.defaultColor = new Color(0, 0, 0, 0.5f);
        mask.buffColor = new Color(0.3f, 0, 0.5f, 0.3f);

        // Views
        var uiGo = Node("UIManager", root, rect: true);
        var ui = uiGo.AddComponent<UIManagerView>();
        ui.TextDialog = Node("TextDialog", uiGo, rect: true);
        var textDialog = ui.TextDialog.AddComponent<TextDialog>();
        textDialog.TimeTips = Img(Node("TimeTips", ui.TextDialog, rect: true), "timer");
        textDialog.TarText = Txt(ui.TextDialog);
        ui.TextDialog.AddComponent<Follow>();
        var talkAnimator = ui.TextDialog.AddComponent<Animator>();
        talkAnimator.states.Add(new AnimatorState { name = "TextDialog", length = 0.3f });
        // Both talk-bubble states last 0.3 seconds. The hide state also raises the
        // "HideGameObject" event.
        talkAnimator.states.Add(new AnimatorState { name = "HideTextDialog", length = 0.3f, events = { "HideGameObject" } });
        // The TextDialog starts inactive and is hidden from Screen until shown.
        ui.TextDialog.SetActive(false);
        var boxGo = Node("MsgBox", uiGo, rect: true);
        Img(boxGo, "msgbox");
        boxGo.AddComponent<CanvasGroup>();
        var box = boxGo.AddComponent<MessageBoxView>();
        box.TextDesc = Txt(boxGo);
        Btn("Confirm", boxGo, box.OnClickConfirm, -50, -50);
        // Only the Cancel button's object is stored on the message box; Confirm is reached through
        // its click listener.
        box.BtnCancel = Btn("Cancel", boxGo, box.OnClickCancel, 50, -50).gameObject;
        ui.MsgBox = box;
        // The message box starts inactive.
        boxGo.SetActive(false);
        Node("UIView", root).AddComponent<UIView>().noteSprite = Sprite("note");
        var toolBar = Node("ToolBar", root, 400, 400, true).AddComponent<ToolBarView>();
        // Tool1 and Tool2 sit at x 50 and 100, and both are collected in ToolBarView.BtnList.
        // Their own click listeners do nothing.
        for (int i = 1; i <= 2; i++) toolBar.BtnList.Add(Btn("Tool" + i, toolBar.gameObject, () => { }, i * 50));
        var sample = Btn("Sample", root, () => { }, 400, 350);
        // The Sample button holds two persistent listeners, the empty one from Btn and
        // ShowMessageBox, so one click calls both in turn.
        Wire(sample.onClick, sample.gameObject.AddComponent<SampleView>().ShowMessageBox);

        // Speech bubbles
        var dialogMgr = Node("DialogMgr", root).AddComponent<DialogMgr>();
        dialogMgr.recycleFolder = wm.recycleFolder.transform;
        dialogMgr.worldFolder = wm.worldFolder.transform;
        // The dialog manager reuses the WindowsManager folders; its cameraFolder is the Resident
        // folder.
        dialogMgr.cameraFolder = wm.residentFolder.transform;
        var bubble = Node("DialogBubble", prefabs, rect: true);
        Img(bubble, "bubble");
        Txt(bubble);
        bubble.AddComponent<Dialog>().windowName = "DialogBubble";
        // The bubble template lives under the inactive Prefabs node.
        dialogMgr.dialogPrefab = bubble;

        Node("Talker", root).AddComponent<Talker>().dialog = dialog;

        var gm = Node("GameManager", root).AddComponent<GameManager>();
        gm.poison = Node("Poison", root, rect: true);
        // The poison overlay starts as a purple tint with alpha 0, and the end image as
        // transparent black.
        Img(gm.poison, "poison").color = new Color(0.4f, 0, 0.5f, 0);
        gm.endImage = Img(Node("EndImage", root, rect: true), "black");
        gm.endImage.color = new Color(0, 0, 0, 0);
        gm.endSceneName = "End";
        gm.bag = bag;
        gm.potion = potion;
        var mirrorGo = Node("Mirror", root);
        gm.mirror = mirrorGo.AddComponent<Mirror>();
        var mirrorAnimator = mirrorGo.AddComponent<Animator>();
        mirrorAnimator.states.Add(new AnimatorState { name = "idle" });
        // The mirror's "break" state lasts 1 second and then returns to "idle". It raises the
        // "BrokenAudio" and "Restart" events.
        mirrorAnimator.states.Add(new AnimatorState { name = "break", length = 1, next = "idle", events = { "BrokenAudio", "Restart" } });

        BuildPlayer(root);

        var camera = Node("Camera", root);
        // The camera starts with an orthographicSize of 5, and its controller's maxSize is 6.
        camera.AddComponent<Camera>().orthographicSize = 5;
        var cameraCtrl = camera.AddComponent<CameraCtrl>();
        cameraCtrl.scaleCurve = Linear();
        cameraCtrl.time = 0.5f;
        cameraCtrl.maxSize = 6;
        // The shake curve peaks at +0.3 at time 0.25, dips to -0.3 at time 0.75, and starts and
        // ends at 0.
        cameraCtrl.shakeCurve_x = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.25f, 0.3f), new Keyframe(0.75f, -0.3f), new Keyframe(1, 0));
        // The y shake uses the same curve object as x.
        cameraCtrl.shakeCurve_y = cameraCtrl.shakeCurve_x;
        // attenCurve falls linearly from 1 at time 0 to 0 at time 1.
        cameraCtrl.attenCurve = AnimationCurve.Linear(0, 1, 1, 0);

        BuildRooms(root, refine, floatPrompt, interactPrompt, dialogMgr);

        // Magic point tree
        var tree = Node("MagicTree", root, 600, 0, true);
        // Each point sits 50 units below its parent. P0 is therefore at (600, -50) inside the
        // scene root, P1 and P2 at (600, -100), and Final under P1 at (600, -150).
        var p0 = Point<MagicPoint>("P0", tree, MagicPointState.StandBy);
        var p1 = Point<MagicPoint>("P1", p0.gameObject, MagicPointState.Sleep);
        Point<MagicPoint>("P2", p0.gameObject, MagicPointState.Sleep);
        var final = Point<FinalPoint>("Final", p1.gameObject, MagicPointState.Sleep);
        final.magicCaster = Node("MagicCastManager", root).AddComponent<MagicCastManager>();
        // Entering the final point's cast manager opens the float prompt with the text "Final
        // point".
        Wire(final.magicCaster.enterEvent, () => floatPrompt.Open("Final point"));

        root.SetActive(true);
    }

    static T Point<T>(string name, GameObject parent, MagicPointState state) where T : MagicPoint
    {
        var go = Node(name, parent, 0, -50, true);
        var point = go.AddComponent<T>();
        // The armature goes on the point's own object.
        point.armature = Arm(go);
        point.curState = state;
        return point;
    }

    static void BuildInfoMap(GameObject root)
    {
        var info = Node("InfoMap", root).AddComponent<InfoMap>();
        // Materials get ids 1 to 8, named "Material1" to "Material8", and none is usable.
        for (int i = 1; i <= 8; i++)
        {
            var m = Asset<ItemInfo>("Material" + i);
            m.id = i;
            m.itemName = "Material" + i;
            m.png = Sprite("material" + i);
            m.usable = false;
            info.materials.Add(m);
        }
        var key = Asset<KeyInfo>("Key");
        key.id = 201;
        // itemName and KeyName are both "Key", the same string used as keyName by the locked box
        // and the cellar door.
        key.itemName = key.KeyName = "Key";
        key.png = Sprite("key");
        key.usable = false;
        info.keys.Add(key);
        // Each potion lists three material ids from 1 to 8. The failed potion, id 105, lists
        // zeros.
        info.potions.Add(Potion(101, "拟态药剂", "mimicry", 1, 2, 3));
        info.potions.Add(Potion(102, "灵视药剂", "sight", 1, 4, 5));
        info.potions.Add(Potion(103, "Poison", "poison", 2, 6, 7));
        info.potions.Add(Potion(104, "Regenerate", "regenerate", 3, 7, 8));
        info.fakePotion = Potion(105, "Failed", "nofunc", 0, 0, 0);
        info.magics.Add(Magic("TimeStopper", "TimeStop", 0, 5, 1, 2, 3));
        info.magics.Add(Magic("TimeImprint", "TimeImprint", 1, 5, 4, 5, 6));
        info.magics.Add(Magic("Enter", "Enter", 2, 0, 1, 4, 6));
        // With no password numbers, params gives the failed magic an empty array, not null.
        info.fakeMagic = Magic("MagicFailed", "MagicFailed", 3, 0);
    }

    static PotionInfo Potion(int id, string name, string signal, int m1, int m2, int m3)
    {
        var p = Asset<PotionInfo>(name);
        p.id = id;
        p.itemName = name;
        p.signalName = signal;
        // The sprite and animation names follow the id. For example, id 101 gives the sprite
        // "potion101" and the animation "pot101".
        p.png = Sprite("potion" + id);
        // Every potion made here lasts 10.
        p.duration = 10;
        p.material1 = m1;
        p.material2 = m2;
        p.material3 = m3;
        p.animationName = "pot" + id;
        return p;
    }

    static MagicInfo Magic(string name, string signal, int id, float duration, params int[] password)
    {
        var m = Asset<MagicInfo>(name);
        m.magicName = name;
        m.signalName = signal;
        m.magicId = id;
        m.duration = duration;
        m.passward = password;
        return m;
    }

    static TWindow SlotWindow<TWindow, TItem>(string name, int slots, GameObject parent)
        where TWindow : SlotWindow where TItem : SlotItemBase
    {
        var window = Window<TWindow>(name, WindowType.Resident, parent);
        window.emptySprite = Sprite("empty");
        for (int i = 0; i < slots; i++)
        {
            // Slot i is placed at x = i·60 − 150. Six slots give -150, -90, -30, 30, 90 and 150;
            // three give -150, -90 and -30. The item component sits on an "Item" child inside each
            // slot node.
            var item = Node("Item", Node("Slot" + i, window.gameObject, i * 60 - 150, 0, true), rect: true);
            Img(item, "empty");
            item.AddComponent<TItem>();
        }
        return window;
    }

    static AbtainPrompt Prompt(string name, GameObject parent)
    {
        var prompt = Window<AbtainPrompt>(name, WindowType.Attention, parent);
        prompt.backImage = Img(Node("Back", prompt.gameObject, rect: true), "back");
        prompt.frontImage = Img(Node("Front", prompt.gameObject, rect: true), "front");
        prompt.promptText = Txt(prompt.gameObject);
        prompt.curve = Linear();
        return prompt;
    }

    static PoperItem Poper(string name, WindowBase window, GameObject bottom, float x)
    {
        // Builds an armature node named name + "Armature" at x on the bar, with a child named name
        // + "Button" that holds the PoperItem.
        var parent = Node(name + "Armature", bottom, x, 0, true);
        Arm(parent);
        var poper = Node(name + "Button", parent, rect: true).AddComponent<PoperItem>();
        poper.uiName = name;
        poper.window = window;
        return poper;
    }

    static NoteBookWindow BuildNoteBook(GameObject parent)
    {
        var noteBook = Window<NoteBookWindow>("NoteBook", WindowType.Resident, parent);
        // The notebook is shown at (0, 0) and hidden at (0, -800), moving for 0.3 along a linear
        // curve.
        noteBook.targetPos = new Vector2(0, 0);
        noteBook.hidPos = new Vector2(0, -800);
        noteBook.moveCurve = Linear();
        noteBook.duration = 0.3f;
        // The four pages get 5, 6, 8 and 4 notes.
        Page<P_Clue>("Clue", 5, noteBook.gameObject);
        Page<P_Note>("Note", 6, noteBook.gameObject);
        Page<P_HandBook>("HandBook", 8, noteBook.gameObject);
        Page<P_Recipe>("Recipe", 4, noteBook.gameObject);
        var content = Node("Content", noteBook.gameObject, rect: true).AddComponent<P_Content>();
        content.text = Txt(content.gameObject);
        // The content page's Back button calls SwitchContent(false).
        Btn("Back", content.gameObject, () => noteBook.SwitchContent(false), 0, -200);
        noteBook.contentPage = content;
        var tabs = Node("Tabs", noteBook.gameObject, 0, 250, true).AddComponent<TabMgr>();
        tabs.selectedImage = Sprite("tab_selected");
        tabs.unselectedImage = Sprite("tab");
        tabs.selectedText = new Color(1, 1, 1, 1);
        tabs.unselectedText = new Color(0.5f, 0.5f, 0.5f, 1);
        // One tab is made for each TabType value, placed at x = (int)type × 80.
        foreach (TabType type in System.Enum.GetValues(typeof(TabType)))
        {
            var tab = Node(type + "Tab", tabs.gameObject, (int)type * 80, 0, true);
            Img(tab, "tab");
            Txt(tab, type.ToString());
            tab.AddComponent<TabCtrl>().tab = type;
        }
        return noteBook;
    }

    static void Page<T>(string name, int count, GameObject parent) where T : PageBase
    {
        var page = Node(name, parent, rect: true).AddComponent<T>();
        for (int i = 1; i <= count; i++)
        {
            // Note i of a page sits at y -40·i. Its text child is named "Unlocked", and it shows
            // "name i".
            var go = Node(name + i, page.gameObject, 0, -40 * i, true);
            Txt(go, name + " " + i, "Unlocked");
            var note = go.AddComponent<NoteCtrl>();
            note.content = name + " content " + i;
            // The red dot is placed 20 units to the right of its note.
            note.redDot = Node("RedDot", go, 20, 0, true);
            Img(note.redDot, "reddot");
            page.notes.Add(note);
        }
    }

    static void BuildPlayer(GameObject root)
    {
        var go = Node("Player", root);
        // The player object is tagged "Player".
        go.tag = "Player";
        var player = go.AddComponent<PlayerCtrl>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>().radius = 0.5f;
        // The form order is Witch, Flower, Unicorn, Bookcase, with move speed rates 1, 0.5, 1.5
        // and 0.3.
        player.forms = new[]
        {
            FormObject<Witch>("Witch", player, 1, Form.Witch),
            FormObject<Flower>("Flower", player, 0.5f, Form.Flower),
            FormObject<Unicorn>("Unicorn", player, 1.5f, Form.Unicorn),
            FormObject<Bookcase>("Bookcase", player, 0.3f, Form.Bookcase),
        };
        // FX is a child node of the player that carries an armature.
        player.FX = Arm(Node("FX", go));
    }

    static GameObject FormObject<T>(string name, PlayerCtrl player, float rate, Form type) where T : PlayerBase
    {
        // Each form is a child of the player object with its own armature. The form also points
        // back to its PlayerCtrl.
        var go = Node(name, player.gameObject);
        Arm(go);
        var form = go.AddComponent<T>();
        form.player = player;
        form.moveSpeedRate = rate;
        form.type = type;
        return go;
    }

    // ---------------------------------------------------------------- rooms

    const float RoomSpacing = 200;

    static T Room<T>(GameObject root, int id, string name) where T : RoomBase
    {
        // A room sits at x = id × 200. For example, the hall (id 1) is at 200, the strange room
        // (id 7) at 1400 and the yard (id 8) at 1600. Objects inside a room are placed relative to
        // it.
        var room = Node(name, root, id * RoomSpacing).AddComponent<T>();
        room.id = id;
        room.roomName = name;
        return room;
    }

    static T Interact<T>(string name, GameObject parent, float x, float y = 0) where T : InteractBase
    {
        var go = Node(name, parent, x, y);
        // Every interactable gets a trigger collider of radius 1 before its component is added.
        Trigger(go);
        return go.AddComponent<T>();
    }

    static T Door<T>(string name, RoomBase room, float x, float y = 0) where T : DoorInteract
    {
        var door = Interact<T>(name, room.gameObject, x, y);
        // IdlePos is a child placed 2 units below the door.
        door.idlePos = Node("IdlePos", door.gameObject, 0, -2).transform;
        // The door is registered in its room's doorList.
        room.doorList.Add(door);
        return door;
    }

    static void Link(DoorInteract a, DoorInteract b)
    {
        // Links two doors in both directions, so each one's target is the other.
        a.target = b;
        b.target = a;
    }

    static ItemInteract Item(string name, RoomBase room, float x, ItemType type, string id)
    {
        var item = Interact<ItemInteract>(name, room.gameObject, x);
        item.Type = type;
        item.ItemId = id;
        // The item is added to the room's obtain list. Its id is a string, such as "201" for the
        // key.
        room.abtainList.Add(item);
        return item;
    }

    static NPCInteract Npc(string name, RoomBase room, float x, float y = 0)
    {
        // The NPC body carries the armature. Its interact component sits on an "Interact" child at
        // the body's origin.
        var body = Node(name, room.gameObject, x, y);
        var npc = Interact<NPCInteract>("Interact", body, 0);
        npc.armature = Arm(body);
        npc.OffsetY = 1;
        npc.ActionAnimName = "talk";
        room.npcList.Add(npc);
        return npc;
    }

    static T Talk<T>(EndEvent end, ItemType rewardType, string rewardId, params string[] lines) where T : BaseTalk, new()
    {
        // The lines are copied into a new list. Every talk built here carries a reward config,
        // even when its reward id is empty.
        return new T { TalkGroup = new List<string>(lines), endEvent = end, Reward = new RewardConfig { Type = rewardType, RewardId = rewardId } };
    }

    static ConditionForNPC When(ConditionConfig condition, int diaryTalkIdx, params string[] lines)
    {
        // Condition talks end with EndEvent.NONE and carry a clue reward with an empty id.
        var talk = Talk<ConditionForNPC>(EndEvent.NONE, ItemType.Clue, "", lines);
        talk.Condition = condition;
        talk.DiaryTalkIdx = diaryTalkIdx;
        return talk;
    }

    static void BuildRooms(GameObject root, RefineWindow refine, FloatPrompt floatPrompt, InteractPrompt interactPrompt, DialogMgr dialogMgr)
    {
        var rm = Node("RoomMgr", root).AddComponent<RoomMgr>();
        var maskGo = Node("TransitionMask", root, rect: true);
        // The transition mask starts as transparent black and fades over 0.5.
        Img(maskGo, "black").color = new Color(0, 0, 0, 0);
        rm.mask = maskGo.AddComponent<RoomTransitionMask>();
        rm.mask.duration = 0.5f;

        // 0: the bedroom, where the run starts; every object the hero can use in one place.
        var bedroom = Room<Bedroom>(root, 0, "Bedroom");
        bedroom.gameObject.AddComponent<StartRoomView>();
        // The birth point is at the bedroom's origin.
        rm.birthPoint = Node("BirthPoint", bedroom.gameObject).transform;
        // The clock is kept because the public-call buttons at the end use its transform.
        var clock = Interact<Clock>("Clock", bedroom.gameObject, -8);
        var noteBookItem = Interact<NoteBookInteract>("NoteBookItem", bedroom.gameObject, 4);
        noteBookItem.notebook = Node("NoteBookSprite", noteBookItem.gameObject);
        Img(noteBookItem.notebook, "notebook");
        noteBookItem.AutoTalk.Add(new AutoTalkForNPC { TalkGroup = { "Pick me up" } });
        noteBookItem.OffsetY = 1;
        // The notebook item is both the bedroom's notebook and an entry in its obtain list.
        bedroom.notebook = noteBookItem;
        bedroom.abtainList.Add(noteBookItem);
        // StartDoor is linked to the hall's HallToBedroom door further down.
        var startDoor = Door<StartDoor>("StartDoor", bedroom, 8);
        Item("PickClue", bedroom, 12, ItemType.Clue, "1");
        Item("PickDiary", bedroom, 16, ItemType.Diary, "1");
        Item("PickRecipe", bedroom, 20, ItemType.Potion, "2");
        // Material pickups carry ids "1" to "8" at x = 20 + 4i, which runs from 24 to 52. The key
        // at 56 uses "201", the key's id in InfoMap.
        for (int i = 1; i <= 8; i++) Item("PickMaterial" + i, bedroom, 20 + 4 * i, ItemType.Item, i.ToString());
        Item("PickKey", bedroom, 56, ItemType.Item, "201");
        var box = Interact<LockedItemBase>("LockedBox", bedroom.gameObject, 60);
        // Opening the box needs the item named "Key", and it yields clue "2".
        box.keyName = "Key";
        box.Type = ItemType.Clue;
        box.ItemId = "2";
        bedroom.abtainList.Add(box);
        var altar = Interact<AltarInteract>("Altar", bedroom.gameObject, 64);
        altar.ItemId = "5";
        // The altar's subLife is 1.
        altar.subLife = 1;
        bedroom.abtainList.Add(altar);
        var cost = Interact<CostHealthInteract>("CostHealth", bedroom.gameObject, 68);
        cost.costHp = 1;
        // Using this object costs 1 health and rewards clue "3".
        cost.reward = new RewardConfig { Type = ItemType.Clue, RewardId = "3" };
        Interact<MessageInteract>("Letter", bedroom.gameObject, 72).Desc = "An old letter";
        var bone = Interact<MessageInteract>("Bone", bedroom.gameObject, 76);
        bone.Desc = "A bone";
        // Only the bone carries a special event, BONE.
        bone.SpEvent = AfterMsgInfoInteract.BONE;
        var ghost = Npc("Ghost", bedroom, 80);
        // The ghost's three normal talks are kept in order: the first rewards clue "4", the second
        // costs 1 health, and the third is plain.
        ghost.NormalTalk.Add(Talk<TalkForNPC>(EndEvent.NONE, ItemType.Clue, "4", "Ghost line 1", "Ghost line 2"));
        var hurt = Talk<TalkForNPC>(EndEvent.NONE, ItemType.Clue, "", "Ghost hurts you");
        hurt.costHp = 1;
        ghost.NormalTalk.Add(hurt);
        ghost.NormalTalk.Add(Talk<TalkForNPC>(EndEvent.NONE, ItemType.Clue, "", "Ghost last line"));
        ghost.AutoTalk.Add(new AutoTalkForNPC { TalkGroup = { "Ghost mumbles" } });
        var cat = Npc("Cat", bedroom, 84);
        // The cat's talk ends with EndEvent.Destroy and rewards diary "2".
        cat.NormalTalk.Add(Talk<TalkForNPC>(EndEvent.Destroy, ItemType.Diary, "2", "Meow"));
        var crow = Npc("Crow", bedroom, 88);
        // The crow can be used while time is stopped. Its condition talk is keyed on the TimeStop
        // magic state.
        crow.canInteractWhenTimeStop = true;
        crow.ConditionTalk.Add(When(new ConditionConfig { magic = MagicState.TimeStop }, 0, "Caught the crow"));
        crow.NormalTalk.Add(Talk<TalkForNPC>(EndEvent.Cancel, ItemType.Clue, "", "Caw"));
        var imprint = Interact<ImprintInteract>("Imprint", bedroom.gameObject, 92);
        imprint.witch = Node("ImprintWitch", bedroom.gameObject, 92, 20).AddComponent<ImprintWitch>();
        Arm(imprint.witch.gameObject);
        // The witch starts at hidePos, (92, 20) inside the bedroom, and showPos brings it down to
        // y 1.
        imprint.witch.showPos = new Vector3(92, 1, 0);
        imprint.witch.hidePos = new Vector3(92, 20, 0);
        bedroom.imprintWitch = imprint.witch;
        bedroom.imprintList.Add(imprint);
        var hidden = Node("HiddenMark", bedroom.gameObject, 0, 4);
        Img(hidden, "hidden");
        // The hidden mark is added to the bedroom's sightGOList.
        bedroom.sightGOList.Add(hidden);

        // 1: the hall, with a door to every other room
        var hall = Room<RoomBase>(root, 1, "Hall");
        Link(startDoor, Door<DoorInteract>("HallToBedroom", hall, 0));
        // 2: the alchemy room and its cauldron
        var alchemy = Room<AlchemyRoom>(root, 2, "AlchemyRoom");
        alchemy.gameObject.AddComponent<AlchemyRoomView>();
        // Each hall door sits 4 units further along than the last: alchemy at 4, library at 8,
        // cellar at 12, stable at 16, attic at 20 and yard at 24.
        Link(Door<DoorInteract>("AlchemyDoor", alchemy, 0), Door<DoorInteract>("HallToAlchemy", hall, 4));
        var cauldron = Node("Cauldron", alchemy.gameObject, 6);
        Arm(cauldron);
        cauldron.AddComponent<PotWindowLinker>();
        // The pot interact sits on a child at the cauldron's origin, and the cauldron carries the
        // armature and PotWindowLinker.
        alchemy.pot = Interact<PotInteract>("PotInteract", cauldron, 0);
        // 3: the library gives the bookcase form
        var library = Room<RoomBase>(root, 3, "Library");
        Link(Door<DoorInteract>("LibraryDoor", library, 0), Door<DoorInteract>("HallToLibrary", hall, 8));
        var owl = Npc("Owl", library, 6);
        // The owl's condition sets both the Mimicry potion and the Bookcase appearance. Its diary
        // index is the number of TalkTrigger.WithAppearance.
        owl.ConditionTalk.Add(When(new ConditionConfig { potion = PotionState.Mimicry, appearance = Appearance.Bookcase }, (int)TalkTrigger.WithAppearance, "A talking bookcase"));
        owl.NormalTalk.Add(Talk<TalkForNPC>(EndEvent.NONE, ItemType.Clue, "", "Hoot"));
        // 4: the cellar, behind a locked door
        var cellar = Room<RoomBase>(root, 4, "Cellar");
        var cellarDoor = Door<LockedDoor>("CellarDoor", hall, 12);
        // The hall side of the cellar link is a LockedDoor that needs the item named "Key".
        cellarDoor.keyName = "Key";
        Link(Door<DoorInteract>("CellarExit", cellar, 0), cellarDoor);
        // 5: the stable gives the unicorn form, and the unicorn races
        var stable = Room<RoomBase>(root, 5, "Stable");
        Link(Door<DoorInteract>("StableDoor", stable, 0), Door<DoorInteract>("HallToStable", hall, 16));
        var unicorn = Npc("UnicornNPC", stable, 6);
        // The first two unicorn conditions use the WithUnicorn diary index; the AfterWinRacing one
        // uses 0.
        unicorn.ConditionTalk.Add(When(new ConditionConfig { sp = SpecialTag.WinRacing }, (int)TalkTrigger.WithUnicorn, "You won the race"));
        unicorn.ConditionTalk.Add(When(new ConditionConfig { sp = SpecialTag.LoseRacing }, (int)TalkTrigger.WithUnicorn, "You lost the race"));
        unicorn.ConditionTalk.Add(When(new ConditionConfig { sp = SpecialTag.AfterWinRacing }, 0, "Well run"));
        // The unicorn's plain talk ends with EndEvent.StartRacing.
        unicorn.NormalTalk.Add(Talk<TalkForNPC>(EndEvent.StartRacing, ItemType.Clue, "", "Race me"));
        // 6: the attic, behind a hiding door
        var attic = Room<RoomBase>(root, 6, "Attic");
        var hidingDoor = Door<HidingDoorInteract>("HidingDoor", hall, 20);
        // The hiding door shows a sprite on its child node "HidingDoorSprite".
        hidingDoor.door = Node("HidingDoorSprite", hidingDoor.gameObject);
        Img(hidingDoor.door, "door");
        Link(Door<DoorInteract>("AtticDoor", attic, 0), hidingDoor);
        // 8: the yard
        var yard = Room<Yard>(root, 8, "Yard");
        // hallToYard is kept because the strange room's exit also leads to it.
        var hallToYard = Door<DoorInteract>("HallToYard", hall, 24);
        Link(Door<DoorInteract>("YardDoor", yard, 0), hallToYard);
        yard.poisonMask = Img(Node("PoisonMask", yard.gameObject, rect: true), "poisonmask");
        yard.heart = Arm(Node("Heart", yard.gameObject, 10, 6));
        yard.spore = new[] { Arm(Node("Spore1", yard.gameObject, 14, 6)), Arm(Node("Spore2", yard.gameObject, 18, 6)), Arm(Node("Spore3", yard.gameObject, 22, 6)) };
        yard.star = Interact<StarInteract>("Star", yard.gameObject, 10);
        // The star refers back to its yard.
        yard.star.yard = yard;
        // 7: the strange room and its wandering door
        var strange = Room<StrangeRoom>(root, 7, "StrangeRoom");
        yard.strangeRoom = strange;
        strange.exit = Door<DoorInteract>("StrangeExit", strange, 0);
        // A one-way link: the exit targets HallToYard, but HallToYard's target stays YardDoor.
        strange.exit.target = hallToYard;
        // The strange door is made with Interact, not Door, so it is left out of the room's
        // doorList and gets its IdlePos by hand on the next line.
        strange.door = Interact<DoorInteract>("StrangeDoor", strange.gameObject, 6);
        strange.door.idlePos = Node("IdlePos", strange.door.gameObject, 0, -2).transform;
        strange.armature1 = Arm(Node("Vanish", strange.gameObject, 0, 10));
        strange.armature2 = Arm(Node("Appear", strange.gameObject, 0, 12));
        // doorPos_1 holds one spot in the yard; doorPos_2 holds one spot each in the hall, cellar
        // and attic, all at x 30 in their room.
        strange.doorPos_1.Add(Node("StrangeSpot", yard.gameObject, 30, 0).transform);
        foreach (var room in new RoomBase[] { hall, cellar, attic })
            strange.doorPos_2.Add(Node("StrangeSpot", room.gameObject, 30, 0).transform);

        // Listed in id order, so rooms[i] is the room whose id is i, from the bedroom at 0 to the
        // yard at 8.
        rm.rooms = new RoomBase[] { bedroom, hall, alchemy, library, cellar, stable, attic, strange, yard };

        // Public calls that no script makes, wired to buttons as a scene's events would be
        var calls = Node("PublicCalls", root, -400, 400, true);
        // These buttons sit at x 0, 50 and 100 inside a node at (-400, 400). Each calls one public
        // method directly when clicked.
        Btn("OpenInteractPrompt", calls, () => interactPrompt.Open("Interact prompt"));
        // The bubble is attached to the clock's transform with an offset of (0, 1).
        Btn("InitDialog", calls, () => dialogMgr.InitDialog(clock.transform, new Vector2(0, 1)), 50);
        Btn("OpenDialog", calls, () => dialogMgr.OpenDialog(clock.transform, "Tick tock"), 100);
    }
}
