/*
 * Abstract magic component: subclasses define effects on a player and on an item, and
 * Recipient_Player calls the player effect.
 */
using UnityEngine;

public abstract class MagicBase : MonoBehaviour
{
    public MagicType magicType;
    public bool isActive;

    public abstract void MagicFuncToPlayer(Recipient_Player player);
    public abstract void MagicFuncToItem(PotionRecipient_item item);
}

public enum MagicType
{
}
