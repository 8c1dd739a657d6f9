/*
 * Speech window for the notebook companion. Talk queues lines, given directly or as indexes into
 * the child DialogInventory, and starts one coroutine. The coroutine shows the lines one at a time
 * with a fade in and out, then closes the window once the queue is empty. Lines are dropped while
 * the notebook window is not shown, and ClearTalk empties the queue and stops the sequence at
 * once.
 */
using DragonBones;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoteBookDialog : WindowBase
{
    Coroutine cor;
    public float duration;
    UnityArmatureComponent armature;
    AnimationQueue animationQueue;

    DialogInventory dialogs;
    Queue<string> textQueue;
    Text text;

    public NoteBookWindow mainWindow;
    public override void Start()
    {
        base.Start();
        armature = GetComponentInChildren<UnityArmatureComponent>();
        animationQueue = new AnimationQueue(armature);
        text = GetComponentInChildren<Text>();
        dialogs = GetComponentInChildren<DialogInventory>();
    }

    protected override void Switch(bool toOpen)
    {
        if (toOpen) {
            // The null check covers calls made before Start has built the animation queue.
            animationQueue?.Play("start", "talk");
        }
        else {
            animationQueue?.Play("end", "empty");
            if(text != null) text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
        } 
    }

    public void Talk(params int[] indexes)
    {
        if (!mainWindow.isShow) return;
        if(textQueue == null) textQueue = new Queue<string>();
        for(int i=0;i<indexes.GetLength(0); i++)
        {
            var list = dialogs.dialogs[indexes[i]].textQueue;
            for(int j=0;j< list.Count;j++)
            {
                textQueue.Enqueue(list[j]);
            }
        }

        // Only one display coroutine runs, and lines added meanwhile join the queue it is already
        // draining.
        if(cor == null){
            cor = StartCoroutine(OpenIE());
        }
    }
    public void Talk(params string[] str)
    {
        if (!mainWindow.isShow) return;
        if (textQueue == null) textQueue = new Queue<string>();
        for (int i = 0; i < str.GetLength(0); i++)
        {
            textQueue.Enqueue(str[i]);
        }
        if (cor == null)
        {
            cor = StartCoroutine(OpenIE());
        }
    }

    public void ClearTalk()
    {
        if (textQueue != null) textQueue.Clear();
        if (cor != null)
        {
            animationQueue?.Play("empty");
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
            StopCoroutine(cor);
            cor = null;
        }
    }

    private void Update()
    {
        // Moves this window to the end of its parent's children every frame so it draws above its
        // siblings.
        WM.TopTheWindow(this);
    }
    IEnumerator OpenIE(bool isStart = true)
    {

        if (textQueue.Count > 0)
        {
            text.text = textQueue.Dequeue();
            // A window that is already open replays its opening animation for each new line
            // instead of reopening.
            if (open) Switch(true);
            else Open(false);
        }
        else{
            Close(false);
            cor = null;
            yield break;
        }
        
        BottomMgr.BM.buList["NoteBook"].GetComponent<PoperItem>().animationQueue.Play("click", "normal");

        float t = 0;
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
        // Alpha ramps up over the first 0.5 s and down over the last 0.5 s. With duration 3, t =
        // 0.25 gives 0.5, t = 2.75 gives 0.5, and the text is fully opaque in between.
        while (t < duration)
        {
            t += Time.deltaTime;
            if (t <= 0.5f) text.color = new Color(text.color.r, text.color.g, text.color.b, t / 0.5f);
            else if(t >= duration - 0.5f) text.color = new Color(text.color.r, text.color.g, text.color.b, (duration-t) / 0.5f);
            yield return 0;
        }
        // Chains the next line by starting a new coroutine, which closes the window when nothing
        // is left.
        cor = StartCoroutine(OpenIE(false));

    }

}
