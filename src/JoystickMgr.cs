/*
 * Joystick control that turns a double press into an interaction. The first pointer down starts a
 * timer, and a second press within intervalTime plays the player's "play" animation, an optional
 * one-shot sound and the curEvents listeners. The interactable flag gates both the press handling
 * and Win_Interact, and ChangeInteractable swaps the joystick and ball animations to match. The
 * static Instance points to the first instance that wakes.
 */
using System.Collections;
using UnityEngine;
using DragonBones;
using UnityEngine.Events;
using DordeNex.Manager;

/// <summary>
/// JoystickMgr.Instance.audioName = ""; 接入音效可以设置音效名字，没有则设置为空
/// </summary>
public class JoystickMgr : BottomUIBase
{
    public VariableJoystick joystick;
    public float intervalTime = 0.4f;
    public float invalid = 0.3f;
    public float runValue = 0.8f;

    private static JoystickMgr instance;

    public bool interactable;
    public UnityEvent curEvents;
    public UnityArmatureComponent joyStickArmature;
    public UnityArmatureComponent ballArmature;

    Coroutine timerCor;

    public string audioName;

    public static JoystickMgr Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// With isHide set, only the flag changes and neither animation is touched.
    /// </summary>
    public void ChangeInteractable(bool target, bool isHide = false)
    {
        interactable = target;
        if (interactable)
        { 
            if (!isHide)
            {
                joyStickArmature.animation.Play("Switch_1", -1);
                ballArmature.animation.Play("B", -1);
            }
            
        }
        else
        { 
            if (!isHide)
            {
                joyStickArmature.animation.Play("normal", -1);
                ballArmature.animation.Play("A", -1);
            }
        }
    }

    public void Click()
    {
        if (!DoubleClick())
        {
            return;
        }
        PlayerCtrl.Instance.curForm.animationQueue.Play("play", "idle");
        // audioName is used once: a non-empty name plays, and null or empty is reset to null, so
        // later interactions are silent until it is set again.
        if (audioName != null)
        {
            if (!string.IsNullOrEmpty(audioName))
            {
                AudioManager.Instance.PlayEffect(audioName, 0.5f, false);
            }
            audioName = null;
        }

        curEvents?.Invoke();
    }

    /// <summary>
    /// Returns true only for a second press inside the window. With intervalTime 0.4, a press at
    /// 0.0 starts TimerIE and returns false, and a press at 0.3 finds timerCor set, stops it and
    /// returns true. A press at 0.5 instead finds timerCor already cleared and opens a new window.
    /// </summary>
    public bool DoubleClick()
    {
        if (timerCor != null)
        {
            StopCoroutine(timerCor);
            timerCor = null;
            return true;
        }

        timerCor = StartCoroutine(TimerIE());
        return false;
    }
    IEnumerator TimerIE()
    {
        yield return new WaitForSeconds(intervalTime);
        // Clearing the handle ends the window, so the next press counts as a first press.
        timerCor = null;
    }

    /// <summary>
    /// Runs after BottomUIBase has checked both control flags and fired mouseDownEvent.
    /// </summary>
    protected override void ChildPointerDown()
    {
        if (!interactable)
        {
            return;
        }

        Click();
    }

    private void Update()
    {
    }

    /// <summary>
    /// Does what Click does without the double-press check, and also sets the player idle and
    /// clears the joystick's movement.
    /// </summary>
    private void Win_Interact()
    {
        if(!interactable)
        {
            return;
        }

        PlayerCtrl.Instance.curForm.animationQueue.Play("play", "idle");
        PlayerCtrl.Instance.moveState = MoveState.Idle;
        if (audioName != null)
        {
            if (!string.IsNullOrEmpty(audioName))
            {
                AudioManager.Instance.PlayEffect(audioName, 0.5f, false);
            }
            audioName = null;
        }

        curEvents?.Invoke();
        joystick.Win_ClearMove();
    }

}
