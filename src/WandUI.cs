/*
 * Bottom-bar wand that casts by dragging. Starting a drag in witch form records the wand's
 * position, opens the MagicMgr window, shows the wand image and sets an offset for it. Dragging
 * moves the wand, and ending the drag puts it back, closes the window and checks the drawn path
 * through OverDraw. The wand image's enabled flag marks a drag in progress. Clicking resumes
 * paused time and clears any active buffs, with a prompt saying which of the two happened.
 */
using UnityEngine;
using DragonBones;
using DordeNex.MVCS;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DordeNex.Manager;

public class WandUI : BottomUIBase, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    MagicMgr magicMgr;
    [HideInInspector]
    public Vector2 offset;
    Vector2 initPos;
    public Image wand;

    void GetWindow()
    {
        // Tried every frame until the MagicFolder key exists, then the result is cached.
        if (magicMgr == null && WM.windowList.ContainsKey("MagicFolder"))
        {
            magicMgr = WM.windowList["MagicFolder"].GetComponent<MagicMgr>();
        }
    }

    private void Update()
    {
        GetWindow();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The wand shows only while a drag that OnBeginDrag let through is going on.
        if (!WM.ctrlAllow || !wand.enabled)
        {
            return;
        }

        wand.transform.position = eventData.position + offset;
    }

    void FixTheOffset()
    {
        RectTransform rectTr = wand.GetComponent<RectTransform>();
        // The offset is minus half the wand's size; a 100x60 wand gives (-50,-30), which OnDrag
        // adds to the pointer position.
        float x = -rectTr.sizeDelta.x / 2;
        float y = -rectTr.sizeDelta.y / 2;
        offset = new Vector2(x, y);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!WM.ctrlAllow)
        {
            return;
        }

        // Any form other than the witch blocks casting; initPos is then not recorded.
        if (PlayerCtrl.Instance.curFormID != Form.Witch)
        {
            WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("变身状态无法施法");
            return;
        }
        initPos = wand.transform.position;
        magicMgr.Open(false);
        wand.enabled = true;
        FixTheOffset();

        armature.animation.Play("A", -1);
}

    protected override void ChildClick()
    {
        armature.animation.Play("click", 1);
        // A paused game is resumed by signalling the game root, resuming TimeManager and resuming
        // the BGM, all before the buffs are cleared.
        if (TimeManager.Instance.IsPaused)
        {
            GameRootView.Instance.GetCommandSignal<ResumeTimeSignal>().Dispatch();
            TimeManager.Instance.Resume();
            AudioManager.Instance.ResumeBGM();
        }

        // Every buff flag is turned off, and the prompt tells whether any of them was on.
        bool cleared = false;
        for(int i = 0; i < RoomMgr.Instance.buffList.Length; i++)
        {
            if (RoomMgr.Instance.buffList[i])
            {
                RoomMgr.Instance.buffList[i] = false;
                cleared = true;
            }
        }
        if (cleared)
        {
            WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("效果已清除");
        }
        else
        {
            WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("拖动施法");

        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A drag refused by OnBeginDrag leaves the wand disabled, so its end is ignored here.
        if (!WM.ctrlAllow || !wand.enabled)
        {
            return;
        }

        wand.transform.position = initPos;
        // The window closes before OverDraw, so the chosen magic is used after the grid is gone;
        // OverDraw also closes the mask.
        magicMgr.Close(false);
        magicMgr.OverDraw();
        wand.enabled = false;
        armature.animation.Play("normal", -1);
    }

    /// <summary>
    /// Ends a drag from outside: resets the wand and MagicMgr's start flag without calling
    /// OverDraw, so no magic is used, and closes the mask directly.
    /// </summary>
    public void ForceClose()
    {
        wand.transform.position = initPos;
        wand.enabled = false;
        armature.animation.Play("normal", -1);
        WM.windowList["MagicFolder"].GetComponent<MagicMgr>().isStart = false;
        magicMgr.Close(false);
        MaskMgr.Instance.CloseMask();
    }
}
