/*
 * Keeps a static reference to the first BottomUIMgr that wakes; later instances leave it
 * unchanged.
 */
using UnityEngine;

public class BottomUIMgr : MonoBehaviour
{
    static BottomUIMgr instance;

    public static BottomUIMgr Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }
}
