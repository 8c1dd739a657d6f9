/*
 * Ties a set of windows together: Start points each one at this group, and AllHide closes every
 * member except the given one.
 */
using UnityEngine;

public class WindowsGroup : MonoBehaviour
{
    public WindowBase[] uis;
    void Start()
    {
        for (int i = 0; i < uis.GetLength(0); i++)
        {
            uis[i].group = this;
        }
    }
    public void AllHide(WindowBase except)
    {
        for (int i = 0; i < uis.GetLength(0); i++)
        {
            if (except != uis[i])
            {
                uis[i].Close();
            }
        }
    }
}
