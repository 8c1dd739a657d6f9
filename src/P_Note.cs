/*
 * Notes page: a newly unlocked entry also fires the GetNote talk trigger with its 1-based number.
 */
using DordeNex.Manager;
using UnityEngine;

/// <summary>
/// 笔记
/// </summary>
public class P_Note : PageBase
{
    public override bool Unlock(int i)
    {
        if (base.Unlock(i))
        {
            Talker.Instance.SetTrigger(TalkTrigger.GetNote, i);
            return true;
        }
        return false;
    }
}
