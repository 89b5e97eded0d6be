using UnityEngine;

/// <summary>
/// Eases the camera to a point behind and above its target, by the target's forward, and looks at
/// the target.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public float distance = 12;
    public float height = 5;
    public float damping = 3;

    Transform target;

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    void LateUpdate()
    {
        Vector3 wanted = target.position - target.forward * distance + Vector3.up * height;
        transform.position = Vector3.Lerp(transform.position, wanted, Time.deltaTime * damping);
        transform.LookAt(target);
    }
}
