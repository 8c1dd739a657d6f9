/// <summary>
/// 右键点击箱子的交互提示
/// </summary>
public class InteractPrompt : WindowBase
{
    public UnityEngine.UI.Text text;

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

    /// <summary>
    /// Sets the question text and opens the window; Switch raises the mask on open and lowers it on
    /// close.
    /// </summary>
    public void Open(string str)
    {
        text.text = str;
        base.Open(false);
    }
}
