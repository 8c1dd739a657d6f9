/*
 * Base for bottom-bar UI elements. On Start it caches the parent's DragonBones armature and the
 * WindowsManager and BottomMgr singletons, then registers itself in BM.buList under uiName.
 * Pointer down and click fire their inspector events and then the virtual Child hooks only when
 * both the global WM.ctrlAllow and the local ctrlAllow are true, while pointer up checks only the
 * global flag. Subclasses override ChildPointerDown, ChildPointerUp or ChildClick instead of the
 * handlers.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class BottomUIBase : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler,
    IPointerUpHandler, IPointerClickHandler
{
    public string uiName;
    public bool ctrlAllow = true;
    protected UnityArmatureComponent armature;
    protected WindowsManager WM;
    protected BottomMgr BM;
    [SerializeField] public UnityEvent mouseDownEvent;
    [SerializeField] public UnityEvent mouseUpEvent;
    [SerializeField] public UnityEvent clickEvent;

    protected void Start()
    {
        // The armature comes from the parent, so the element must sit under an object carrying a
        // UnityArmatureComponent; subclasses play animations on it.
        armature = transform.parent.GetComponent<UnityArmatureComponent>();
        WM = WindowsManager.WM;
        BM = BottomMgr.BM;
        BM.buList.Add(uiName, this);
    }

    public void Hide()
    {
        // Hide and Show use BM, which is set in Start, so both need Start to have run first.
        transform.SetParent(BM.recycleFolder);
    }

    public void Show()
    {
        transform.SetParent(BM.transform);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (WM.ctrlAllow)
        {
            if (ctrlAllow)
            {
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (WM.ctrlAllow)
        {
            if (ctrlAllow)
            {
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!WM.ctrlAllow || !ctrlAllow)
        {
            return;
        }

        // Inspector listeners run before the subclass hook, so the hook sees any state they
        // changed.
        mouseDownEvent?.Invoke();
        ChildPointerDown();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!WM.ctrlAllow)
        {
            return;
        }

        mouseUpEvent?.Invoke();
        ChildPointerUp();
    }

    public void EventDebug(string str)
    {
        print(str);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!WM.ctrlAllow || !ctrlAllow)
        {
            return;
        }

        clickEvent?.Invoke();
        ChildClick();
    }

    protected virtual void ChildPointerDown()
    {
    }

    protected virtual void ChildPointerUp()
    {
    }

    protected virtual void ChildClick()
    {
    }
}
