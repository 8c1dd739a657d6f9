/*
 * Creates and keeps one Dialog for each speaking Transform. InitDialog must run for a Transform
 * before OpenDialog can show text over it, and every line shown this way lasts defaultDuration
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//脚本
public class DialogMgr : MonoBehaviour
{
    static DialogMgr instance;
    public static DialogMgr Instance { get { return instance; } }
    
    public Transform recycleFolder, worldFolder, cameraFolder;
    public GameObject dialogPrefab;
    public float defaultDuration = 3f;

    Dictionary<Transform, Dialog> dialogList;
    
    private void Awake()
    {
        // The first instance to wake stays the singleton; later ones leave it unchanged.
        if (instance == null) instance = this;
    }
    public void InitDialog(Transform obj, Vector2 offset, bool isWorld = true)
    {
        if (dialogList == null) dialogList = new Dictionary<Transform, Dialog>();
        // A second InitDialog for the same Transform is ignored, so its offset and world flag stay
        // as first set.
        if (!dialogList.ContainsKey(obj))
        {
            var dialog = Instantiate(dialogPrefab, Vector3.zero,Quaternion.identity).GetComponent<Dialog>();
            if (dialog == null)
            {
                Debug.LogWarning("对话框生成失败");
                return;
            }
            else
            {
                dialog.name = "Dialog:" + obj.name;
                dialogList.Add(obj, dialog);
                dialog.recycleFolder = recycleFolder;
                // World dialogs go under worldFolder and all others under cameraFolder.
                dialog.showFolder = isWorld ? worldFolder : cameraFolder;
                dialog.Init(obj, offset, isWorld);
            }
        }
    }
    public void OpenDialog(Transform obj, string content)
    {
        if (dialogList == null || !dialogList.ContainsKey(obj))
        {
            Debug.LogWarning("对话框未初始化");
            return;
        }
        dialogList[obj].Open(content, defaultDuration);
    }

}
