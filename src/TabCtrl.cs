using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DordeNex.Manager;

public class TabCtrl : MonoBehaviour ,IPointerClickHandler
{
    [HideInInspector]
    public TabMgr mgr;
    [HideInInspector]
    public NoteBookWindow mainWindow;

    private Image image;
    private Text text;
    public TabType tab;

    private void Awake()
    {
        image = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
    }

    /// <summary>
    /// 切换标签界面
    /// </summary>
    private void ChangeTab()
    {
        // Runs every frame while the window is open; the click sound plays on a change of tab.
        if (mainWindow.curTab != tab)
        {
            Unselect();
            return;
        }
        Select();
    }
	// Update is called once per frame
	void Update ()
    {
        if (mainWindow.open)
        {
            ChangeTab();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Tabs cannot be changed while an entry's content is shown.
        if (!mainWindow.isContent)
        {
            if (mainWindow.curTab != tab)
                AudioManager.Instance.PlayEffect("UI点击", 0.5f, false);
            mainWindow.curTab = tab;
        }
    }

    public void Unselect()
    {
        image.sprite = mgr.unselectedImage;
        text.color = mgr.unselectedText;
    }

    public void Select()
    {
        image.sprite = mgr.selectedImage;
        text.color = mgr.selectedText;
    }
}
