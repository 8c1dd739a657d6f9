/*
 * Covers the run's timeline and its end states: the clock's events up to death at six minutes,
 * hearts lost and regained, death and restart, the ending, the menu and the save carried between
 * launches. Tests set most states up directly, drinking potions through Use, moving rooms with
 * RoomMgr and waiting in game seconds, then read UI components, the printed log and the reloaded
 * save. Relaunch starts the program again on the same data folder, which is how one launch's save
 * reaches the next.
 */
using System.IO;
using DordeNex.Manager;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs of time, life and the save: clock, health, death and restart, win, menu, save data, public calls.</summary>
public class LifeTests
{
    /// <summary>
    /// Adds the potion and clicks slot 0, so it relies on the new potion landing in that first
    /// slot.
    /// </summary>
    static void Use(Host host, int potion)
    {
        Host.Window<PotionBagSlotWindow>("Potion").AddItem(InfoMap.Instance.GetPotion(potion));
        host.Do("click Potion/Slot0/Item", "frames 1");
    }

    [Fact]
    public void TheClockShakesChangesTheMusicMovesTheDoorAndKillsAtSix()
    {
        // Seeding Unity's random before the host starts makes the spore choices checked below
        // repeat from run to run.
        UnityEngine.Random.InitState(1);
        using var host = new Host().InRoomMap();
        host.StandAt("NoteBookItem").DoubleTap().Do("wait 3");
        RoomMgr.Instance.ChangeRoom(0, 8);
        var door = Host.Find("StrangeDoor").transform;
        var player = PlayerCtrl.Instance.transform;
        var camera = Host.Find("Camera").transform;
        // Subtracting NowSec waits up to game second 119, however much time the setup used.
        Program.Wait(119 - DordeNex.Manager.TimeManager.Instance.NowSec());
        Assert.Equal(1630, door.position.x);
        float shake = 0;
        // Over 30 frames the largest vertical gap between camera and player measures the shake.
        for (int i = 0; i < 30; i++)
        {
            Program.Frames(1);
            shake = Mathf.Max(shake, Mathf.Abs(camera.position.y - player.position.y));
        }
        Assert.True(shake > 0.01f);
        Assert.Contains("[audio] play BGM", host.Output());
        // Contains takes the dialog text as the substring, so any part of that line passes; the
        // non-empty check stops an empty text from passing trivially.
        Assert.NotEqual("", Host.Get<Text>("Dialog/Text").text);
        Assert.Contains(Host.Get<Text>("Dialog/Text").text, "等等，你感受到了吗？这样的震动是什么意思？有没有闻到奇怪的味道？咦，没有鼻子的好像是我吧？你的家还真是“别致”呢。");
        Assert.NotEqual(1630, door.position.x);
        // One spore grows at each of minutes 0 and 1 and at the entry, each a different one.
        Assert.Equal("BBB", Host.Anim("Spore1") + Host.Anim("Spore2") + Host.Anim("Spore3"));

        // The waits add up to 119 + 120 + 121 = 360 s, six minutes, by which time the poison is
        // partly faded in and control is locked; 3 s more and the witch is dead.
        host.Do("wait 120");
        Assert.True(Host.Get<Image>("PoisonMask").enabled);
        host.Do("wait 121");
        Assert.InRange(Host.Get<Image>("Poison").color.a, 0.1f, 0.9f);
        Assert.False(WindowsManager.WM.ctrlAllow);
        host.Do("wait 3");
        Assert.True(PlayerCtrl.Instance.isDead);
    }

    [Fact]
    public void HeartsGoWithAFlashComeBackAndTheLastOneSpeaks()
    {
        using var host = new Host().InRoomMap();
        host.StandAt("NoteBookItem").DoubleTap().Do("wait 3");
        // Potion 103 takes two hearts, so Heart3 and Heart2 play hurt and the Shadow image flashes
        // red.
        Use(host, 103);
        Assert.Equal("hurt", Host.Anim("Heart3"));
        Assert.Equal("hurt", Host.Anim("Heart2"));
        host.Do("wait 0.3");
        Assert.True(Host.Get<Image>("Shadow").color.r > 0.2f);
        Use(host, 104);
        Assert.Equal("regen", Host.Anim("Heart2"));
        Assert.Equal(4, PlayerCtrl.Instance.life);
        // Three CostHealth uses take life from 4 to 1, and the last heart is expected to bring
        // Dialog 30 within 4 s.
        host.StandAt("CostHealth").Do("wait 3");
        for (int i = 0; i < 3; i++) host.DoubleTap().Do("wait 1");
        Assert.Equal(1, PlayerCtrl.Instance.life);
        host.Do("wait 4");
        // The dialog may be printed or still on screen, so both are searched together.
        Assert.Contains("Dialog 30", host.Output() + Host.Get<Text>("Dialog/Text").text);
        host.DoubleTap().Do("frames 1");
        Assert.True(PlayerCtrl.Instance.isDead);
    }

    [Fact]
    public void DeathBreaksTheMirrorAndRestartsTheRunWithEmptySlots()
    {
        using var host = new Host().InRoomMap();
        Host.Window<PotionBagSlotWindow>("Bag").AddItem(InfoMap.Instance.GetMaterial(2));
        // Key X kills the witch while she is running with the bag open.
        host.Do("stick 1 0", "wait 2", "click BagButton", "wait 0.5", "key X", "frames 1");
        Assert.Equal("dead", Host.Anim("Player/Witch"));
        Assert.Equal(0, JoystickMgr.Instance.joystick.Horizontal);
        Assert.False(Host.Window<PotionBagSlotWindow>("Bag").open && Host.Find("Bag").transform.position.y == -300);
        // At 2.1 s the start music stops, the restart count is 1 and the clock has ended; 1.2 s
        // later the break sound plays and the run starts again at the origin with 4 life, an empty
        // bag and the clock at 0.
        host.Do("wait 2.1");
        var died = host.Output();
        Assert.Contains("[audio] stop 启动界面", died);
        Assert.Equal(1, DataManager.Instance.GetRestartCount());
        Assert.True(DordeNex.Manager.TimeManager.Instance.IsEnded);
        host.Do("wait 1.2");
        var restarted = host.Output();
        Assert.Contains("[audio] play 破碎", restarted);
        Assert.Contains("Start Game", restarted);
        Assert.Equal(Vector3.zero, PlayerCtrl.Instance.transform.position);
        Assert.Equal(4, PlayerCtrl.Instance.life);
        Assert.False(PlayerCtrl.Instance.isDead);
        Assert.Null(Host.Window<PotionBagSlotWindow>("Bag").itemList[0].itemInfo);
        Assert.Equal(0, DordeNex.Manager.TimeManager.Instance.NowSec());

        // Dying in a time stop with a potion held puts the potion back and lets time go on.
        var potion = Host.Window<PotionBagSlotWindow>("Potion");
        potion.AddItem(InfoMap.Instance.GetPotion(102));
        // The Start, Node1, Node2, Node3 trace stops time before the potion is dragged.
        host.Do("wait 1.5", "begindrag WandButton", "enter Points/Start", "enter Points/Node1", "enter Points/Node2", "enter Points/Node3", "enddrag WandButton", "frames 2");
        // Dying mid-drag puts the potion back under Slot0, and 3.3 s later time resumes.
        host.Do("click PotionButton", "wait 0.5", "begindrag Potion/Slot0/Item", "key X", "enddrag Potion/Slot0/Item");
        Assert.Equal("Slot0", potion.itemList[0].transform.parent.name);
        host.Output();
        host.Do("wait 3.3");
        Assert.Contains("Resume time With Command", host.Output());
    }

    [Fact]
    public void TheCoreTakesTheWitchOnlyAfterTwoPoisonsAndTheEndLeadsBackToStart()
    {
        using var host = new Host().InRoomMap();
        RoomMgr.Instance.ChangeRoom(0, 8);
        host.Do("wait 299").StandAt("Star");
        // Standing at Star, the trace Start, Node1, Node4, Node6 opens the core door.
        host.Do("begindrag WandButton", "enter Points/Start", "enter Points/Node1", "enter Points/Node4", "enter Points/Node6", "enddrag WandButton", "frames 1");
        Assert.Equal("核心之门已开启", Host.Float());
        host.Do("wait 1.5").DoubleTap().Do("frames 1");
        Assert.Equal("你还不够资格", Host.Float());
        // The core refuses at first; potion 103 twice, with 104 between, makes it accept.
        Use(host, 103);
        Use(host, 104);
        Use(host, 103);
        host.Do("wait 1.5").DoubleTap().Do("frames 1");
        Assert.Equal("香柏树接受了你", Host.Float());
        // Acceptance locks control, fades EndImage in over 3 s and loads End 1.1 s later; clicking
        // EndScene goes back to Start.
        Assert.False(WindowsManager.WM.ctrlAllow);
        host.Do("wait 3");
        Assert.True(Host.Get<Image>("EndImage").color.a > 0.4f);
        host.Do("wait 1.1");
        Assert.Contains("[scene] End", host.Output());
        host.Do("frames 1", "click EndScene", "frames 1");
        Assert.Contains("[scene] Start", host.Output());
    }

    [Fact]
    public void TheMenuSavesAndQuitsOrResetsOrCancels()
    {
        using var host = new Host().InRoomMap();
        host.StandAt("PickClue").DoubleTap();
        Host.Window<PotionBagSlotWindow>("Potion").AddItem(InfoMap.Instance.GetPotion(102));
        host.Do("click MenuExit", "wait 0.5");
        Assert.Equal("确定要退出游戏吗？", Host.Get<Text>("MenuPrompt/Text").text);
        host.Do("click MenuCancel", "frames 1");
        Assert.False(Host.Window<MenuPrompt>("MenuPrompt").open);
        Assert.False(UnityEngine.Engine.QuitRequested);

        // OK saves before quitting: the reloaded potion array holds 102 in the first of three
        // slots, with -1 marking the empty ones.
        host.Do("click MenuExit", "wait 0.5", "click MenuOK");
        Assert.True(UnityEngine.Engine.QuitRequested);
        DataManager.Instance.Load();
        Assert.Equal(new[] { 102, -1, -1 }, DataManager.Instance.GetItemPotionArray());

        // Reset on a relaunched game clears the save and quits, leaving no clues and an empty
        // potion array.
        host.Relaunch().InRoomMap().Do("click MenuReset", "wait 0.5");
        Assert.Equal("确定要清除存档吗？", Host.Get<Text>("MenuPrompt/Text").text);
        host.Do("click MenuOK");
        Assert.Contains("[app] quit", host.Output());
        DataManager.Instance.Load();
        Assert.Empty(DataManager.Instance.UserData.ClueData);
        Assert.Empty(DataManager.Instance.GetItemPotionArray());
        // The shorter save leaves nothing of the longer one behind.
        Assert.Equal(MessagePack.MessagePackSerializer.Serialize(DataManager.Instance.UserData), File.ReadAllBytes(Path.Combine(host.DataPath, "save.bin")));
    }

    [Fact]
    public void WhatOneRunSavesTheNextRunReads()
    {
        using var host = new Host().InRoomMap();
        // Notebook, clue and the first door trip give Dialog 9; key X then kills the witch, and
        // the exit saves that run.
        host.StandAt("NoteBookItem").DoubleTap().Do("wait 1").StandAt("PickClue").DoubleTap().Do("wait 1");
        host.StandAt("StartDoor").DoubleTap().Do("wait 4");
        Assert.Equal("Dialog 9", Host.Get<Text>("Dialog/Text").text);
        host.Do("key X", "wait 4", "click MenuExit", "wait 0.5", "click MenuOK");

        // The next launch reads the clue as unlocked and the restart count as 1, so the notebook
        // says Dialog 32 and the door no longer shows Dialog 9.
        host.Relaunch().InRoomMap();
        Assert.False(Host.Window<NoteBookWindow>("NoteBook").pages[TabType.Clue].notes[0].locked);
        Assert.Equal(1, DataManager.Instance.GetRestartCount());
        host.StandAt("NoteBookItem").DoubleTap().Do("wait 0.5");
        Assert.Equal("Dialog 32", Host.Get<Text>("Dialog/Text").text);
        host.Do("wait 4").StandAt("StartDoor").DoubleTap().Do("wait 4");
        Assert.DoesNotContain("Dialog 9", Host.Get<Text>("Dialog/Text").text);
    }

    [Fact]
    public void ThePublicCallsShowTheirBubblePromptAndButtons()
    {
        using var host = new Host().InRoomMap();
        // InitDialog then OpenDialog puts a Clock bubble under World at (-8, 1, 0), and it is gone
        // after 3.1 s.
        host.Do("click InitDialog", "click OpenDialog", "frames 1");
        var bubble = Host.Find("World/Dialog:Clock");
        Assert.Equal("Tick tock", bubble.GetComponentInChildren<Text>().text);
        Assert.Equal(new Vector3(-8, 1, 0), bubble.transform.position);
        host.Do("wait 3.1");
        Assert.Null(Host.Find("World/Dialog:Clock"));

        // The interact prompt enables Mask, and its Tool2 button prints Clicked Btn.
        host.Do("click OpenInteractPrompt", "frames 1");
        Assert.Equal("Interact prompt", Host.Get<Text>("InteractPrompt/Text").text);
        Assert.True(Host.Get<Image>("Mask").enabled);
        host.Do("click Tool2");
        Assert.Contains("Clicked Btn", host.Output());

        // Going to room 8 and back both plays and stops the same sound.
        RoomMgr.Instance.ChangeRoom(0, 8);
        RoomMgr.Instance.ChangeRoom(8, 0);
        var audio = host.Output();
        Assert.Contains("[audio] play 庭院白噪音", audio);
        Assert.Contains("[audio] stop 庭院白噪音", audio);
    }
}
