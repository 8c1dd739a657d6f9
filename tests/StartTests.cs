/*
 * Runs the start screen: a first New Game goes through Interview to RoomMap, creates the save and
 * shows the tutorial box, while a second goes straight to RoomMap; Quit requests an app quit.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameGoesThroughTheIntroOnceThenStraightToTheHouse()
    {
        using var host = new Host();
        Assert.Contains("[audio] play 启动界面", host.Output());
        host.Do("click NewGame", "wait 5");
        var first = host.Output();
        Assert.Contains("[scene] Interview", first);
        Assert.Contains("[scene] RoomMap", first);
        Assert.Contains("Start Game", first);
        Assert.True(File.Exists(Path.Combine(host.DataPath, "save.bin")));
        Assert.Contains("1.推动水晶球控制移动", Host.Find("MsgBox/Text").GetComponent<UnityEngine.UI.Text>().text);

        host.Do("click Confirm", "wait 1");
        Assert.Null(Host.Find("MsgBox"));

        // Back on Start, the second New Game skips Interview and shows no tutorial box.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
        host.Do("frames 2", "click NewGame", "wait 2");
        var second = host.Output();
        Assert.DoesNotContain("[scene] Interview", second);
        Assert.Contains("[scene] RoomMap", second);
        Assert.Null(Host.Find("MsgBox"));
    }

    [Fact]
    public void QuitQuits()
    {
        using var host = new Host();
        host.Do("click Quit");
        Assert.Contains("[app] quit", host.Output());
        Assert.True(UnityEngine.Engine.QuitRequested);
    }
}
