/*
 * Player-side receiver that lets a magic or potion apply its player effect by handing this
 * component back to it.
 */
using UnityEngine;

public class Recipient_Player : MonoBehaviour
{
    //接受魔法
    public void WorkByMagic(MagicBase magic)
    {
        magic.MagicFuncToPlayer(this);
    }

    public void WorkByPotion(PotionBase potion)
    {
        potion.PotionFuncToPlayer(this);
    }
}
