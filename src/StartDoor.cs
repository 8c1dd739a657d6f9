/*
 * Door that only moves to its room once the NoteBook window reports isShow; otherwise it shows a
 * blocking prompt.
 */
using UnityEngine;

public class StartDoor : DoorInteract
{
    /// <summary>
    /// 只有笔记本已显示时才允许传送
    /// </summary>
    public override void ToRoom()
    {
        if (WindowsManager.WM.windowList["NoteBook"].GetComponent<NoteBookWindow>().isShow)
        {
            base.ToRoom();
        }
        else
        {
            WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("你感受到一股强大的阻力");
        }
    }
}
