/*
 * Drives the house through Host as a player would. Each test enters RoomMap, places the witch with
 * StandAt and acts with double taps, stick moves, clicks and drags, then checks positions,
 * animations, prompts, windows and the printed log. Host.Output clears what it returns, so a check
 * on it sees only what was printed since the previous call. Items are put straight into the bag or
 * potion window when a test needs them without walking to them.
 */
using DordeNex.Manager;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs in the house: moving, interacting, picking up, doors, locked things, messages, bag and potions.</summary>
public class HouseTests
{
    [Fact]
    public void TheStickRunsOrWalksFacingItsWayAndTheCameraFollowsAndZooms()
    {
        using var host = new Host().InRoomMap();
        var player = PlayerCtrl.Instance;
        var camera = Host.Get<Camera>("Camera");
        // Full stick counts as a run; the position range bounds the distance covered in that
        // second.
        host.Do("stick 1 0", "wait 1");
        Assert.InRange(player.transform.position.x, 4.5f, 5.1f);
        Assert.True(player.transform.localScale.x > 0);
        Assert.Equal(MoveState.Run, player.moveState);
        Assert.Equal("walk", Host.Anim("Player/Witch"));
        // Moving right, the camera trails the player by at most 0.3 units, and running widens the
        // view above 5.5.
        Assert.InRange(camera.transform.position.x, player.transform.position.x - 0.3f, player.transform.position.x);
        Assert.True(camera.orthographicSize > 5.5f);

        host.Do("stick -0.5 0", "wait 1");
        Assert.Equal(MoveState.Walk, player.moveState);
        // Half stick walks: this range sits 3 below the run range (4.5 − 3 = 1.5, 5.1 − 3 = 2.1),
        // and the negative scale means she turned left.
        Assert.InRange(player.transform.position.x, 1.5f, 2.1f);
        Assert.True(player.transform.localScale.x < 0);

        host.Do("stick 0 0", "wait 1");
        Assert.Equal("idle", Host.Anim("Player/Witch"));
        // At rest the zoom goes back to 5, compared to two decimal places.
        Assert.Equal(5, camera.orthographicSize, 2);
    }

    [Fact]
    public void ADoubleTapInsideATriggerRunsTheObjectAndASingleTapDoesNot()
    {
        using var host = new Host().InRoomMap();
        host.StandAt("PickClue");
        // Stepping into a trigger switches the joystick armature to Switch_1, and leaving one
        // later restores normal.
        Assert.Equal("Switch_1", Host.Anim("JoystickArmature"));
        // Two taps 0.5 s apart fall outside the double-tap time, unlike DoubleTap's two frames, so
        // nothing is picked up.
        host.Do("down Joystick", "wait 0.5", "down Joystick", "wait 0.5");
        Assert.DoesNotContain("Get item", host.Output());
        host.DoubleTap();
        Assert.Contains("Get item Clue - 1", host.Output());
        host.StandAt("Clock").Do("wait 1", "stick 1 0", "wait 0.5", "stick 0 0");
        Assert.Equal("normal", Host.Anim("JoystickArmature"));

        // Walking out of one object after stepping into the next leaves the next one usable.
        Host.Find("PickMaterial2").transform.position = Host.Find("PickMaterial1").transform.position + new Vector3(2, 0, 0);
        // The stick carries the witch from PickMaterial1 into PickMaterial2, two units on, before
        // the double tap.
        host.StandAt("PickMaterial1").Do("wait 1", "stick 1 0", "wait 0.4", "stick 0 0").DoubleTap();
        Assert.Contains("Get item Item - 2", host.Output());
    }

    [Fact]
    public void PickingUpUnlocksEntriesFillsTheBagAndIsSaved()
    {
        using var host = new Host().InRoomMap();
        host.StandAt("PickRecipe").DoubleTap().Do("wait 0.5");
        Assert.Equal("获得配方", Host.Get<Text>("AbtainPrompt/Text").text);
        Assert.False(Host.Window<NoteBookWindow>("NoteBook").pages[TabType.Recipe].notes[1].locked);
        // A second double tap on the emptied recipe pickup only floats a prompt.
        host.DoubleTap().Do("wait 0.3");
        Assert.Equal("什么都没有", Host.Float());

        host.StandAt("PickMaterial2").DoubleTap().Do("wait 0.5");
        Assert.Equal("获得Material2", Host.Get<Text>("ItemAbtainPrompt/Text").text);
        Assert.Equal("Material2", Host.Window<PotionBagSlotWindow>("Bag").itemList[0].itemInfo.itemName);
        Assert.False(Host.Window<NoteBookWindow>("NoteBook").pages[TabType.HandBook].notes[1].locked);
        // Reloading from disk shows the pickup was written to save.bin, not only kept in memory.
        DataManager.Instance.Load();
        Assert.Contains("2", DataManager.Instance.UserData.PotionData);
        Assert.Contains("2", DataManager.Instance.UserData.UnlockedItem);

        var bag = Host.Window<PotionBagSlotWindow>("Bag");
        // Material2 plus the five materials 3 to 7 make six items, enough to fill the bag, so
        // PickMaterial8 is refused and stays interactable.
        for (int i = 3; i <= 7; i++) bag.AddItem(InfoMap.Instance.GetMaterial(i));
        host.StandAt("PickMaterial8").DoubleTap().Do("wait 0.3");
        Assert.Equal("背包满了", Host.Float());
        Assert.True(Host.Get<ItemInteract>("PickMaterial8").canInteract);
    }

    [Fact]
    public void DoorsNeedTheNotebookOrTheKeyAndAHidingDoorShowsBeforeItTravels()
    {
        using var host = new Host().InRoomMap();
        host.StandAt("StartDoor").DoubleTap().Do("wait 0.3");
        Assert.Equal("你感受到一股强大的阻力", Host.Float());
        // Once the notebook is picked up, the same door starts a fade on TransitionMask before the
        // move.
        host.StandAt("NoteBookItem").DoubleTap().Do("wait 1").StandAt("StartDoor").DoubleTap().Do("wait 0.3");
        Assert.True(Host.Get<Image>("TransitionMask").color.a > 0);
        // After 3 s the trip is over: door sound, player at HallToBedroom/IdlePos, room 1, Dialog
        // 9 and a diary talk record of "1".
        host.Do("wait 3");
        Assert.Contains("[audio] play Door1", host.Output());
        Assert.Equal(Host.Find("HallToBedroom/IdlePos").transform.position, PlayerCtrl.Instance.transform.position);
        Assert.Equal(1, RoomMgr.Instance.curRoom.id);
        Assert.Equal("Dialog 9", Host.Get<Text>("Dialog/Text").text);
        Assert.Contains("1", DataManager.Instance.GetDiaryTalkRecord());

        host.StandAt("CellarDoor").DoubleTap().Do("wait 0.3");
        Assert.Equal("门锁住了...", Host.Float());
        // Adding material 201 to the bag lets the cellar door unlock on the next double tap, and a
        // second later the room is 4.
        Host.Window<PotionBagSlotWindow>("Bag").AddItem(InfoMap.Instance.GetMaterial(201));
        host.DoubleTap().Do("wait 0.3");
        Assert.Equal("门已解锁", Host.Float());
        host.Do("wait 1");
        Assert.Equal(4, RoomMgr.Instance.curRoom.id);

        // The hiding door's sprite does not exist until the first double tap, which only shows it;
        // a second double tap a second later travels to room 6.
        host.StandAt("HidingDoor");
        Assert.Null(Host.Find("HidingDoor/HidingDoorSprite"));
        host.DoubleTap().Do("wait 0.1");
        Assert.NotNull(Host.Find("HidingDoor/HidingDoorSprite"));
        Assert.NotEqual(6, RoomMgr.Instance.curRoom.id);
        host.Do("wait 1").DoubleTap().Do("wait 1");
        Assert.Equal(6, RoomMgr.Instance.curRoom.id);
    }

    [Fact]
    public void TheBoxNeedsTheKeyTheAltarAndTheCostTakeHeartsAndTheClockTellsTheTime()
    {
        using var host = new Host().InRoomMap();
        host.StandAt("Clock").DoubleTap().Do("wait 0.1");
        Assert.Equal("6 min", Host.Float());
        host.StandAt("LockedBox").DoubleTap().Do("wait 0.1");
        Assert.Equal("盒子锁住了...", Host.Float());
        var bag = Host.Window<PotionBagSlotWindow>("Bag");
        bag.AddItem(InfoMap.Instance.GetMaterial(201));
        host.DoubleTap().Do("wait 0.1");
        Assert.Equal("盒子已解锁", Host.Float());
        Assert.Contains("Get item Clue - 2", host.Output());

        host.StandAt("Altar").DoubleTap().Do("wait 0.1");
        Assert.Contains("Get item Item - 5", host.Output());
        // The altar leaves life at 3 and puts Material5 in bag slot 1, after material 201.
        Assert.Equal(3, PlayerCtrl.Instance.life);
        Assert.Equal("Material5", bag.itemList[1].itemInfo.itemName);
        // Two items plus four Material1 fill all six slots, so the next altar use is refused
        // before any heart is taken and life stays 3.
        for (int i = 0; i < 4; i++) bag.AddItem(InfoMap.Instance.GetMaterial(1));
        host.Do("wait 1").DoubleTap().Do("wait 0.1");
        Assert.Equal("背包满了", Host.Float());
        Assert.Equal(3, PlayerCtrl.Instance.life);

        // Each CostHealth use takes one heart: 3 to 2 with clue 3, then 2 to 1 with the output
        // dropped, then 1 to 0 with no item given.
        host.StandAt("CostHealth").DoubleTap().Do("wait 1");
        Assert.Contains("Get item Clue - 3", host.Output());
        Assert.Equal(2, PlayerCtrl.Instance.life);
        host.DoubleTap().Do("wait 1").Output();
        host.DoubleTap().Do("wait 1");
        Assert.Equal(0, PlayerCtrl.Instance.life);
        Assert.DoesNotContain("Get item", host.Output());
    }

    [Fact]
    public void MessageBoxesShowAndCloseAndTheBoneMakesTheNotebookSpeak()
    {
        using var host = new Host().InRoomMap();
        host.StandAt("Letter").DoubleTap().Do("wait 1");
        Assert.Equal("An old letter", Host.Get<Text>("MsgBox/Text").text);
        // An open message box locks control until Confirm closes it.
        Assert.False(WindowsManager.WM.ctrlAllow);
        host.Do("click Confirm", "wait 1");
        Assert.Null(Host.Find("MsgBox"));
        Assert.True(WindowsManager.WM.ctrlAllow);

        // With the notebook taken, using the bone and confirming its box makes the notebook say
        // Dialog 21.
        host.StandAt("NoteBookItem").DoubleTap().Do("wait 3").StandAt("Bone").DoubleTap().Do("wait 1", "click Confirm", "wait 0.5");
        Assert.Equal("Dialog 21", Host.Get<Text>("Dialog/Text").text);

        host.Do("click Sample", "wait 1");
        Assert.Equal("TESTTTTTT", Host.Get<Text>("MsgBox/Text").text);
        Assert.Null(Host.Find("MsgBox/Cancel"));
        host.Do("click Confirm", "wait 1");

        host.StandAt("UnicornNPC/Interact").DoubleTap().Do("wait 1");
        Assert.Equal("要和独角兽赛跑吗？", Host.Get<Text>("MsgBox/Text").text);
        // Cancel on the race question closes the box and leaves the player out of the race.
        host.Do("click Cancel", "wait 1");
        Assert.Null(Host.Find("MsgBox"));
        Assert.False(GameRootViewModel().IsInRacing);
    }

    /// <summary>
    /// Reads the player data from the game root's model, where the racing flag is kept.
    /// </summary>
    static DordeNex.Data.PlayerVO GameRootViewModel() =>
        DordeNex.MVCS.GameRootView.Instance.GetModel<DordeNex.MVCS.IGameModel>().playerVO;

    [Fact]
    public void TheBagAndPotionWindowsOpenSwapDiscardAndUse()
    {
        using var host = new Host().InRoomMap();
        var bag = Host.Window<PotionBagSlotWindow>("Bag");
        var potion = Host.Window<PotionBagSlotWindow>("Potion");
        bag.AddItem(InfoMap.Instance.GetMaterial(1));
        bag.AddItem(InfoMap.Instance.GetMaterial(2));
        host.Do("click BagButton", "wait 0.5");
        Assert.Contains("[audio] play 打开背包", host.Output());
        Assert.Equal(new Vector2(0, -300), (Vector2)bag.transform.position);
        // Dropping slot 0 on slot 1 swaps them; a drag that then ends over nothing asks to discard
        // what was dragged, now Material1 in slot 1.
        host.Do("begindrag Bag/Slot0/Item", "enddrag Bag/Slot0/Item Bag/Slot1/Item");
        Assert.Equal("Material2", bag.itemList[0].itemInfo.itemName);
        host.Do("begindrag Bag/Slot1/Item", "enddrag Bag/Slot1/Item", "frames 1");
        Assert.Equal("确定要销毁Material1吗？", Host.Get<Text>("DiscardPrompt/Text").text);
        host.Do("click DiscardOK");
        Assert.Null(bag.itemList[1].itemInfo);
        // A drag refused while a box locks input drops nothing when it ends.
        host.StandAt("Letter").DoubleTap().Do("wait 1", "begindrag Bag/Slot0/Item", "click Confirm", "wait 1", "enddrag Bag/Slot0/Item", "frames 1");
        Assert.False(Host.Window<DiscardPrompt>("DiscardPrompt").open);

        // Potions 103, 104 and 102 take slots 0, 1 and 2: 103 takes life to 2, 104 brings it back
        // to 4, and 102 shows HiddenMark for under ten seconds.
        foreach (var id in new[] { 103, 104, 102 }) potion.AddItem(InfoMap.Instance.GetPotion(id));
        host.Do("click PotionButton", "wait 0.5");
        Assert.False(bag.open);
        Assert.True(potion.open);
        host.Do("click Potion/Slot0/Item", "frames 1");
        Assert.Equal(2, PlayerCtrl.Instance.life);
        host.Do("click Potion/Slot1/Item", "frames 1");
        Assert.Equal(4, PlayerCtrl.Instance.life);
        host.Do("click Potion/Slot2/Item", "frames 2");
        Assert.NotNull(Host.Find("HiddenMark"));
        host.Do("wait 10");
        Assert.Null(Host.Find("HiddenMark"));

        // The fake potion has no effect, and 101 fails with no mimic target nearby, leaving the
        // witch form.
        potion.AddItem(InfoMap.Instance.fakePotion);
        potion.AddItem(InfoMap.Instance.GetPotion(101));
        host.Do("click Potion/Slot0/Item", "frames 1");
        Assert.Equal("没有效果......", Host.Float());
        host.Do("click Potion/Slot1/Item", "frames 1");
        Assert.Equal("附近没有可以拟态的东西", Host.Float());
        Assert.Equal(Form.Witch, PlayerCtrl.Instance.curFormID);

        potion.AddItem(InfoMap.Instance.GetPotion(101));
        // After the move to room 3 the same potion turns the witch into the bookcase.
        RoomMgr.Instance.ChangeRoom(0, 3);
        host.Do("click PotionButton", "wait 0.5", "click Potion/Slot0/Item", "frames 2");
        Assert.Equal(Form.Bookcase, PlayerCtrl.Instance.curFormID);
        // While transformed, the bag and the wand are refused with prompts, and the form is gone
        // within ten seconds.
        host.Do("click BagButton", "frames 1");
        Assert.Equal("变身状态无法打开物品栏", Host.Float());
        host.Do("begindrag WandButton", "frames 1");
        Assert.Equal("变身状态无法施法", Host.Float());
        host.Do("wait 10");
        Assert.Equal(Form.Witch, PlayerCtrl.Instance.curFormID);
    }
}
