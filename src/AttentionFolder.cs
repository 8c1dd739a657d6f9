/*
 * Makes this folder's Image block pointer raycasts only while the folder holds child objects, and
 * checks the child count every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttentionFolder : MonoBehaviour
{
    Image maskImage;

    void Start()
    {
        maskImage = GetComponent<Image>();   
    }

    void Update()
    {
        if(transform.childCount > 0 && !maskImage.raycastTarget)
        {
            maskImage.raycastTarget = true;
        }
        else if (transform.childCount == 0 && maskImage.raycastTarget)
        {
            maskImage.raycastTarget = false;
        }
    }
}
