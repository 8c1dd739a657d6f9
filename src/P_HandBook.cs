using DordeNex.Manager;

/// <summary>
/// 小说
/// </summary>
public class P_HandBook : PageBase
{
    /// <summary>
    /// Holds the story entries and adds no behaviour beyond PageBase.
    /// </summary>
    private void Start()
    {
    }
}
