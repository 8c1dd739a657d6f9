/*
 * Stores the magic chosen by a FinalPoint, then notifies enterEvent listeners, which can read it
 * from curMagic.
 */
using UnityEngine;
using UnityEngine.Events;

public class MagicCastManager : MonoBehaviour
{
    [HideInInspector]
    public MagicBase curMagic;
    public UnityEvent enterEvent;

    public void Enter(MagicBase magic)
    {
        curMagic = magic;
        enterEvent?.Invoke();
    }
}
