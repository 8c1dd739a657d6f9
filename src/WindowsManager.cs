/*
 * Central window registry where windows register by name. Showing or hiding a window moves it
 * between the recycle folder and the folder for its WindowType, and shown windows are kept last
 * among their siblings so they draw on top. Open windows are tracked in a list that is re-sorted
 * with WindowBase.WindowCompare after each change. ctrlAllow is the flag that slot handlers check
 * before acting on input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

//调度器
//结构
//  基层  当前打开页面  回收页面
//缓存model  buttle
public class WindowsManager : MonoBehaviour, ISignalReciver
{
    public static WindowsManager WM { get; private set; }
    public bool ctrlAllow = true;

    private readonly int i;
    
    //界面总仓库
    public Dictionary<string,WindowBase> windowList = new Dictionary<string, WindowBase>();
    public List<WindowBase> openWindows = new List<WindowBase>();

    //分文件夹
    public GameObject recycleFolder, attentionFolder, residentFolder, worldFolder;
    public Dictionary<WindowType, GameObject> folderMap;

    void Awake()
    {
        // Each Awake overwrites WM, so the last instance to wake becomes the global one.
        WM = this;

        // Built in Awake so the map exists before other components' Start calls. recycleFolder has
        // no entry here and is used directly.
        folderMap = new Dictionary<WindowType, GameObject>
        {
            { WindowType.Attention, attentionFolder },
            { WindowType.Resident, residentFolder },
            { WindowType.World, worldFolder }
        };
    }
    void Start()
    {
        SignalRecive();
    }

    public void AddWindow(WindowBase target)
    {
        // Names are unique: a second window with the same windowName is ignored and keeps its
        // current parent.
        if (windowList.ContainsKey(target.windowName)) return;
        windowList.Add(target.windowName, target);

        if (target.open)
        {
            target.transform.SetParent(folderMap[target.windowType].transform);
        }
        else
        {
            target.transform.SetParent(recycleFolder.transform);
        }
    }
    public bool OpenRequest(WindowBase target)
    {
        ShowTheWindow(target);

        if (!openWindows.Contains(target))
            openWindows.Add(target);
        openWindows.Sort(WindowBase.WindowCompare);
        return true;
    }
    public bool CloseRequest(WindowBase target)
    {
        openWindows.Remove(target);
        openWindows.Sort(WindowBase.WindowCompare);
        return true;
    }

    public void TopTheWindow(WindowBase target)
    {
        var folder = target.transform.parent;
        // Unity UI draws the last sibling last, so this window appears above the others in its
        // folder.
        target.transform.SetSiblingIndex(folder.childCount - 1);
    }

    public void RecycleTheWindow(WindowBase target)
    {
        if(target.transform.parent != recycleFolder.transform)
        {
            target.transform.SetParent(recycleFolder.transform);
        }
    }
    public void ShowTheWindow(WindowBase target)
    {
        if (target.transform.parent != folderMap[target.windowType].transform)
        {
            target.transform.SetParent(folderMap[target.windowType].transform);
        }
        TopTheWindow(target);
    }

    public void SignalRecive()
    {
        SignalPoster.SP.AddListener("nofunc", () =>
        {
            windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("没有效果......");
        });
    }
}

public enum WindowType
{
    Attention,
    Resident,
    World,
}
