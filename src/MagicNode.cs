/*
 * Drawable node in the MagicMgr grid; MagicMgr assigns its id and mgr. While drawing is active,
 * the first pointer entry adds the node to the sequence, draws a link, marks it selected, and
 * plays an animation and a sound named by id + 1.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.EventSystems;
using DordeNex.Manager;

public class MagicNode : MonoBehaviour, IPointerEnterHandler
{
    [HideInInspector]
    public UnityArmatureComponent armature;

    public int id;
    [HideInInspector]
    public MagicMgr mgr;
    [HideInInspector]
    public bool selected = false;

    private void Awake()
    {
        armature = GetComponentInChildren<UnityArmatureComponent>();
    }

    public void Init()
    {
        selected = false;
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (selected)
        {
            return;
        }

        // selected keeps a node from being added twice until MagicMgr.Init resets it.
        if (mgr.isStart && !selected)
        {
            mgr.AddSequence(this);
            mgr.CreateLink();
            selected = true;
            armature.animation.Play("B1_复制1", -1);
            AudioManager.Instance.PlayEffect((id + 1) + "", 0.5f, false);
        }
    }
}
