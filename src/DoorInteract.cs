/*
 * Moves the player between rooms. Entering adds ToRoom to the joystick's current events, and
 * ToRoom plays a door sound, calls ChangeRoom on this room, then hands RoomMgr both room ids and
 * both idle positions.
 */
using UnityEngine;
using UnityEngine.Events;

public class DoorInteract : InteractBase
{
    public DoorInteract target;
    public RoomBase curRoom;
    public Transform idlePos;

    public override void EnterTrigger(Collider2D other)
    {
        //允许和门交互
        JoystickMgr.Instance.curEvents.AddListener(ToRoom);
    }

    public override void ExitTrigger(Collider2D other)
    {
    }

    public virtual void ToRoom(){
        //初始化资产、关卡组件
        Singleton<DordeNex.Manager.AudioManager>.Instance.PlayEffect("Door1", 0.5f);
        curRoom.ChangeRoom();
        RoomMgr.Instance.ChangeRoom(curRoom.id, target.curRoom.id);
        RoomMgr.Instance.DeliverTheWitch(idlePos, target.idlePos);
    }

    public virtual void Init(){
    }
}
