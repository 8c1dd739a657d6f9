/*
 * A pickup. On entry, unless time is paused and canInteractWhenTimeStop is off, it listens with
 * interactItem and sets the interaction sound. A press dispatches GetItem with Type and ItemId.
 * After a completed take, canInteract is false, so later presses show an empty prompt until Init
 * resets it.
 */
using UnityEngine;
using UnityEngine.Events;
using DordeNex.MVCS;

public class ItemInteract : InteractBase
{
    [HideInInspector]
    public RoomBase room;
    [HideInInspector]
    public bool canInteract = true;

    public ItemType Type = ItemType.Item;
    public string ItemId;

    public bool canInteractWhenTimeStop;

    [Inject] public DordeNex.MVCS.GetItemCommandSignal GetItem { get; set; }
    private bool IsInInteracting{ get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Clears a flag left over from before the object was disabled, since ExitTrigger may not
        // have run.
        IsInInteracting = false;
    }

    public override void EnterTrigger(Collider2D other)
    {
        if(!canInteractWhenTimeStop && Singleton<DordeNex.Manager.TimeManager>.Instance.IsPaused){
            return;
        }
        IsInInteracting = true;

        events.AddListener(interactItem);
        JoystickMgr.Instance.audioName = "交互";
    }

    public override void ExitTrigger(Collider2D other)
    {
        if(!IsInInteracting){
            return;
        }
        IsInInteracting = false;
        // An object entered since this one keeps its sound.
        if (JoystickMgr.Instance.curEvents == events)
            JoystickMgr.Instance.audioName = null;
    }

    //用于场景回溯的初始化
    public virtual void Init(){
        canInteract = true;
    }

    //具体的交互逻辑
    protected virtual void interactItem(){
        if(!canInteract){
            WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("什么都没有");
            return;
        }
        else{
            //背包满时道具仍可再次交互
            if(Type != ItemType.Item || WindowsManager.WM.windowList["Bag"].GetComponent<PotionBagSlotWindow>().emptySlotNum != 0){
               canInteract = false;
            }
        }
        GetItem.Dispatch(Type, ItemId);
    }
}

public enum ItemType
{
    Clue,
    Diary,
    Potion,
    Item,
}
