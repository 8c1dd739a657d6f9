/*
 * Clue page whose Unlock also drives dialogue. A newly unlocked clue fires GetClue with its
 * 1-based number, or fires GetAllClue with the restart count when no clue is left locked.
 */
using DordeNex.Manager;
using UnityEngine;

/// <summary>
/// 线索
/// </summary>
public class P_Clue : PageBase
{
    private void Start()
    {
    }

    public override bool Unlock(int i)
    {
        if (base.Unlock(i))
        {
            // Checked only after a successful unlock, so the last clue fires GetAllClue instead of
            // GetClue.
            bool allUnlocked = true;
            for (int j = 0; j < notes.Count; j++)
            {
                if (notes[j].locked)
                {
                    allUnlocked = false;
                    break;
                }
            }
            if (allUnlocked)
            {
                Talker.Instance.SetTrigger(TalkTrigger.GetAllClue, DataManager.Instance.GetRestartCount());
            }
            else
            {
                Talker.Instance.SetTrigger(TalkTrigger.GetClue, i);
            }
            return true;
        }
        return false;
    }
}
