/*
 * Start node of the drawing grid: entering it while no drawing is underway begins one through
 * StartDraw and plays its start animation and its id-based sound. It does not add itself to the
 * sequence.
 */
using UnityEngine.EventSystems;
using DordeNex.Manager;

public class MagicStart : MagicNode
{
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (!mgr.isStart)
        {
            mgr.StartDraw();
            armature.animation.Play("A2", -1);
            AudioManager.Instance.PlayEffect((id + 1) + "", 0.5f, false);
        }
    }
}
