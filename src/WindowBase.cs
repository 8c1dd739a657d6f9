/*
 * Base for windows that register with WindowsManager on Start and ask it for permission before
 * opening or closing. Open and Close stop while a move coroutine runs or when the window is
 * already in the requested state, and a request WM refuses invokes opError. Switch is the hook
 * subclasses extend: closing passes the window to WM.RecycleTheWindow, and opening calls
 * group.AllHide with this window.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WindowBase : MonoBehaviour
{
  public string windowName;
  public bool open;
  public int priority;
  public WindowType windowType;//关检焦点需要
  public WindowsGroup group;
  public UnityEvent opError;

  protected WindowsManager WM;
  protected Coroutine moveCor;

  /// <summary>
  /// 给子窗口注册用
  /// </summary>
  public virtual void Start()
  {
    WM = WindowsManager.WM;
    WM.AddWindow(this);

    Switch(open);
  }

  public static int WindowCompare(WindowBase a, WindowBase b)
  {
    // Sorts windows by ascending priority.
    if (a.priority > b.priority)
    {
      return 1;
    }
    else if (a.priority < b.priority)
    {
      return -1;
    }
    return 0;
  }

  public void Close(bool onForce = false)
  {
    // onForce goes past a refusal from WM, though CloseRequest is still called; a running move
    // coroutine is stopped only when forced.
    if (!WM.CloseRequest(this) && (!onForce))
    {
      opError?.Invoke();
      return;
    }
    if (moveCor != null)
    {
      if (onForce == false)
      {
        return;
      }
      else
      {
        StopCoroutine(moveCor);
        moveCor = null;
      }

    }
    if (open == false)
    {
      return;
    }
    open = false;
    Switch(false);
  }

  public void Open(bool onForce = false)
  {
    // Forcing skips OpenRequest entirely, but unlike Close it never interrupts a move coroutine.
    if ((!onForce) && (!WM.OpenRequest(this)))
    {
      opError?.Invoke();
      return;
    }
    if (moveCor != null)
    {
      return;
    }

    if (open == true)
    {
      return;
    }
    open = true;

    Switch(true);
  }

  public void CloseOrOpen(bool onForce = false)
  {
    if (open == true)
    {
      Close(onForce);
      return;
    }

    // The sound for the Potion, Bag and NoteBook windows plays before Open is tried, even if that
    // open is then refused.
    string soundEffectName = "";

    switch (windowName)
    {
      case "Potion":
        soundEffectName = "打开药剂栏";
        break;
      case "Bag":
        soundEffectName = "打开背包";
        break;
      case "NoteBook":
        soundEffectName = "打开日记本";
        break;

      default:
        break;
    }
    if (!string.IsNullOrEmpty(soundEffectName))
      DordeNex.Manager.AudioManager.Instance.PlayEffect(soundEffectName, 0.5f, false);
    Open(onForce);
  }

  protected virtual void Switch(bool toOpen)
  {
    if (toOpen == false)
    {
      WM.RecycleTheWindow(this);
    }
    if (toOpen == true)
    {
      group?.AllHide(this);
    }
  }

  public virtual void OnFocus()
  {

  }

  public virtual void LoseFocus()
  {

  }

}
