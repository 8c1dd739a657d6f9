/*
 * The first instance to wake becomes the static BM. buList maps names to bottom UI elements, such
 * as the "Wand" entry that PlayerCtrl reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class BottomMgr : MonoBehaviour
{
    private static BottomMgr bm;
    public static BottomMgr BM { get { return bm; } }

    public Dictionary<string, BottomUIBase> buList = new Dictionary<string, BottomUIBase>();
    

    public Transform recycleFolder;

    private void Awake()
    {
        if (bm == null)
        {
            bm = this;
        }
    }
    
}
