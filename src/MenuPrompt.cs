/*
 * Confirmation window for either clearing the save or quitting. OpenMenu records the choice in
 * resetFlag and sets the question, and OK closes the window, then runs the matching GameManager
 * call. Cancel only closes, and the mask is shown while the window is open.
 */
using DordeNex.Manager;

public class MenuPrompt : WindowBase
{
    public UnityEngine.UI.Text text;
    private System.Action exitEvent;
    bool resetFlag;

    protected override void Switch(bool toOpen)
    {
        base.Switch(toOpen);
        if (toOpen)
        {
            MaskMgr.Instance.SetMask();
        }
        else
        {
            MaskMgr.Instance.CloseMask();
        }
    }

    public void OpenMenu(bool reset)
    {
        resetFlag = reset;
        if (reset)
        {
            text.text = "确定要清除存档吗？";
        }
        else
        {
            text.text = "确定要退出游戏吗？";
        }
        Open(false);
    }
    public void OK()
    {
        // The window closes before the game is reset or exited.
        Close(false);
        if (resetFlag)
        {
            GameManager.Instance.ResetGame();
        }
        else
        {
            GameManager.Instance.Exit();
        }
    }

    public void Cancel()
    {
        Close(false);
        exitEvent = null;
    }
}
