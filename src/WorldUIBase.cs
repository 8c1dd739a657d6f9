/*
 * World-space window that stays at followObj's position plus offset. It snaps there when opened
 * and again on each Update while open.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldUIBase : WindowBase
{

  public Transform followObj;
  public Vector3 offset;

  /// <summary>
  /// The target is set before Open, so Switch places the window at once.
  /// </summary>
  public void Open(Transform follow, Vector3 offset)
  {
    followObj = follow;
    this.offset = offset;
    Open();
  }

  public void SetFollow(Transform follow, Vector3 offset)
  {
    followObj = follow;
    this.offset = offset;
  }


  protected override void Switch(bool toOpen)
  {
    base.Switch(toOpen);
    if (toOpen && followObj != null)
    {
      transform.position = followObj.position + offset;
    }
  }

  protected virtual void Update()
  {
    UpdatePos();
  }

  public void UpdatePos(bool ins = false)
  {
    // ins forces a reposition even while the window is closed.
    if (ins && followObj != null)
    {
      transform.position = followObj.position + offset;
      return;
    }
    if (open && followObj != null)
    {
      transform.position = followObj.position + offset;
    }
  }
}
