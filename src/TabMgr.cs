/*
 * Collects the notebook's tab controls and the shared look for selected and unselected tabs. Awake
 * takes the NoteBookWindow from the parent and every direct child that has a TabCtrl, and Start
 * then gives each tab this manager and the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabMgr : MonoBehaviour
{
    [HideInInspector]
    public NoteBookWindow mainWindow;

    [HideInInspector]
    public List<TabCtrl> tabs = new List<TabCtrl>();

    public Sprite selectedImage;
    public Sprite unselectedImage;
    public Color selectedText;
    public Color unselectedText;

    private void Awake()
    {
        mainWindow = transform.parent.GetComponent<NoteBookWindow>();
        for (int i = 0; i < transform.childCount; i++)
        {
            TabCtrl tabCtrl;
            // Children without a TabCtrl are skipped.
            if ((tabCtrl = transform.GetChild(i).GetComponent<TabCtrl>()) != null)
            {
                tabs.Add(tabCtrl);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < tabs.Count; i++)
        {
            // The tabs read the selected and unselected sprites and colors from this manager when
            // they change state.
            tabs[i].mgr = this;
            tabs[i].mainWindow = mainWindow;
        }
    }
}
