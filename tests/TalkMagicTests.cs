/*
 * Tests NPC talks, the cauldron, rune magic, magic points and the notebook in RoomMap. Fill and
 * Model set up and read state directly. Casts are driven as WandButton drags that enter named
 * points, and the results are read from the log, animations, prompts and life.
 */
using DordeNex.MVCS;
using DragonBones;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs with NPCs, the cauldron, magic and the notebook.</summary>
public class TalkMagicTests
{
    /// <summary>
    /// Ids above 100 are taken as potions and the rest as materials, so Fill("Potion", 101) adds
    /// potion 101.
    /// </summary>
    static void Fill(string window, params int[] ids)
    {
        var slots = Host.Window<PotionBagSlotWindow>(window);
        foreach (var id in ids) slots.AddItem(id > 100 ? InfoMap.Instance.GetPotion(id) : InfoMap.Instance.GetMaterial(id));
    }

    static DordeNex.Data.PlayerVO Model() => GameRootView.Instance.GetModel<IGameModel>().playerVO;

    [Fact]
    public void NpcsTalkInTurnGiveTheirRewardOnceAndEndTheirWay()
    {
        using var host = new Host().InRoomMap();
        host.StandAt("Ghost/Interact").DoubleTap().Do("wait 1");
        var said = host.Output();
        Assert.Contains("------DO TALK-------", said);
        Assert.Contains("Ghost Say: Ghost line 1,Ghost line 2", said);
        Assert.Equal("Ghost line 1", Host.Get<Text>("TextDialog/Text").text);
        // The dialog's x and y are checked only through their sum, 81.
        Assert.Equal(81, Host.Find("TextDialog").transform.position.x + Host.Find("TextDialog").transform.position.y);
        host.Do("wait 6");
        Assert.Null(Host.Find("TextDialog"));
        Assert.Contains("Get item Clue - 4", host.Output());

        // Talking again after the reward makes the ghost hurt the witch instead of talking.
        host.DoubleTap().Do("wait 0.5");
        Assert.Contains("Ghost hurts you", host.Output());
        Assert.Equal(3, PlayerCtrl.Instance.life);
        Assert.Equal("hit", Host.Anim("Ghost"));
        // Two more visits each give the last line, counted twice, and no further item.
        host.Do("wait 4").DoubleTap().Do("wait 4").DoubleTap().Do("wait 4");
        var last = host.Output();
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(last, "Ghost last line").Count);
        Assert.DoesNotContain("Get item", last);

        // The cat gives its diary entry and is removed; the crow plays dead with its interact
        // collider off.
        host.StandAt("Cat/Interact").DoubleTap().Do("wait 0.5");
        Assert.Contains("Get item Diary - 2", host.Output());
        Assert.Null(Host.Find("Cat"));

        host.StandAt("Crow/Interact").DoubleTap().Do("wait 0.5");
        Assert.Equal("飞太快了，抓不住。", Host.Float());
        Assert.Equal("dead", Host.Anim("Crow"));
        Assert.False(Host.Get<UnityEngine.Collider2D>("Crow/Interact").enabled);
    }

    [Fact]
    public void TheBookcaseFormAndTheRaceChooseTheirTalks()
    {
        using var host = new Host().InRoomMap();
        RoomMgr.Instance.ChangeRoom(0, 3);
        Fill("Potion", 101);
        // In room 3, potion 101 turns the witch into the bookcase, which changes what the owl
        // says.
        host.Do("click Potion/Slot0/Item", "wait 1").StandAt("Owl/Interact").DoubleTap().Do("wait 0.5");
        Assert.Contains("Owl Say: A talking bookcase", host.Output());

        // Confirming the unicorn's question starts the race; a double tap and 5 s later the
        // lost-race line is said and racing ends.
        host.Do("wait 4").StandAt("UnicornNPC/Interact").DoubleTap().Do("wait 1", "click Confirm", "wait 1");
        Assert.True(Model().IsInRacing);
        host.DoubleTap().Do("wait 5");
        Assert.Contains("UnicornNPC Say: You lost the race", host.Output());
        Assert.False(Model().IsInRacing);
    }

    [Fact]
    public void TheCauldronBrewsTheRecipeOfItsThreeMaterials()
    {
        using var host = new Host().InRoomMap();
        Fill("Bag", 3, 1, 2);
        RoomMgr.Instance.ChangeRoom(0, 2);
        host.StandAt("Cauldron/PotInteract").Do("click BagButton", "wait 0.5");
        // Bag slots 0 to 2 hold materials 3, 1 and 2 and are dragged into refine slots 0 to 2 in
        // order.
        for (int i = 0; i < 3; i++) host.Do($"begindrag Bag/Slot{i}/Item", $"enddrag Bag/Slot{i}/Item Refine/Slot{i}/Item");
        // Clicking a filled refine slot sends its material back to bag slot 0, left free by the
        // first drag; dragging it back refills the pot, and the joystick shows Switch_1.
        host.Do("click Refine/Slot2/Item");
        Assert.Equal("Material2", Host.Window<PotionBagSlotWindow>("Bag").itemList[0].itemInfo.itemName);
        host.Do("begindrag Bag/Slot0/Item", "enddrag Bag/Slot0/Item Refine/Slot2/Item", "frames 1");
        Assert.Equal("Switch_1", Host.Anim("JoystickArmature"));

        // The brew is half done at 5 s (0.5 to one decimal); after 6 s more a double tap collects
        // the potion into potion slot 0.
        host.DoubleTap().Do("wait 5");
        Assert.Contains("[audio] play 炼药", host.Output());
        Assert.Equal(0.5f, Host.Get<Image>("ProcessBar/Fill").fillAmount, 1);
        host.Do("wait 6").DoubleTap().Do("wait 0.5");
        Assert.Equal("获得了拟态药剂", Host.Get<Text>("AbtainPrompt/Text").text);
        Assert.Equal("拟态药剂", Host.Window<PotionBagSlotWindow>("Potion").itemList[0].itemInfo.itemName);
    }

    [Fact]
    public void TracedRunesCastTheirMagicOrFail()
    {
        using var host = new Host().InRoomMap();
        host.StandAt("Imprint").Do("wait 1", "begindrag WandButton", "enter Points/Start", "enter Points/Node1", "enter Points/Node2", "enter Points/Node3");
        // Four entered points draw three path segments.
        Assert.Equal(3, Host.Find("Paths").transform.childCount);
        host.Do("enddrag WandButton", "frames 2");
        var cast = host.Output();
        // The trace casts TimeStopper, pausing the ghost's animation until time resumes 5.1 s
        // later.
        Assert.Contains("magic:TimeStopper", cast);
        Assert.Contains("Stop time With Command", cast);
        Assert.Contains("[audio] play 魔杖", cast);
        Assert.False(Host.Get<UnityArmatureComponent>("Ghost").animation.isPlaying);
        Assert.Equal(3, PlayerCtrl.Instance.life);
        host.Do("wait 5.1");
        Assert.Contains("Resume time With Command", host.Output());
        Assert.True(Host.Get<UnityArmatureComponent>("Ghost").animation.isPlaying);

        // Transformed, a drag is refused and letting go casts nothing.
        Host.Window<PotionBagSlotWindow>("Potion").AddItem(InfoMap.Instance.GetPotion(101));
        RoomMgr.Instance.ChangeRoom(0, 3);
        host.Do("click PotionButton", "wait 0.5", "click Potion/Slot0/Item", "frames 2", "begindrag WandButton", "enddrag WandButton", "frames 2");
        Assert.Equal("变身状态无法施法", Host.Float());
        Assert.DoesNotContain("Stop time", host.Output());
        // Back in room 0, waiting 10 s ends the form before the next trace.
        RoomMgr.Instance.ChangeRoom(3, 0);
        host.Do("wait 10").StandAt("Imprint");

        // Start, Node4, Node5, Node6 places ImprintWitch at y 1 and leaves life at 2; clicking the
        // wand then clears the effect.
        host.Do("begindrag WandButton", "enter Points/Start", "enter Points/Node4", "enter Points/Node5", "enter Points/Node6", "enddrag WandButton", "frames 2");
        Assert.Equal(1, Host.Find("ImprintWitch").transform.position.y);
        Assert.Equal(2, PlayerCtrl.Instance.life);
        host.Do("click WandButton", "frames 1");
        Assert.Equal("效果已清除", Host.Float());

        // A two-point trace fails, and life drops from 2 to 0.
        host.Do("wait 3", "begindrag WandButton", "enter Points/Start", "enter Points/Node4", "enddrag WandButton", "frames 1");
        Assert.Equal("什么都没发生", Host.Float());
        Assert.Equal(0, PlayerCtrl.Instance.life);
    }

    [Fact]
    public void TheMagicTreeHandsTheFinalPointToTheCaster()
    {
        using var host = new Host().InRoomMap();
        // Entering P1 after P2 leaves P1 asleep, yet Final still reaches the caster.
        host.Do("enter P0", "enter P2", "enter P1", "frames 1");
        Assert.Equal(MagicPointState.Sleep, Host.Get<MagicPoint>("P1").curState);
        host.Do("enter Final", "frames 1");
        Assert.Equal("Final point", Host.Float());
    }

    [Fact]
    public void TheNotebookIsTakenOpensOnItsTabsAndSpeaks()
    {
        using var host = new Host().InRoomMap();
        // Before the notebook is taken, a talk shows no text and the notebook armature waits in
        // BottomRecycle; picking it up moves it to BottomMgr.
        Talker.Instance.Talk(5);
        host.Do("frames 1");
        Assert.Equal("", Host.Get<Text>("Dialog/Text").text);
        Assert.NotNull(Host.Find("BottomRecycle/NoteBookArmature"));
        host.StandAt("NoteBookItem").DoubleTap().Do("wait 0.5");
        Assert.NotNull(Host.Find("BottomMgr/NoteBookArmature"));
        Assert.Equal("Dialog 3", Host.Get<Text>("Dialog/Text").text);
        // The open notebook locks the joystick until it closes; locked Recipe2 opens no content
        // page, while Recipe1 does.
        host.Do("click NoteBookButton", "wait 0.5");
        Assert.Equal(0, Host.Find("NoteBook").transform.position.y);
        Assert.False(JoystickMgr.Instance.ctrlAllow);
        host.Do("click RecipeTab", "frames 2");
        Assert.NotNull(Host.Find("NoteBook/Recipe"));
        Assert.Null(Host.Find("NoteBook/Clue"));
        host.Do("click Recipe2", "frames 1");
        Assert.Null(Host.Find("NoteBook/Content"));
        host.Do("click Recipe1", "frames 1");
        Assert.Equal("Recipe content 1", Host.Get<Text>("NoteBook/Content/Text").text);
        host.Do("click NoteBookButton", "wait 0.5");
        Assert.True(JoystickMgr.Instance.ctrlAllow);
    }
}
