/// <summary>
/// 笔记的加锁功能
/// </summary>
public class NoteCtrl : LockCtrl
{
    public string content;

    [UnityEngine.HideInInspector]
    public NoteBookWindow mainWindow;

    /// <summary>
    /// A click on an unlocked note switches the notebook to content mode with this note's text; the
    /// base call records the click for the red dot.
    /// </summary>
    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // A locked entry shows nothing.
        if (locked)
            return;
        mainWindow.isContent = true;
        mainWindow.contentPage.SetContent(content);
    }

    public override void Update()
    {
        base.Update();
        if (mainWindow == null)
        {
            // Found by the "NoteBook" key in WindowsManager when nothing has been assigned.
            mainWindow = WindowsManager.WM.windowList["NoteBook"].GetComponent<NoteBookWindow>();
        }
    }
}
