/*
 * A door hidden until first used. Its trigger handler shows a bubble while hidden and an
 * exclamation mark once shown, makes its events current, and listens with Interact.
 */
using UnityEngine;
using UnityEngine.Events;

public class HidingDoorInteract : DoorInteract
{
    //初始出现门
    public bool showTheDoor = false;
    public GameObject door;

    private void OnTriggerEnter2D(Collider2D other) {
        //判断是主角
        if(other.tag == "Player"){
            Debug.Log("Enter Trigger:"+this.transform.name);
            isInArea = true;
            if(!showTheDoor){
                //显示气泡
                JoystickMgr.Instance.ChangeInteractable(true);
            }else{
                //显示感叹号
                JoystickMgr.Instance.ChangeInteractable(true, false);
            }
            
            JoystickMgr.Instance.curEvents = events;
            //增加回调函数
            JoystickMgr.Instance.curEvents.AddListener(Interact);
        }
    }

    /// <summary>
    /// The first call only reveals the door and switches to the exclamation icon. Later calls move
    /// the player without the door sound or curRoom.ChangeRoom that ToRoom performs.
    /// </summary>
    public void Interact(){
        if(!showTheDoor){
            showTheDoor = true;
            JoystickMgr.Instance.ChangeInteractable(true, false);
        }else{
            //初始化资产、关卡组件
            RoomMgr.Instance.ChangeRoom(curRoom.id, target.curRoom.id);
            RoomMgr.Instance.DeliverTheWitch(idlePos, target.idlePos);
        }        
    }

    // Update is called once per frame
    void Update()
    {
        // Syncs the door object with showTheDoor every frame, so setting the flag anywhere is
        // enough to show or hide it.
        if(showTheDoor && !door.activeSelf){
            door.SetActive(true);
        }
        else if(!showTheDoor && door.activeSelf){
            door.SetActive(false);
        }
    }
}
