/*
 * A room whose game reset also restores the notebook window, but only when a window keyed
 * "NoteBook" is registered.
 */
using UnityEngine;

public class Bedroom : RoomBase
{
    public NoteBookInteract notebook;
    public ImprintWitch imprintWitch;
    public override void Init()
    {
        base.Init();
    }
    public override void GameInit()
    {
        base.GameInit();
        if (WindowsManager.WM.windowList.ContainsKey("NoteBook"))
            WindowsManager.WM.windowList["NoteBook"].GetComponent<NoteBookWindow>().RestoreNoteBook();
    }

}
