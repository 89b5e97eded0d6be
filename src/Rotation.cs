using UnityEngine;

/// <summary>
/// Tilt steering: while enabled and not paused, the phone's tilt sets the bus's steering.
/// </summary>
public class Rotation : MonoBehaviour
{
    bool paused;

    public void Pause(bool pause)
    {
        paused = pause;
    }

    void Update()
    {
        if (!paused)
        {
            GetComponent<CarControllerV2>().steerInput = Mathf.Clamp(Input.acceleration.x, -1, 1);
        }
    }
}
