/*
 * Checks the save round trip through save.bin, the clock's minute signal and an animation queue,
 * one test each, every test in its own Host and so in a fresh data folder.
 */
using System.Collections.Generic;
using System.IO;
using DordeNex.Manager;
using UnityEngine;
using Xunit;

public class FoundationTests
{
    [Fact]
    public void SaveIsWrittenAsMessagePackAndReadBackIntoPageFlags()
    {
        using var host = new Host();
        var data = DataManager.Instance;
        data.Load();
        Assert.True(File.Exists(Path.Combine(host.DataPath, "save.bin")));
        data.UserData.AddClue("3");
        data.UserData.UnlockItem("8");
        data.SaveItemMaterialWithArray(new[] { 2, -1, 5 });
        data.Save();

        var saved = data.UserData;
        data.Load();
        // Load is expected to build a new UserData from the file, so the checks below read what
        // was saved, not the object kept in memory.
        Assert.NotSame(saved, data.UserData);
        Assert.Equal(new[] { 2, -1, 5 }, data.GetItemMaterialArray());
        var flags = data.GetConvertData();
        Assert.Equal(new[] { false, false, true, false, false }, flags.clue);
        Assert.True(flags.note[5]);
        Assert.True(flags.potion[0]);
        Assert.True(flags.handbook[7]);
    }

    [Fact]
    public void ClockSendsMinuteZeroThenMinuteOneAfterSixtySeconds()
    {
        using var host = new Host();
        var minutes = new List<int>();
        TimeManager.Instance.UpdateMinSignal.AddListener(minutes.Add);
        TimeManager.Instance.StartGame();
        // After 1.1 s only minute 0 has been sent; 1.1 + 59 = 60.1 s crosses one full minute,
        // which adds 1.
        Program.Wait(1.1f);
        Assert.Equal(new[] { 0 }, minutes);
        Program.Wait(59);
        Assert.Equal(new[] { 0, 1 }, minutes);
    }

    [Fact]
    public void AnimationQueuePlaysItsNamesInOrder()
    {
        using var host = new Host();
        var armature = new GameObject("Armature").AddComponent<DragonBones.UnityArmatureComponent>();
        var queue = new AnimationQueue(armature);
        queue.Play("hurt", "idle");
        Assert.Equal("hurt", armature.animation.lastState.name);
        Program.Wait(1.2f);
        // After 1.2 s the queue has moved on to the second name and is still playing it.
        Assert.Equal("idle", armature.animation.lastState.name);
        Assert.True(armature.animation.isPlaying);
    }
}
