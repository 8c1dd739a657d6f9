/*
 * Only Item-type pickups respond, and only with a free bag slot: a player in human form gets the
 * item dispatched, plays the hurt animation and sound, and loses subLife life. Other forms get
 * nothing.
 */
using UnityEngine;

public class AltarInteract : ItemInteract
{
    public int subLife;

    protected override void interactItem()
    {
        if(Type != ItemType.Item){
            return;
        }

        //如果背包满了，也不响应
        if(WindowsManager.WM.windowList["Bag"].GetComponent<PotionBagSlotWindow>().emptySlotNum == 0){
            WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("背包满了");
            return;
        }

        //是人的情况下扣血并获取道具
        if(PlayerCtrl.Instance.curFormID == Form.Human){
            GetItem.Dispatch(Type, ItemId);
            PlayerCtrl.Instance.curForm.animationQueue.Play("hurt", "idle");
            Singleton<DordeNex.Manager.AudioManager>.Instance.PlayEffect("受伤", 0.5f);
            PlayerCtrl.Instance.AddLife(-subLife);
        }
    }
}
