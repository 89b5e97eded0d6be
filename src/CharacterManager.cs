using UnityEngine;

/// <summary>
/// A passenger at a stop: walks forward while ismoving is set.
/// </summary>
public class CharacterManager : MonoBehaviour
{
    public bool ismoving;
    public float speed = 1.5f;

    Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.localPosition;
    }

    void Update()
    {
        if (ismoving)
        {
            transform.position += transform.forward * speed * Time.deltaTime;
        }
    }

    /// <summary>
    /// Stops the passenger and puts it back where it started.
    /// </summary>
    public void Setstate()
    {
        ismoving = false;
        transform.localPosition = startPosition;
    }
}
