using UnityEngine;

/// <summary>
/// Keeps this object over Target, offsetY higher, every frame.
/// </summary>
public class Follow : MonoBehaviour
{
    public GameObject Target;
    public float OffsetY;

    public void Init(GameObject target, float offsetY)
    {
        Target = target;
        OffsetY = offsetY;
        LateUpdate();
    }

    void LateUpdate()
    {
        if (Target == null)
            return;
        transform.position = Target.transform.position + new Vector3(0, OffsetY, 0);
    }
}
