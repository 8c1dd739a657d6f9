/*
 * Trades health for a reward. On entry, unless time is paused, it listens for a press, subtracts
 * costHp and dispatches the reward.
 */
using UnityEngine;
using DordeNex.MVCS;
public class CostHealthInteract : InteractBase
{
	[Inject]
	public GetItemCommandSignal GetItem {get;set;}
    public int costHp;
    public RewardConfig reward;

    private bool IsInInteracting{ get; set; }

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
        if(!IsInInteracting){
            return;
        }
        IsInInteracting = false;
    }

    private void interactItem()
    {
        PlayerCtrl.Instance.AddLife(-costHp);
        // The reward is withheld when the cost takes life to zero or below, e.g. life 3 and costHp
        // 3.
        if(PlayerCtrl.Instance.life > 0){
            GetItem.Dispatch(reward.Type, reward.RewardId);
        }
    }
}
