/*
 * Unicorn form of the player: each frame it pins itself to offset and turns joystick deflection
 * into an Idle, Walk or Run state on PlayerCtrl. It plays "idle" at rest and "run" in both moving
 * states, with walking slowed by walkSpeedRate.
 */
using UnityEngine;
using DragonBones;

public class Unicorn : PlayerBase
{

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
            // A clip changes only on the frame moveState changes and while animationQueue.curIndex
            // is 1 or less. Magnitude up to invalid is idle, up to runValue is walk, and beyond
            // that is run.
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
                if(armature.animation.GetState("run") == null)
                    armature.animation.Play("run");
            }
        }
        else if(player.moveState != MoveState.Run && animationQueue.curIndex <= 1)
        {
            player.moveState = MoveState.Run;
            armature.animation.timeScale = 1;
            if (armature.animation.GetState("run") == null)
                armature.animation.Play("run");
        }
    }
}
