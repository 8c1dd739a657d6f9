/*
 * Scene item that reacts to a potion: on a type match the potion applies its item effect and
 * EffectEvent fires; otherwise only DismatchEvent fires.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 可能性受到魔药的效果（场景物品）
/// </summary>
public class PotionRecipient_item : MonoBehaviour
{
    public PotionType targetPotion;
    public UnityEvent EffectEvent;
    public UnityEvent DismatchEvent;

    public void Work(PotionBase potion)
    {
        if(potion.potionType == targetPotion)
        {
            potion.PotionFuncToItem(this);
            EffectEvent?.Invoke();
        }
        else
        {
            DismatchEvent?.Invoke();
        }
    }
}
