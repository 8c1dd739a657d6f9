/*
 * Checks smaller rules in RoomMap: magic points readying in order, locked notebook entries, the
 * tab sound, the bag restored at launch and a refine slot facing a full bag.
 */
using System.Linq;
using System.Text.RegularExpressions;
using DordeNex.Manager;
using UnityEngine.UI;
using Xunit;

public class SlipTests
{
    [Fact]
    public void APointReadiedByItsParentCanBeActivated()
    {
        using var host = new Host().InRoomMap();
        // Entering P0 readies P1, so entering P1 activates it while P2 sleeps and Final waits in
        // StandBy.
        host.Do("enter P0", "enter P1");
        Assert.Equal(MagicPointState.Active, Host.Get<MagicPoint>("P1").curState);
        Assert.Equal(MagicPointState.Sleep, Host.Get<MagicPoint>("P2").curState);
        Assert.Equal(MagicPointState.StandBy, Host.Get<MagicPoint>("Final").curState);
    }

    [Fact]
    public void ClicksOnLockedNotebookEntriesDoNothing()
    {
        using var host = new Host().InRoomMap();
        // Clue1 is still locked here, so clicking it opens no content page.
        host.StandAt("NoteBookItem").DoubleTap().Do("wait 1", "click NoteBookButton", "wait 1", "click Clue1", "wait 0.5");
        var noteBook = Host.Window<NoteBookWindow>("NoteBook");
        Assert.False(noteBook.isContent);

        // Closing the notebook, picking up the clue and reopening it marks Clue1 with a red dot,
        // which the first click on it removes.
        host.Do("click NoteBookButton", "wait 1").StandAt("PickClue").DoubleTap().Do("wait 3", "click NoteBookButton", "wait 1");
        Assert.NotNull(Host.Find("Clue1/RedDot"));
        host.Do("click Clue1", "frames 2");
        Assert.True(noteBook.isContent);
        Assert.Equal("Clue content 1", noteBook.contentPage.text.text);
        Assert.Null(Host.Find("Clue1/RedDot"));
    }

    [Fact]
    public void TheTabSoundPlaysOnceForAChangeOfTab()
    {
        using var host = new Host().InRoomMap();
        host.StandAt("NoteBookItem").DoubleTap().Do("wait 1", "click NoteBookButton", "wait 1");
        host.Output();
        // Two clicks on NoteTab change the tab once, so the click sound is counted exactly once.
        host.Do("wait 1", "click NoteTab", "wait 1", "click NoteTab", "wait 1");
        Assert.Single(Regex.Matches(host.Output(), "play UI点击"));
    }

    [Fact]
    public void TheSavedBagComesBackOnTheNextLaunch()
    {
        using var host = new Host().InRoomMap();
        // The key, Material3 and the fake potion are saved on exit and read back into the same
        // slots.
        host.StandAt("PickKey").DoubleTap().Do("wait 1.5");
        host.StandAt("PickMaterial3").DoubleTap().Do("wait 3");
        Host.Window<PotionBagSlotWindow>("Potion").AddItem(InfoMap.Instance.fakePotion);
        host.Do("click MenuExit", "wait 1", "click MenuOK");
        Assert.Contains("[app] quit", host.Output());

        host.Relaunch().InRoomMap();
        var bag = Host.Window<PotionBagSlotWindow>("Bag");
        Assert.Equal("Key", bag.itemList[0].itemInfo.itemName);
        Assert.Equal("Material3", bag.itemList[1].itemInfo.itemName);
        Assert.Equal("material3", Host.Get<Image>("Bag/Slot1/Item").sprite.name);
        // Two items and four empty slots make a six-slot bag, and reading the save prints no
        // warning.
        Assert.Equal(4, bag.emptySlotNum);
        Assert.Equal("Failed", Host.Window<PotionBagSlotWindow>("Potion").itemList[0].itemInfo.itemName);
        Assert.DoesNotContain("warning", host.Output());
    }

    [Fact]
    public void ARefineSlotKeepsItsItemWhenTheBagIsFull()
    {
        using var host = new Host().InRoomMap();
        var bag = Host.Window<PotionBagSlotWindow>("Bag");
        // Six materials fill the bag, with every AddItem returning true.
        for (int i = 1; i <= 6; i++) Assert.True(bag.AddItem(InfoMap.Instance.GetMaterial(i)));
        var slot = Host.Get<RefineSlot>("Refine/Slot0/Item");
        slot.AddItem(InfoMap.Instance.GetMaterial(7));
        // Clicking the refine slot tries to return its item to the full bag; the item stays in the
        // slot and the full prompt floats.
        host.Do("click Refine/Slot0/Item", "frames 1");
        Assert.Equal("Material7", slot.itemInfo.itemName);
        Assert.Equal("栏位已满", Host.Get<Text>("FloatPrompt/Text").text);
        Assert.DoesNotContain(bag.itemList, item => item.itemInfo.itemName == "Material7");
    }
}
