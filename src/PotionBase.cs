/*
 * Abstract base for potions that act on the player or on scene items. PotionRecipient_item calls
 * PotionFuncToItem only when potionType matches its target.
 */
using UnityEngine;
using UnityEngine.UI;

///////////////////////////////////////////
//并非魔药窗口里面所制作的所有魔药类的父类
//而是指能够对玩家和物品产生可能性效果的魔药父类
///////////////////////////////////////////
public abstract class PotionBase : MonoBehaviour
{
    public PotionType potionType;
    public bool isActive;
    public abstract void PotionFuncToPlayer(Recipient_Player player);
    public abstract void PotionFuncToItem(PotionRecipient_item item);
}

public enum PotionType
{
}
