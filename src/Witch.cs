/*
 * Witch form, the one PlayerCtrl starts in and returns to. Each frame it holds its offset position
 * and picks the move state from joystick deflection. Clips that PlayerCtrl queues on its
 * animationQueue block state changes while curIndex is above 1.
 */
using UnityEngine;
using DragonBones;

/// <summary>
/// The human form. Walking and running share the "walk" clip; death plays "dead" and stops
/// there.
/// </summary>
public class Witch : PlayerBase
{
    
    protected override void Start()
    {
        base.Start();
    }

    public override void UpdateForm()
    {
        base.UpdateForm();
        ChangeMoveState();
    }

    void ChangeMoveState()
    {
        
        transform.localPosition = offset;
        if (player.isDead)
            return;

        //角色的移动状态更改
        float moveMagnitude = new Vector2(player.joystick.Horizontal, player.joystick.Vertical).magnitude;
        //此处不要看表面的数字绝对
        if (moveMagnitude <= JoystickMgr.Instance.invalid)
        {
            if (player.moveState != MoveState.Idle && animationQueue.curIndex <= 1)
            {
                player.moveState = MoveState.Idle;
                armature.animation.timeScale = 1;
                armature.animation.Play("idle");
            }
        }
        else if (moveMagnitude <= JoystickMgr.Instance.runValue)
        {
            if (player.moveState != MoveState.Walk && animationQueue.curIndex <= 1)
            {
                player.moveState = MoveState.Walk;
                armature.animation.timeScale = player.walkSpeedRate;
                // Switching from Walk to Run keeps the running "walk" clip and only resets
                // timeScale to 1.
                if(armature.animation.GetState("walk") == null)
                    armature.animation.Play("walk");
            }
        }
        else if(player.moveState != MoveState.Run && animationQueue.curIndex <= 1)
        {
            player.moveState = MoveState.Run;
            armature.animation.timeScale = 1;
            if (armature.animation.GetState("walk") == null)
                armature.animation.Play("walk");
        }
    }

    public override void DeadAnim()
    {
        base.DeadAnim();
        animationQueue.Play("dead", "none");
    }
}
