/*
 * Tree of pointer-activated points built from the transform hierarchy: in Start, each point finds
 * its parent and child MagicPoints and builds a three-state machine. Entering a StandBy point
 * makes it Active. That puts its siblings to Sleep through the parent and moves its own children
 * to StandBy, so only one branch at each level stays open. The states are built in Start, so
 * ChangeState needs Start to have run.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.EventSystems;

public class MagicPoint : MonoBehaviour, IPointerEnterHandler
{
    public UnityArmatureComponent armature;
    public MagicPoint parent;
    public List<MagicPoint> subPoints;

    public MagicPointState curState;

    private Dictionary<MagicPointState, MP_FSMBase> fsm;

    private void Start()
    {
        fsm = new Dictionary<MagicPointState, MP_FSMBase>
        {
            {MagicPointState.Sleep,new MP_Sleep(this)},
            {MagicPointState.StandBy,new MP_StandBy(this)},
            {MagicPointState.Active,new MP_Active(this)}
        };

        // A null result here means the parent has no MagicPoint, and this point is treated as a
        // root.
        parent = transform.parent.GetComponent<MagicPoint>();
        subPoints = new List<MagicPoint>();
        for (int i = 0; i < transform.childCount; i++)
        {
            MagicPoint curChild;
            if ((curChild = transform.GetChild(i).GetComponent<MagicPoint>()) != null)
            {
                subPoints.Add(curChild);
            }
        }
    }

    /// <summary>
    /// Runs Exit then Enter and records the new state.
    /// </summary>
    public void ChangeState(MagicPointState nextState)
    {
        // Asking for the current state does nothing, so Enter never runs twice in a row for the
        // same state.
        if (curState == nextState)
        {
            return;
        }

        fsm[curState].Exit();
        curState = nextState;
        fsm[nextState].Enter();
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (curState != MagicPointState.StandBy)
        {
            return;
        }

        ChangeState(MagicPointState.Active);
    }

    /// <summary>
    /// Siblings sleep first, then children wake. For a parent with children A and B, activating A
    /// puts B to sleep and A's children on standby.
    /// </summary>
    public void Active()
    {
        if (parent != null)
        {
            parent.SleepAllTheSub(this);
        }

        for (int i = 0; i < subPoints.Count; i++)
        {
            subPoints[i].ChangeState(MagicPointState.StandBy);
        }
    }

    /// <summary>
    /// except keeps the child being activated from being put to sleep.
    /// </summary>
    public void SleepAllTheSub(MagicPoint except)
    {
        for (int i = 0; i < subPoints.Count; i++)
        {
            if (subPoints[i] != except)
            {
                subPoints[i].ChangeState(MagicPointState.Sleep);
            }
        }
    }
}

public enum MagicPointState
{
    Sleep,
    StandBy,
    Active,
}
