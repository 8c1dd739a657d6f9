/*
 * Cauldron trigger: entering opens and initialises the Refine window, and leaving exits and closes
 * it. The window is looked up by name in Update until found.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 控制坩埚的交互
/// </summary>
public class PotInteract : InteractBase
{
    [HideInInspector]
    public RefineWindow window;

    private void Update()
    {
        if (window == null)
        {
            window = WindowsManager.WM.windowList["Refine"].GetComponent<RefineWindow>();
        }
    }


    public override void EnterTrigger(Collider2D other)
    {
        
        window.Open(false);
        window.WindowInit();
    }

    public override void ExitTrigger(Collider2D other)
    {
        window.WindowExit();
        window.Close(false);
    }


}
