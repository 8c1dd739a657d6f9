/*
 * Trigger for the door to the core. Entering shows the joystick interact control and hooks
 * FinalInteract onto its events, and leaving unhooks everything. An "Enter" signal while inside,
 * once NowMin is above 4, sets magicOK, shows a prompt and plays the yard heart clip. Interacting
 * after that calls EnterTheCore.
 */
using UnityEngine;
using UnityEngine.Events;
using DordeNex.Manager;

public class StarInteract : InteractBase
{
    public Yard yard;
    public bool  magicOK;
    

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("Enter Trigger:" + transform.name);
            isInArea = true;
            JoystickMgr.Instance.ChangeInteractable(true, magicOK ? false : true);
            JoystickMgr.Instance.curEvents = events;
            JoystickMgr.Instance.curEvents.AddListener(FinalInteract);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("Exit Trigger:" + transform.name);
            isInArea = false;
            // Interactable is turned off only when the joystick still holds these events, so
            // another trigger entered meanwhile keeps its control; listeners are cleared either
            // way.
            if (JoystickMgr.Instance.curEvents == events)
                JoystickMgr.Instance.ChangeInteractable(false, false);
            events.RemoveAllListeners();
        }
    }

    protected override void Start()
    {
        base.Start();

        SignalPoster.SP.AddListener("Enter", () =>
        {
            if(isInArea && TimeManager.Instance.NowMin() > 4)
            {
                JoystickMgr.Instance.ChangeInteractable(true, false);
                magicOK = true;
                WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("核心之门已开启");
                yard.heartQueue.Play("AB","B");
            }
        });
    }

    public void FinalInteract()
    {
        if (magicOK)
        {
            yard.EnterTheCore();
        }
    }
}
