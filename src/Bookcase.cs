/*
 * Bookcase form of the player: each frame PlayerCtrl calls UpdateForm, which pins the object to
 * offset and maps joystick deflection to an Idle, Walk or Run state, playing clip "2" at rest and
 * clip "1" when moving.
 */
using UnityEngine;
using DragonBones;

public class Bookcase : PlayerBase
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
            // A clip is started only on the frame moveState changes, and only while
            // animationQueue.curIndex is 1 or less.
            if (player.moveState != MoveState.Idle && animationQueue.curIndex <= 1)
            {
                player.moveState = MoveState.Idle;
                armature.animation.timeScale = 1;
                armature.animation.Play("2");
            }
        }
        else if (moveMagnitude <= JoystickMgr.Instance.runValue)
        {
            if (player.moveState != MoveState.Walk && animationQueue.curIndex <= 1)
            {
                player.moveState = MoveState.Walk;
                armature.animation.timeScale = player.walkSpeedRate;
                // Walk and Run share clip "1", which is played only if no state for it exists, so
                // switching between them just changes timeScale.
                if (armature.animation.GetState("1") == null)
                    armature.animation.Play("1");
            }
        }
        else if (player.moveState != MoveState.Run && animationQueue.curIndex <= 1)
        {
            player.moveState = MoveState.Run;
            armature.animation.timeScale = 1;
            if (armature.animation.GetState("1") == null)
                armature.animation.Play("1");
        }
    }
}
