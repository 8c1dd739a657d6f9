/*
 * Timed speech bubble tied to one Transform. Init stores the target, the offset and the world or
 * screen mode. Open shows text under showFolder for a given number of seconds, and a coroutine
 * then closes it. Close parks the bubble under recycleFolder. Before Init, both Open and Close
 * only log a warning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dialog : WorldUIBase
{
    Text text;
    public bool isWorld;
    public float defaultDuration = 3f;
    public float duration;
    [HideInInspector]
    public Transform recycleFolder;
    [HideInInspector]
    public Transform showFolder;
    [HideInInspector]
    public Coroutine cor;

    bool isInit;

    private void Awake()
    {
        text = transform.GetChild(0).GetComponent<Text>();
    }
    protected override void Switch(bool toOpen)
    {
        base.Switch(toOpen);
        // Every Switch starts a fresh timer, and Open stops the previous one first; opening with 3
        // seconds and again after 2 seconds closes the bubble 3 seconds after the second call.
        cor = StartCoroutine(OpenIE());
    }
    IEnumerator OpenIE()
    {
        yield return new WaitForSeconds(duration);
        Close(false);
        cor = null;
    }
    public void Init(Transform obj, Vector3 offset, bool world)
    {
        isInit = true;
        followObj = obj;
        this.offset = offset;
        isWorld = world;
        windowType = world ? WindowType.World : WindowType.Resident;
    }
    public void Open(string content, float time)
    {
        if (!isInit) {
            Debug.LogWarning("对话框未初始化");
            return;
        }
        if(cor != null)
        {
            StopCoroutine(cor);
            cor = null;
        }
        open = true;
        text.text = content;
        duration = time;

        transform.SetParent(showFolder);
        Switch(true);
    }
    public void Close()
    {
        if (!isInit)
        {
            Debug.LogWarning("对话框未初始化");
            return;
        }
        if (cor != null)
        {
            StopCoroutine(cor);
            cor = null;
        }
        open = false;
        transform.SetParent(recycleFolder);
        Switch(false);
    }
}
