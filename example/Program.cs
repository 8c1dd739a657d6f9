// The host: plays Unity's part. It registers the scene builders, loads Start, then turns typed
// lines into frames and input, one command a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public const float FrameLength = 1f / 30f;
    /// <summary>
    /// Path named by the last "begindrag"; "enddrag" clears it, and only a "drag" or "enddrag"
    /// naming this same path reuses dragObject instead of a fresh GameObject.Find.
    /// </summary>
    static string dragPath;
    /// <summary>
    /// Object that the last "begindrag" hit. It is kept after "enddrag" but not used again until
    /// another "begindrag" sets dragPath.
    /// </summary>
    static GameObject dragObject;

    public static void Main(string[] args)
    {
        // The value after "--data" names the data folder. If the flag is absent or is the last
        // argument, the relative folder "save" is used, and Start resolves it against the current
        // directory.
        int i = Array.IndexOf(args, "--data");
        Start(i >= 0 && i + 1 < args.Length ? args[i + 1] : "save");
        string line;
        // The loop ends at end of input or as soon as a command has set Engine.QuitRequested, for
        // example through a quit button.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Echoing each line before running it keeps the transcript readable: every block of
            // output follows the command that produced it.
            Console.WriteLine("> " + line);
            Run(line);
        }
    }

    /// <summary>Sets the data folder, registers the scenes and loads Start.</summary>
    public static void Start(string dataPath)
    {
        Engine.DataPath = Path.GetFullPath(dataPath);
        // Cleared here so that a quit from an earlier run does not stop Frames straight after a
        // new Start.
        Engine.QuitRequested = false;
        // The scene builders are registered before LoadScene asks for "Start" by name.
        Scenes.Register();
        SceneManager.LoadScene("Start");
        // Two frames with zero delta run frame processing for the loaded scene without advancing
        // time, before any typed command is read.
        Engine.Frame(0);
        Engine.Frame(0);
    }

    public static void Frames(int n)
    {
        // Stops early if a frame sets QuitRequested. A count of zero or less runs no frame.
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame(FrameLength);
    }

    /// <summary>
    /// Seconds become whole frames with Math.Round. For example, "wait 1" gives 1 / (1/30) = 30
    /// frames, and "wait 0.01" gives 0.3, which rounds to 0 frames.
    /// </summary>
    public static void Wait(float seconds) => Frames((int)Math.Round(seconds / FrameLength));

    /// <summary>Runs one typed command.</summary>
    public static void Run(string line)
    {
        // Splitting on spaces with empty entries removed makes repeated spaces harmless. A blank
        // line yields no words and returns.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            // A command without its argument throws from w[1], and bad numbers throw from the
            // parser. Run catches neither, so the exception leaves Main.
            case "wait": Wait(Num(w[1])); break;
            case "frames": Frames(int.Parse(w[1])); break;
            case "stick": Stick(Num(w[1]), Num(w[2])); break;
            case "key":
                // The key name is matched case-insensitively against KeyCode. One frame then runs,
                // so the press is processed before the next command is read.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                Frames(1);
                break;
            // With no argument, Screen prints every root object; with a path, it prints only that
            // subtree.
            case "screen": Screen(w.Length > 1 ? w[1] : null); break;
            default:
                // Any other first word is taken as a pointer kind, such as "click NewGame" or
                // "drag Bag/Item Potion". The second word is the object path (empty if absent) and
                // the optional third word is the pointerEnter target.
                if (!Pointer(w[0], w.Length > 1 ? w[1] : "", w.Length > 2 ? w[2] : null))
                    Console.WriteLine("unknown command or object: " + line);
                break;
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same on any machine locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Holds the joystick ball towards (x, y); 0 0 lets go.</summary>
    public static void Stick(float x, float y)
    {
        // The joystick is found by the object name "Joystick". Its VariableJoystick sits on that
        // same object in BuildRoomMap.
        var joystick = GameObject.Find("Joystick").GetComponent<VariableJoystick>();
        // The pointer lands at the joystick's position plus (x, y) scaled by handleRange. For
        // example, "stick 1 0" with a handleRange of h puts it h units to the right.
        var data = new PointerEventData(null) { position = (Vector2)joystick.transform.position + new Vector2(x, y) * joystick.handleRange };
        // Only an exact 0 0 sends pointer-up, which releases the stick. Every other value sends a
        // drag, without any begin-drag first.
        if (x == 0 && y == 0) Deliver<IPointerUpHandler>(joystick.gameObject, h => h.OnPointerUp(data));
        else Deliver<IDragHandler>(joystick.gameObject, h => h.OnDrag(data));
    }

    /// <summary>One pointer event on the object at path, at its position.</summary>
    public static bool Pointer(string kind, string path, string target = null)
    {
        // As Unity's event system does, a drag keeps going to the object it began on, wherever it moves.
        var go = (kind == "drag" || kind == "enddrag") && path == dragPath ? dragObject : GameObject.Find(path);
        // A path that finds no object returns false, so Run prints "unknown command or object".
        if (go == null) return false;
        // The begin-drag target is recorded before delivery, so later drag events on this path
        // keep going to it.
        if (kind == "begindrag") (dragPath, dragObject) = (path, go);
        // Clearing the path here means the next "drag" on the same path looks the object up again.
        if (kind == "enddrag") dragPath = null;
        // The event's position is the object's own world position. pointerEnter is the object
        // found at the target path, or null when no target is given or none is found.
        var data = new PointerEventData(null) { position = go.transform.position, pointerEnter = target == null ? null : GameObject.Find(target) };
        switch (kind)
        {
            case "down": Deliver<IPointerDownHandler>(go, h => h.OnPointerDown(data)); break;
            case "up": Deliver<IPointerUpHandler>(go, h => h.OnPointerUp(data)); break;
            case "click": Deliver<IPointerClickHandler>(go, h => h.OnPointerClick(data)); break;
            case "enter": Deliver<IPointerEnterHandler>(go, h => h.OnPointerEnter(data)); break;
            case "exit": Deliver<IPointerExitHandler>(go, h => h.OnPointerExit(data)); break;
            case "begindrag": Deliver<IBeginDragHandler>(go, h => h.OnBeginDrag(data)); break;
            case "drag": Deliver<IDragHandler>(go, h => h.OnDrag(data)); break;
            case "enddrag": Deliver<IEndDragHandler>(go, h => h.OnEndDrag(data)); break;
            // An unknown kind reports false without sending anything. The drag bookkeeping above
            // only runs for "begindrag" and "enddrag", so it is untouched here.
            default: return false;
        }
        return true;
    }

    /// <summary>
    /// Calls the handler on every component of go that implements T. An exception from one handler
    /// is logged and the rest still run, so a failing handler neither skips its siblings nor ends
    /// the command loop.
    /// </summary>
    static void Deliver<T>(GameObject go, Action<T> call)
    {
        foreach (var handler in go.GetComponents<T>())
        {
            try { call(handler); }
            catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); }
        }
    }

    /// <summary>The renderer's plain stand-in: the active objects as an indented tree.</summary>
    public static void Screen(string path)
    {
        // With no path, the roots are all found objects with no parent. With a path, an unknown
        // path leaves the array empty and nothing is printed.
        var roots = path == null
            ? Object.FindObjectsOfType<GameObject>().Where(o => o.transform.parent == null).ToArray()
            : new[] { GameObject.Find(path) }.Where(o => o != null).ToArray();
        foreach (var root in roots) Print(root, 0);
    }

    static void Print(GameObject go, int depth)
    {
        // An inactive object is skipped together with its whole subtree, because its children are
        // only reached through this recursion.
        if (!go.activeSelf) return;
        var p = go.transform.position;
        // Each level adds two spaces, and "0.##" drops trailing zeros. For example, a child at
        // depth 1 at (0, -100) prints as "  NewGame (0, -100)", and 2.333 prints as 2.33.
        var line = new string(' ', depth * 2) + go.name + $" ({p.x:0.##}, {p.y:0.##})";
        var text = go.GetComponent<Text>();
        // Newlines are escaped so every object stays on a single output line.
        if (text != null && text.text != "") line += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
        var image = go.GetComponent<Image>();
        // A disabled Image adds nothing. An enabled one with no sprite shows "-".
        if (image != null && image.enabled) line += $" image={image.sprite?.name ?? "-"} alpha={image.color.a:0.##}";
        var armature = go.GetComponent<DragonBones.UnityArmatureComponent>();
        // The last animation state is shown, with "(stopped)" appended when it is no longer
        // playing.
        if (armature != null && armature.animation.lastState != null) line += " anim=" + armature.animation.lastState.name + (armature.animation.isPlaying ? "" : " (stopped)");
        Console.WriteLine(line);
        // Children are printed in index order, one level deeper than their parent.
        for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
