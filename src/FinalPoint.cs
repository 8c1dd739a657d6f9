/*
 * A magic point that passes its assigned magic to the cast manager whenever the pointer enters it,
 * whatever its state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FinalPoint : MagicPoint
{
    public MagicBase magic;
    public MagicCastManager magicCaster;

    public override void OnPointerEnter(PointerEventData eventData)
    {
        magicCaster.Enter(magic);
    }
}
