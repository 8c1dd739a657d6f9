/*
 * Base for notebook pages: notes holds the page's lockable entries, unlocked by 1-based number,
 * and UpdateInfo applies a saved unlock array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 笔记本页面的基类
/// </summary>
public class PageBase : MonoBehaviour
{
    [HideInInspector]
    public NoteBookWindow mainWindow;

    public List<LockCtrl> notes = new List<LockCtrl>();

    /// <summary>
    /// 解锁对应的内容
    /// </summary>
    /// <param name="i">内容编号，从1开始</param>
    public virtual bool Unlock(int i)
    {
        // Valid numbers are 1 to notes.Count; the result is true only when an entry goes from
        // locked to unlocked.
        if (i <= 0 || i > notes.Count)
        {
            Debug.LogWarning("out of the index of the notes in the HandBook Page");
            return false;
        }
        if (notes[i - 1].locked)
        {
            notes[i - 1].locked = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    /// <param name="info">界面对应的所有内容的信息(true为解锁状态)</param>
    public void UpdateInfo(bool[] info)
    {
        // When the array and the entry count differ, the update is retried one frame later, and
        // again each frame while they still differ.
        if (info.GetLength(0) != notes.Count)
        {
            Debug.Log("日记本内容解锁出错！");
            StartCoroutine(DelayUpdate(info));
            return;
        }
        for (int i = 0; i < notes.Count; i++)
        {
            if (info[i])
            {
                // Index i maps to number i + 1, so {true, false, true} unlocks notes[0] and
                // notes[2] through the virtual Unlock, which fires any subclass talk triggers.
                Unlock(i + 1);
            }
        }
    }

    private IEnumerator DelayUpdate(bool[] info)
    {
        yield return 0;
        UpdateInfo(info);
    }
}
