/*
 * Empty component, with no behaviour in Start or Update.
 */
using UnityEngine;

public class RecycleFolder : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
