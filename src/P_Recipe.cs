/*
 * Recipe page: a newly unlocked entry also fires the GetRecipe talk trigger with its 1-based
 * number.
 */
using DordeNex.Manager;

/// <summary>
/// 药剂
/// </summary>
public class P_Recipe : PageBase
{
    private void Start()
    {
    }

    public override bool Unlock(int i)
    {
        if (base.Unlock(i))
        {
            Talker.Instance.SetTrigger(TalkTrigger.GetRecipe, i);
            return true;
        }
        return false;
    }
}
