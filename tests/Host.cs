using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example host as a player would, in a fresh data folder, and keeps what it prints.
/// </summary>
public class Host : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "witch-tests", Guid.NewGuid().ToString("N"));

    public Host()
    {
        Console.SetOut(output);
        Program.Start(DataPath);
    }

    /// <summary>Loads RoomMap (as NewGame does with a save), closes the first-launch hint and waits out the intro.</summary>
    public Host InRoomMap()
    {
        SceneManager.LoadScene("RoomMap");
        Do("wait 1.5", "click Confirm", "wait 1");
        Output();
        return this;
    }

    public Host Do(params string[] lines)
    {
        foreach (var line in lines) Program.Run(line);
        return this;
    }

    /// <summary>What was printed since the last call.</summary>
    public string Output()
    {
        var text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public static GameObject Find(string path) => GameObject.Find(path);

    public static T Get<T>(string path) => Find(path).GetComponent<T>();

    public static T Window<T>(string name) => WindowsManager.WM.windowList[name].GetComponent<T>();

    /// <summary>The floating prompt's text.</summary>
    public static string Float() => Get<UnityEngine.UI.Text>("FloatPrompt/Text").text;

    /// <summary>The current animation of the armature at path.</summary>
    public static string Anim(string path) => Get<DragonBones.UnityArmatureComponent>(path).animation.lastState.name;

    /// <summary>Puts the player on an object, as walking there would, and lets the trigger fire.</summary>
    public Host StandAt(string path)
    {
        PlayerCtrl.Instance.transform.position = Find(path).transform.position;
        Program.Frames(2);
        return this;
    }

    /// <summary>Two taps on the joystick ball within the double-tap time.</summary>
    public Host DoubleTap() => Do("down Joystick", "frames 2", "down Joystick", "frames 1");

    /// <summary>Starts the program again on the same data folder.</summary>
    public Host Relaunch()
    {
        Program.Start(DataPath);
        Output();
        return this;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
