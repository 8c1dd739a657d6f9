/*
 * Lockable notebook entry: child 0 is its unlocked visual, shown each frame while locked is false
 * and hidden while true. The red dot is hidden once the entry is unlocked and has been clicked.
 * Subclasses override Update and OnPointerClick and call the base versions.
 */
using DordeNex.Manager;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 加锁功能的基类
/// </summary>
public class LockCtrl : MonoBehaviour, IPointerClickHandler
{
    public bool locked = true;
    private bool clicked;
    public GameObject redDot;

    private GameObject unlock;

    public void Start()
    {
        // Requires at least one child; its first child is the unlocked visual.
        unlock = transform.GetChild(0).gameObject;
    }

    public virtual void Update()
    {
        if (!locked && !unlock.activeSelf)
        {
            unlock.SetActive(true);
        }
        else if (locked && unlock.activeSelf)
        {
            unlock.SetActive(false);
        }
        if (!locked && clicked && redDot.activeSelf)
        {
            redDot.SetActive(false);
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // Only a click on an unlocked entry counts.
        if (!locked)
        {
            clicked = true;
        }
    }
}
