using UnityEngine;

/// <summary>
/// On each stop: the index of that stop's objective sprite.
/// </summary>
public class Tags : MonoBehaviour
{
    public int Tag;
}
