/*
 * Base for interactables. When a collider tagged Player enters, it sets isInArea, shows the
 * exclamation icon, makes its events the joystick's current callbacks, then calls EnterTrigger for
 * subclasses to add listeners. On exit it removes all listeners and calls ExitTrigger.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider2D))]
public class InteractBase : strange.extensions.mediation.impl.View
{
    //物体交互时的回调函数
    public UnityEvent events;

    //作为调查信号的接受者
    public bool isInArea;
    
    private void OnTriggerEnter2D(Collider2D other) {
        //判断是主角
        if(other.tag == "Player"){
            isInArea = true;
            //显示感叹号
            JoystickMgr.Instance.ChangeInteractable(true, false);
            // Must come before EnterTrigger, because subclasses such as Clock and DoorInteract add
            // listeners through curEvents.
            JoystickMgr.Instance.curEvents = events;
            EnterTrigger(other);
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if(other.tag == "Player"){
            isInArea = false;
            //还原为默认
            // An object entered since this one keeps the button.
            if (JoystickMgr.Instance.curEvents == events)
                JoystickMgr.Instance.ChangeInteractable(false, false);
            //移除监听的方法，防止邻近物体之间冲突
            events.RemoveAllListeners();
            ExitTrigger(other);
        }
    }

    public virtual void EnterTrigger(Collider2D other){}
    public virtual void ExitTrigger(Collider2D other){}

    public virtual void OnTimeStop(){
        Debug.Log("------STOP TIME-----");
    }
    public virtual void OnTimeResume(){
        Debug.Log("------RESUME TIME-----");
    }
}
