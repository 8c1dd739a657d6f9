/*
 * Shows a single-button message box with Desc when the player presses, unless time was paused on
 * entry. The confirm action depends on SpEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using DordeNex.MVCS;

public class MessageInteract : InteractBase
{
    
    public string Desc;
    public AfterMsgInfoInteract SpEvent;

    [Inject] public DordeNex.MVCS.ShowMessageBoxSignal showMsgBox { get; set; }

    private bool IsInInteracting{ get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();
        IsInInteracting = false;
    }

    public override void EnterTrigger(Collider2D other)
    {
        if(Singleton<DordeNex.Manager.TimeManager>.Instance.IsPaused){
            return;
        }
        IsInInteracting = true;

        events.AddListener(interactItem);
    }

    public override void ExitTrigger(Collider2D other)
    {
        // IsInInteracting only records that EnterTrigger passed its pause check; InteractBase
        // removes the listener on exit either way.
        if(!IsInInteracting){
            return;
        }
        IsInInteracting = false;
    }

    private void interactItem()
    {
        showMsgBox.Dispatch(new MessageBoxViewData{
            type = MessageBoxType.SingleBtn,
            Desc = Desc,
            OnConfirm = getCallback()
        });
    }

    private MessageBoxViewData.ConfirmCall getCallback()
    {
        // Stays null for NONE, so confirming the box does nothing extra; BONE sets the
        // CheckTheBone talk trigger with 0.
        MessageBoxViewData.ConfirmCall ret = null;
        if(SpEvent == AfterMsgInfoInteract.BONE){
            ret = () => Singleton<Talker>.Instance.SetTrigger(TalkTrigger.CheckTheBone, 0);
        }
        return ret;
    }
}

public enum AfterMsgInfoInteract
{
    NONE,
    BONE,
}
