/*
 * Each interaction press in range shows a prompt with 6 minus the TimeManager's current minute,
 * followed by "min".
 */
using UnityEngine;
using UnityEngine.Events;

public class Clock : InteractBase
{
    public override void EnterTrigger(Collider2D other)
    {
        base.EnterTrigger(other);
        JoystickMgr.Instance.curEvents.AddListener(() => {
            WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open(
                $"{6 - Singleton<DordeNex.Manager.TimeManager>.Instance.NowMin()} min");
        });
    }
}
