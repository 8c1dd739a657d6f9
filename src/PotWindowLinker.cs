using UnityEngine;
using DragonBones;
using UnityEngine.UI;
/// <summary>
/// 用于关联坩埚窗口和与玩家之间的交互可能性
/// </summary>
public class PotWindowLinker : MonoBehaviour
{
    bool linked;
    /// <summary>
    /// linked is never set here, so the armature is assigned to the Refine window every frame.
    /// </summary>
    void Update()
    {
        if (!linked)
        {
            WindowsManager.WM.windowList["Refine"].GetComponent<RefineWindow>().armature = GetComponent<UnityArmatureComponent>();
        }
    }

    
}
