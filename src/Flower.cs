/*
 * Flower form of the player: it starts on the "idle" clip and queues "dead" on death. Each frame
 * it sets the PlayerCtrl move state from joystick deflection but only rescales animation speed and
 * never switches clips.
 */
using UnityEngine;
using DragonBones;

public class Flower : PlayerBase
{

    protected override void Start()
    {
        base.Start();
        armature.animation.Play("idle");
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
            // It uses the same thresholds and curIndex gate as the other forms, but no clip is
            // changed here, so walking only slows the current clip by walkSpeedRate.
            if (player.moveState != MoveState.Idle && animationQueue.curIndex <= 1)
            {
                player.moveState = MoveState.Idle;
                armature.animation.timeScale = 1;
            }
        }
        else if (moveMagnitude <= JoystickMgr.Instance.runValue)
        {
            if (player.moveState != MoveState.Walk && animationQueue.curIndex <= 1)
            {
                player.moveState = MoveState.Walk;
                armature.animation.timeScale = player.walkSpeedRate;
            }
        }
        else if (player.moveState != MoveState.Run && animationQueue.curIndex <= 1)
        {
            player.moveState = MoveState.Run;
            armature.animation.timeScale = 1;
        }
    }

    public override void DeadAnim()
    {
        base.DeadAnim();
        animationQueue.Play("dead","none");
    }
}
