using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health display whose hearts are the child armatures found at Start, so maxLife equals their
/// count. SubLife and AddLife step curLife, playing "hurt" or "regen" on one heart per step. Each
/// loss restarts a coroutine that tints the shadow by hurtColor times the curve and ends black. The
/// To variants turn a target into a step count.
/// </summary>
public class HealthUIManager : WindowBase
{
    List<DragonBones.UnityArmatureComponent> lifes = new List<DragonBones.UnityArmatureComponent>();
    public Image shadow;
    public Color hurtColor;

    public float duration = 0.7f;
    public AnimationCurve curve;
    Coroutine colorCor;
    List<AnimationQueue> animQueueList = new List<AnimationQueue>();
    private int curLife;
    private int maxLife;

    public virtual void Start()
    {
        base.Start();
        for (int i = 0; i < transform.childCount; i++)
        {
            var life = transform.GetChild(i).GetComponent<DragonBones.UnityArmatureComponent>();
            if (life != null)
            {
                lifes.Add(life);
                animQueueList.Add(new AnimationQueue(life));
            }
        }

        maxLife = curLife = lifes.Count;
    }

    public void SubLife(int offset = 1)
    {
        if (curLife <= 0)
            return;

        // Stopping the old tint coroutine first keeps two of them from writing shadow.color at
        // once.
        if(colorCor != null)
        {
            StopCoroutine(colorCor);
        }
        colorCor = StartCoroutine(ShadowColorIE());


        // It decrements first, then plays: with curLife 3 and offset 2, hearts 2 and 1 play "hurt"
        // and curLife ends at 1. A zero or negative offset plays nothing but still starts the
        // tint.
        for (int i = 0; i < offset; i++)
        {
            curLife--;
            animQueueList[curLife].Play("hurt", "none");
            
            if(curLife <= 0)
            {
                curLife = 0;
                break;
            }
        }
    }

    public void SubLifeTo(int target)
    {
        int offset = curLife - target;
        SubLife(offset);
    }

    public void AddLife(int offset = 1)
    {
        if (curLife >= maxLife)
            return;
        for (int i = 0; i < offset; i++)
        {
            // It plays before incrementing, so from curLife 1 the heart at index 1 regenerates and
            // curLife becomes 2.
            animQueueList[curLife].Play("regen", "normal");
            curLife++;

            if(curLife >= maxLife)
            {
                curLife = maxLife;
                break;
            }
        }
    }

    public void AddLifeTo(int target)
    {
        int offset = target - curLife;
        AddLife(offset);
    }

    IEnumerator ShadowColorIE()
    {
        float t = 0;
        while(t < duration)
        {
            t += Time.deltaTime;

            float r = hurtColor.r * curve.Evaluate(t / duration);
            float g = hurtColor.g * curve.Evaluate(t / duration);
            float b = hurtColor.b * curve.Evaluate(t / duration);

            shadow.color = new Color(r, g, b, 1);

            yield return 0;
        }

        shadow.color = new Color(0f, 0f, 0f, 1f);
        colorCor = null;
    }
}
