using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 解锁界面内容
/// </summary>
public class P_Content : PageBase
{
    public Text text;

    /// <summary>
    /// 设置界面内容
    /// </summary>
    /// <param name="content"></param>
    public void SetContent(string content)
    {
        // Called by NoteCtrl when an unlocked entry is clicked.
        text.text = content;
    }
}
