/*
 * Notebook window with four tab pages and one content page. Awake maps each TabType to the
 * matching page component and gives every page a back-reference, and Start fills the pages from
 * saved data. While open, ChangeTab shows either the content page alone or only the page for
 * curTab. Switch drives a slide between hidPos and targetPos, and GetNoteBook and RestoreNoteBook
 * move the notebook's bottom-bar entry in and out of use.
 */
using DordeNex.Data;
using DordeNex.Manager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoteBookWindow : WindowBase
{
    public bool isShow;     // 是否拿到笔记本
    public TabType curTab;  // 当前打开的Tab页

    public bool isContent = false;     // 是否打开日记本界面
    public Dictionary<TabType, PageBase> pages;    // 日记本内容界面
    public P_Content contentPage;      // 处在日记本内容界面的界面
    public Vector2 targetPos;
    public Vector2 hidPos;
    public AnimationCurve moveCurve;
    public float duration;

    public NoteBookDialog dialog;
    private RectTransform rect;

    private void Awake()
    {
        // Keys must cover 0 to 3 in enum order, because ChangeTab casts loop indices straight to
        // TabType.
        pages = new Dictionary<TabType, PageBase>
        {
            { TabType.Clue, GetComponentInChildren<P_Clue>() },
            { TabType.Note, GetComponentInChildren<P_Note>() },
            { TabType.HandBook, GetComponentInChildren<P_HandBook>() },
            { TabType.Recipe, GetComponentInChildren<P_Recipe>() }
        };
        rect = GetComponent<RectTransform>();
        foreach (var item in pages.Values)
        {
            item.mainWindow = this;
        }
        // contentPage is assigned in the inspector and is not one of the four tab pages.
        contentPage.mainWindow = this;
    }

	// Use this for initialization
	public override void Start ()
    {
        base.Start();
        // Pages unlock their saved entries once here; later unlocks happen through each page's
        // Unlock.
        UpdateData();
	}

    /// <summary>
    /// 在线索界面打开笔记本
    /// </summary>
    /// <param name="toOpen"></param>
    public void SwitchContent(bool toOpen)
    {
        // Also set to true by an unlocked note's click; while true, the tab pages stay hidden.
        isContent = toOpen;
    }

    // Update is called once per frame
    private void Update ()
    {
		if (open)
        {
            ChangeTab();
        }
	}

    protected override void Switch(bool toOpen)
    {
        if (toOpen)
        {
            // Opening marks the window open at once, so Update starts switching pages during the
            // slide-in, and other windows in the group are hidden.
            group?.AllHide(this);
            open = toOpen;
            JoystickMgr.Instance.ctrlAllow = false;
            MaskMgr.Instance.SetMask();
        }
        else
        {
            JoystickMgr.Instance.ctrlAllow = true;
            MaskMgr.Instance.CloseMask();
        }
        // Any slide still running is stopped, so a reversal mid-slide starts from the current
        // position.
        if (moveCor != null)
        {
            StopCoroutine(moveCor);
        }
        moveCor = StartCoroutine(OpenIE(toOpen));
    }

    /// <summary>
    /// 切换笔记本界面（两种笔记本界面）
    /// </summary>
    private void ChangeTab()
    {
        // Four matches the TabType values; any other page count stops the switching with a
        // warning.
        int count = 4;
        if (pages.Count != count)
        {
            Debug.LogWarning("count of pages Error!");
            return;
        }
        if (isContent)
        {
            if (!contentPage.gameObject.activeSelf)
            {
                contentPage.gameObject.SetActive(true);
            }
            for (int i = 0; i < count; i++)
            {
                if (pages[(TabType)i].gameObject.activeSelf)
                {
                    pages[(TabType)i].gameObject.SetActive(false);
                    continue;
                }
            }
        }
        else
        {
            if (contentPage.gameObject.activeSelf)
            {
                contentPage.gameObject.SetActive(false);
            }
            for (int i = 0; i < count; i++)
            {
                // A page is toggled only when its active state differs from whether it is curTab,
                // so it ends up with only curTab's page active.
                if (((int)curTab == i) != pages[(TabType)i].gameObject.activeSelf)
                {
                    pages[(TabType)i].gameObject.SetActive(!pages[(TabType)i].gameObject.activeSelf);
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// 更新对应界面
    /// </summary>
    private void UpdateData()
    {
        // Each ConvertData array goes to its page's UpdateInfo, which unlocks the entries marked
        // true.
        ConvertData convertData = DataManager.Instance.GetConvertData();
        pages[TabType.Clue].UpdateInfo(convertData.clue);
        pages[TabType.HandBook].UpdateInfo(convertData.handbook);
        pages[TabType.Note].UpdateInfo(convertData.note);
        pages[TabType.Recipe].UpdateInfo(convertData.potion);
    }

    protected IEnumerator OpenIE(bool toOpen)
    {
        float t = 0f;
        Vector2 diff = targetPos - hidPos;
        while (t < duration)
        {
            t += Time.deltaTime;
            float ratio;
            if (moveCurve != null)
            {
                // The curve maps elapsed fraction to travel fraction; linear with hidPos (0,-500),
                // targetPos (0,0), duration 0.5, at t = 0.25 the window sits at (0,-250).
                ratio = moveCurve.Evaluate(t / duration);
            }
            else
            {
                ratio = t / duration;
            }
            if (toOpen)
            {
                rect.anchoredPosition = hidPos + diff * ratio;
            }
            else
            {
                // Closing runs the same ratio backward from targetPos toward hidPos.
                rect.anchoredPosition = targetPos - diff * ratio;
            }
            yield return 0;
        }
        rect.anchoredPosition = toOpen ? targetPos : hidPos;
        if (!toOpen)
        {
            // Only a finished close recycles the window; a finished open leaves it in place.
            WM.RecycleTheWindow(this);
        }
        moveCor = null;
    }

    public void GetNoteBook()
    {
        isShow = true;
        BottomMgr.BM.buList["NoteBook"].transform.parent.SetParent(BottomMgr.BM.transform);
        // The talk trigger receives the restart count from DataManager.
        Talker.Instance.SetTrigger(TalkTrigger.GetNoteBook, DataManager.Instance.GetRestartCount());
    }

    public void RestoreNoteBook()
    {
        isShow = false;
        // Parenting the entry under recycleFolder takes it out of the bottom bar until GetNoteBook
        // moves it back.
        BottomMgr.BM.buList["NoteBook"].transform.parent.SetParent(BottomMgr.BM.recycleFolder);
    }
}

public enum TabType
{
    Clue,
    Note,
    HandBook,
    Recipe,
}
